using UnityEngine;
using UnityEngine.UI;
using TMPro; // テキストを修正する際に使用

/// <summary>
/// Holds the win and lose background images; it has no behaviour of its own.
/// </summary>
public class End_UI_Manager : MonoBehaviour
{
    [SerializeField] 
    private Image win_gamen; // CUIの背景画像
    [SerializeField] 
    private Image lose_gamen; // CUIの背景画像
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    
}
