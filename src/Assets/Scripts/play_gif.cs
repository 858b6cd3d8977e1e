/*
 * Plays a destruction effect frame by frame: start_gif fetches the Image and steps it through
 * frames, holding each for frame_time seconds, then hides it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

//破壊エフェクトのコマ送り
public class play_gif : MonoBehaviour
{
    [SerializeField] private Sprite[] frames;
    [SerializeField] private float frame_time = 0.1f;
    private Image image;

    public void start_gif()
    {
        image = GetComponent<Image>();
        StartCoroutine(gif());
    }
    IEnumerator gif()
    {
        foreach (Sprite frame in frames)
        {
            image.sprite = frame;
            yield return new WaitForSeconds(frame_time);
        }
        image.enabled = false;
    }
}
