/*
 * Per-card hub that caches the card's CardView, CardMovement, ability and AudioSource components
 * and owns the CardModel made by Init. Turn-start, turn-end and cast events go to the ability
 * component, keyed by the model's cardID. Destroying a non-spell plays its destroy animation and
 * sound. A coroutine then waits one second, and if needed until skill_finish is true, before
 * moving the model to the player's cemetery and destroying the GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class CardController : MonoBehaviour
{
    public CardView view;
    public CardModel model;
    /// <summary>
    /// Only the first controller to wake is stored, so this names one card and not whichever card
    /// is active.
    /// </summary>
    public static CardController instance;
    public CardMovement movement;
    public ability ability;
    public AudioSource audio;
    [SerializeField] private bool ally;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        view = GetComponent<CardView>();
        movement = GetComponent<CardMovement>();
        ability = GetComponent<ability>();
        audio = GetComponent<AudioSource>();
    }
    /// <summary>
    /// The model is built from the card resource for this ID, and that same model object is
    /// appended to the player's deck list.
    /// </summary>
    public void Init(int cardID, player_class player)
    {
        model = new CardModel(cardID);
        player.deck.Add(model);
    }

    /// <summary>
    /// The three checks are independent. A model with several type flags ends with the tag checked
    /// last: item over spell over monster.
    /// </summary>
    public void set_tag(CardController card)
    {
        ally=model.ally;
        Debug.Log(model.isMonster); Debug.Log(model.isAmmulet); Debug.Log(model.power);
        if (model.isMonster==true)
        {Debug.Log("migi"+ card.model.name + "set tag monster");
            card.tag="monster";

        }
         if(model.isSpell==true)
        {Debug.Log("migi" + card.model.name + "set tag spell");
            card.tag="spell";

        }
        if(model.isAmmulet==true)
        {Debug.Log("migi" + card.model.name + "set tag item");
            card.tag="item";
        }
    }
    public void DestroyCard(CardController card, player_class player)
    {
        if(card.model.isSpell!=true)
        {
        card.view.destroy_anim_fun();
        audio.Play();
        }
        if (card == null)
        {
            Debug.Log("con null");
        }

        // Removal is deferred so the destroy animation and sound started above can run first.
        StartCoroutine(destroy_delay(card, player));


    }
    IEnumerator destroy_delay(CardController card, player_class player)
    {
        yield return new WaitForSeconds(1f);
        // If the card still exists and its skill has finished after the one-second pause, it goes
        // to the cemetery at once. Otherwise the else branch polls every frame until skill_finish
        // becomes true.
        if (card != null && card.model.skill_finish == true)
        {
            if (card.model.isSpell == true)
            {
                player.cemetery.Add(card.model);
                Debug.Log("kill" + card.model.name);
                Destroy(card.gameObject);
            }
            else
            {

                if (card.model == null)
                {
                    Debug.Log("card_null cant cemetary");
                    Destroy(card.gameObject);
                    yield break;
                }
                    player.cemetery.Add(card.model);
                Debug.Log("kill" + card.model.name);
                Destroy(card.gameObject);
            }
        }
        else {
            yield return new WaitWhile(() => card.model.skill_finish == false);
            if (card.model.isSpell == true)
            {
                player.cemetery.Add(card.model);
                Debug.Log("kill" + card.model.name);
                Destroy(card.gameObject);
            }
            else
            {
                player.cemetery.Add(card.model);
                Debug.Log("kill" + card.model.name);
                Destroy(card.gameObject);
            }
        }
    }
    /// <summary>
    /// The model enters the cemetery immediately, while Unity destroys the GameObject after time
    /// seconds, with no animation and no wait on skill_finish.
    /// </summary>
    public void DestroyCardTime(CardController card, player_class player, int time)
    {
        player.cemetery.Add(card.model);
        Debug.Log("kill" + card.model.name);
        Destroy(card.gameObject, time);

    }
    public void view_calc(CardModel model)
    {
        view.Show(model);


    }
    public void cast_skil()
    {
        ability.cast_skill(model.cardID, model);
    }
    public void turn_end_skill()
    {
        if (model.casted == true)
        { Debug.Log("turn_end_skill");
        ability.turn_end_skill(model.cardID, model);
        }
    }
    public void turn_start_skill()
    {
        // Turn-start and turn-end skills run only for cards whose model is marked casted.
        if(model.casted == true)
        {Debug.Log("turn_end_skill");
        ability.turn_start_skill(model.cardID, this, model);
        }
    }
}
