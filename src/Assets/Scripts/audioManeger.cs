/*
 * Plays the attached AudioSource, fetched in Start, when Win is called.
 */
using UnityEngine;

public class audioManeger : MonoBehaviour
{
    public static audioManeger instance;
    AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        
    }
    public void Win()
    {
        audioSource.Play();
    }
}
