using UnityEngine;
using DG.Tweening;

public class CardAnimationManager_1 : MonoBehaviour
{
    [SerializeField]
    private Transform endPoint; // ゴールの座標
    // Start is called before the first frame update
    void Start()
    {
        // Tweens this object to endPoint over two seconds, starting on the first frame.
        transform.DOMove(endPoint.position, 2f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
