/*
 * Drives the deck and avatar selection screen. Each button plays sound effects, counts clicks, and
 * stores its choice in static fields that outlive the scene load. Start_game requires both
 * choices. From the multiplayer choice screen it reads the player name and loads the matching
 * scene; otherwise it loads the main game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class choice_manager_solo : MonoBehaviour
{
    /// <summary>
    /// Zero means nothing chosen yet. Start resets both ids so a choice from an earlier visit is
    /// not reused.
    /// </summary>
    public static int deck_id = 0;
    public static int avater_id = 0;
    public static string player_name = "aaa";
    public InputField inputField;
    private AudioSource audioSource = null;
    public AudioClip sentaku_SE;
    public AudioClip sensei_deck_SE;
    public AudioClip gakusei_deck_SE;
    public AudioClip noukin_deck_SE;
    public AudioClip asobisugi_voice;
    public Canvas canvs;
    private int click_count;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        deck_id = 0;
        avater_id = 0;
        click_count = 0;
    }

    public void On_choice_deck_1()
    {
        PlaySE(sentaku_SE);
        PlaySE(sensei_deck_SE);
        deck_id = 1;
        click_count += 1;
    }
    public void On_choice_deck_2()
    {
        PlaySE(sentaku_SE);
        PlaySE(gakusei_deck_SE);
        deck_id = 2;
        click_count += 1;
    }
    public void On_choice_deck_3()
    {
        PlaySE(sentaku_SE);
        PlaySE(noukin_deck_SE);
        deck_id = 3;
        click_count += 1;
    }
    /// <summary>
    /// This button stores deck_id 5 and reuses noukin_deck_SE.
    /// </summary>
    public void On_choice_deck_4()
    {
        PlaySE(sentaku_SE);
        PlaySE(noukin_deck_SE);
        deck_id = 5;
        click_count += 1;
    }

    public void On_choice_avater_1()
    {
        PlaySE(sentaku_SE);
        avater_id = 1;
        click_count += 1;
    }
    public void On_choice_avater_2()
    {
        PlaySE(sentaku_SE);
        avater_id = 2;
        Debug.Log(avater_id.ToString());
        click_count += 1;
    }

    public void On_return_title()
    {
        Debug.Log("return_title");
        SceneManager.LoadScene("title");
    }
    public void Start_game()
    {
        PlaySE(sentaku_SE);
        Debug.Log("ccc");
        // Nothing is loaded while either id is still zero.
        if (deck_id == 0 || avater_id == 0) { Debug.Log("�f�b�L�܂��̓A�o�^�[���I������Ă܂���"); }
        else if (SceneManager.GetActiveScene().name == "choiceScene_multi") {
            player_name = inputField.text;
            // An empty name field falls back to a default name.
            if (string.IsNullOrEmpty(player_name)) { player_name = "プレイヤー0"; }
            Debug.Log(player_name);
            canvs.enabled = false;
            SceneManager.LoadScene("matching");
        }
        else {
            Debug.Log("bbb");
            canvs.enabled = false;
            SceneManager.LoadScene("maingame");
        }
    }

    public void PlaySE(AudioClip clip)
    {
        // Choice buttons call PlaySE before incrementing click_count. The eleventh click still
        // sounds normal, since the count is 10. From the twelfth click on, every sound, including
        // both clips per button, is replaced by asobisugi_voice.
        if (click_count>10){
            audioSource.PlayOneShot(asobisugi_voice);
        }
        else if (audioSource != null)
        {
            audioSource.PlayOneShot(clip);
        }
        else
        {
            Debug.Log("オーディオソースが設定されていません。");
        }
        
    }
}
