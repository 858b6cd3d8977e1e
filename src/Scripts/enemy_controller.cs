/*
 * Applies attack damage to player_1's HP and shows damage popups. A hit that would bring HP to
 * zero only clamps it and sets canWin; the next attack_player call then ends the game as a win,
 * through GameManager.win online or by loading End_win offline. HP changes are written back to
 * GameManager, shown in HP_text and, online, sent via net_controller. show_damage and close_damage
 * share one coroutine handle, so the popups close 1.5 seconds after the latest hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class enemy_controller : MonoBehaviour
{
    /// <summary>
    /// The first instance to wake keeps this slot; later ones leave it unchanged.
    /// </summary>
    public static enemy_controller instance;
    public TextMeshProUGUI HP_text;
    public TextMeshProUGUI damage_text_0;
    public TextMeshProUGUI damage_text_1;
    public GameObject gamemanager;
    private AudioSource audioSource; // オーディオソースのコンポーネント
    public AudioClip audioClip; // 再生するオーディオクリップ
    public AudioClip pinchi_SE; // 再生するオーディオクリップ
    public GameObject damage_panel_0;
    public GameObject damage_panel_1;
    public AudioClip damage_SE; // 再生するオーディオクリップ
    public Image damage_effect_0;
    public Image damage_effect_1;
    public bool canWin = false;
    private Coroutine closing;


    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Only effects and texts are hidden here; the panels keep their scene state until
        // close_damage runs.
        damage_effect_0.enabled = false;
        damage_effect_1.enabled = false;
        damage_text_0.enabled = false;
        damage_text_1.enabled = false;
    }

    
public void attack_player(int power)
    {
        int enemy_hp = GameManager.instance.player_1.player_hp;

        Debug.Log("enemy_hp " + enemy_hp.ToString());

        // The win check runs before any damage, so the call after a lethal hit wins whatever its
        // power. For example, HP 2 hit for 3 clamps to 0 and sets canWin, and the following attack
        // triggers the win.
        if (enemy_hp == 0||canWin) //playerを撃破した場合
        {
            //終了処理
            Debug.Log("敵playerを撃破しました。");
            audioSource = GetComponent<AudioSource>();
            audioSource.PlayOneShot(audioClip); //wim　SE

            Debug.Log("あなたの勝ちです....");
            if (GameManager.instance.is_online)
            {
                Debug.Log("対戦から退出します...");
                GameManager.instance.win();
            }
            else
            {
                SceneManager.LoadScene("End_win");
            }
            // Returning here skips the HP write-back and the online HP sync.
            return;
        }
        //もしplayerが生き残る場合
        if (enemy_hp > power)
        {
            enemy_hp -= power;
            GameManager.instance.PlaySE(damage_SE);
        }
        else
        {
            enemy_hp = 0;
            Debug.Log("敵playerを現在撃破可能です。");
            GameManager.instance.PlaySE(pinchi_SE);

            canWin = true;
        }

        GameManager.instance.player_1.player_hp = enemy_hp;
        //HP textの修正
        HP_text.text = enemy_hp.ToString();
        if (enemy_hp <= 0)
        {
            Debug.Log("やった");
        }
        if (GameManager.instance.is_online)
        {
            net_controller.instance.send_players_hp();
        }
    }
    public void show_damage(int damage,player_class player)
    {
        if (player == GameManager.instance.player_0)
        {
            damage_panel_0.SetActive(true);
            damage_effect_0.enabled = true;
            damage_text_0.enabled = true;
            damage_text_0.text = damage.ToString();
        }
        else
        {
            damage_panel_1.SetActive(true);
            damage_effect_1.enabled = true;
            damage_text_1.enabled = true;
            damage_text_1.text = damage.ToString();
        }
        // Stopping the pending close restarts the timer, so rapid hits keep the popup open until
        // 1.5 seconds after the last one.
        if (closing != null)
        {
            StopCoroutine(closing);
        }
        closing = StartCoroutine(close_damage());
    }
    /// <summary>
    /// Hides both players' popups at once, whichever side was shown.
    /// </summary>
    public IEnumerator close_damage()
    {
        yield return new WaitForSeconds(1.5f);
        damage_panel_0.SetActive(false);
        damage_effect_0.enabled = false;
        damage_effect_1.enabled = false;
        damage_panel_1.SetActive(false);
        damage_text_0.enabled = false;
        damage_text_1.enabled = false;
    }
}
