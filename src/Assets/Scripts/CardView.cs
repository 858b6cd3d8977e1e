/*
 * Draws a card model onto its UI: text, icon and panel colours chosen by card type. It also
 * handles a damage badge that hides itself after 1.5 s, a destroy animation run by a play_gif
 * component, and a backpanel highlight for cards able to attack. It rotates cards through the
 * Animator bool isRotate and sends a clicked card's stats to GameManager for the info display.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CardView : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI nameText;
    [SerializeField] private TextMeshProUGUI powerText;
    [SerializeField] private TextMeshProUGUI costText;

    [SerializeField] private TextMeshProUGUI defText;

    [SerializeField] private TextMeshProUGUI damege_text;

    [SerializeField] private Image iconImage;

    [SerializeField] private Image damege_img;

    [SerializeField] private Image attack_img;

    [SerializeField] private Image defence_img;

    [SerializeField] private Image destroy_anim;


    [SerializeField] private GameObject panel;
    [SerializeField] private GameObject backpanel;
    public GameObject canvas_obj;
    Animator anim;
    /// <summary>
    /// Like CardController.instance, this keeps only the first view to wake.
    /// </summary>
    public static CardView instance;

    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    public void Show(CardModel cardModel)
    {
        // Every redraw hides the damage badge and destroy animation, even if they are mid-display.
        damege_img.enabled = false;
        damege_text.enabled = false;
        destroy_anim.enabled = false;
        // The final line of Show always hides backpanel, so this choice does not survive the call;
        // canAtkView is what turns it on.
        if (cardModel.now_att_count >= 1)
        {
            Debug.Log("count1");
            backpanel.SetActive(false);
        }else if(cardModel.now_att_count==0)
        {
            Debug.Log("count=0");
            backpanel.SetActive(true);
        }
        
        // Spells show only name, cost and icon; monsters and amulets also show power and defence.
        if (cardModel.isMonster == true || cardModel.isAmmulet == true)
        {
            nameText.text = cardModel.name;
            powerText.text = cardModel.power.ToString();
            costText.text = cardModel.cost.ToString();
            defText.text = cardModel.defence.ToString();

            iconImage.sprite = cardModel.icon;

        }
        if (cardModel.isSpell == true)
        {
            nameText.text = cardModel.name;
            costText.text = cardModel.cost.ToString();

            iconImage.sprite = cardModel.icon;
        }

        // Colours by type, monster checked first. Shielder monsters get a (0, 0.5, 0.8) panel with
        // a white name, and other monsters a green panel with a blue name. Spells get purple with
        // yellow, and amulets blue with red; both also make the attack and defence icons fully
        // transparent.
        if (cardModel.isMonster)
        {
            if (cardModel.isShielder == true)
            {
                panel.GetComponent<Image>().color = new Color(0f, 0.5f, 0.8f, 1f);
                nameText.color = Color.white;
            }
            else
            {

                nameText.color = Color.blue;
                panel.GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
            }
        }
        else if (cardModel.isSpell)
        {
            nameText.color = Color.yellow;
            panel.GetComponent<Image>().color = new Color(0.5f, 0f, 1f, 1f);
            attack_img.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            defence_img.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
        }
        else if (cardModel.isAmmulet)
        {
            panel.GetComponent<Image>().color = new Color(0f, 0f, 1f, 1f);
            nameText.color = Color.red;
            attack_img.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            defence_img.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
        }

        if (cardModel.ImageSizeDown)
        {
            RectTransform rect = iconImage.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(70f, 70f);
        }
        backpanel.SetActive(false);
    }


    public void destroy_anim_fun()
    {
        if (destroy_anim != null)
        {
            destroy_anim.enabled = true;
            if(destroy_anim.enabled==true)
            {
            play_gif gif = destroy_anim.GetComponent<play_gif>();
            gif.start_gif();
            }
        }
    }
    /// <summary>
    /// Affects only cards no longer summon_first. Backpanel shows at 0 attacks used and hides from
    /// the first attack, so with can_att_count 2 it turns off while one attack remains.
    /// </summary>
    public void canAtkView(CardController atkcard)
    {
        if(atkcard.model.summon_first==false)
        {Debug.Log("outline");
        if (atkcard.model.now_att_count >= 1)
        {
            Debug.Log("count1");
            backpanel.SetActive(false);
        }
        else if (atkcard.model.now_att_count == 0)
        {
            Debug.Log("count=0");
            backpanel.SetActive(true);
        }
    }
    }
    
    
    public void CardWoYokonisuru(CardController attackedCard)
    {
        Debug.Log("card yokoni suruyo!!");

        var cardObj = attackedCard.gameObject;
        Animator cardAnim = cardObj.GetComponent<Animator>();
        // Sets the Animator on the passed card, not on this view's object; CardWoModosu clears the
        // same bool.
        cardAnim.SetBool("isRotate", true);

        Debug.Log("card yokoni suruyo!!!!!!!!");
    }

    public void CardWoModosu(CardController attackedCard)
    {
        Debug.Log("card modosu!!");

        var cardObj = attackedCard.gameObject;

        anim = cardObj.GetComponent<Animator>();
        anim.SetBool("isRotate", false);
    }

    public void view_card_info(CardController card)
    {
        Debug.Log("名前:" + card.model.name + "  攻撃力:" + card.model.power + "  防御力:" + card.model.defence);
        GameManager.instance.startShowCardInfo(card.model.power, card.model.defence, card.model.cost, card.model.name, card.model.cardInfo);
        // When GameManager's CanCardPowerUpOld is set, a click also hands the card to startselect.
        if (GameManager.instance.CanCardPowerUpOld == true)
        {
            GameManager.instance.startselect(card);
        }
    }
    public void show_damage(int damage)
    {
        if (damege_img != null && damege_text != null)
        {
            damege_img.enabled = true;
            damege_text.enabled = true;
            damege_text.text = damage.ToString();
            // Each call starts its own timer, so a second hit within 1.5 s is hidden when the
            // first timer ends.
            StartCoroutine(close_damege());
        }
    }
    IEnumerator close_damege()
    {
        yield return new WaitForSeconds(1.5f);
        damege_text.text = "";
        damege_img.enabled = false;
        damege_text.enabled = false;
    }
}
