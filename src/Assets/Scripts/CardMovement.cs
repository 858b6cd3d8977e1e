/*
 * Moves a card on screen. Dragging lifts it out of its container so it follows the pointer and
 * lets drop targets beneath it receive the drop, and a click shows its details. Two coroutines
 * animate attacks with DOTween: they lunge at a target, show damage, play a hit sound, then return
 * to the saved position and parent. It also moves the card between the cemetery panel and the
 * monster zone.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class CardMovement : MonoBehaviour, IDragHandler, IEventSystemHandler, IBeginDragHandler, IEndDragHandler, IPointerClickHandler
{
    /// <summary>
    /// Container the card returns to after a drag or an attack animation. OnBeginDrag sets it, and
    /// so do the attack methods for cards on the enemy field.
    /// </summary>
    public Transform cardParent;
    public Transform ShowList;
    public EventSystem eventsystem;
    public AudioClip punch_SE;

    public void OnBeginDrag(PointerEventData eventData)
    {
        cardParent = transform.parent;
        transform.SetParent(cardParent.parent, false);
        // With raycasts off, the drop goes to the object under the card, such as an AttackedCard
        // or attack_enemy target, instead of the dragged card itself.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = eventData.position;

    }
    public void OnEndDrag(PointerEventData eventData)
    {

        transform.SetParent(cardParent, false);
        GetComponent<CanvasGroup>().blocksRaycasts = true;
    }
    public void OnPointerClick(PointerEventData eventData)
    {

        CardController card = GetComponent<CardController>();
        CardView view = GetComponent<CardView>();
        view.view_card_info(card);
    }
    public void attck_enemy_anim(player_class target)
    {
        if (target != null)
        {
            if (transform.parent == GameManager.instance.enemyField)
            {
                cardParent = transform.parent;
            }
        }

        // cardParent must already be set, normally by OnBeginDrag of the drag that triggered this
        // attack, because the coroutine reparents relative to it.
        transform.SetParent(null);

        StartCoroutine(att_player_anim(target));

    }

    private IEnumerator att_player_anim(player_class target)
    {

        yield return new WaitForSeconds(0.1f);
        var current_position = transform.position;
        transform.SetParent(cardParent.parent);
        if (target == GameManager.instance.player_0)
        {
            // The destination is the player's world position scaled from the origin: a target at
            // (100, 200) gives (90, 180).
            transform.DOMove(GameManager.instance.player_0_T.position * 0.9f, 0.8f);
            yield return new WaitForSeconds(0.8f);
            var cardController = GetComponent<CardController>();
            enemy_controller.instance.show_damage(cardController.model.power,GameManager.instance.player_0);
            GameManager.instance.PlaySE(punch_SE);

            // Sequence: 0.1 s pause, 0.8 s move, 1.4 s hold with damage shown, then a 0.4 s
            // return. That is about 2.7 s before the card is reparented.
            yield return new WaitForSeconds(1.4f);
        }else if(target== GameManager.instance.player_1)
        {
            transform.DOMove(GameManager.instance.player_1_T.position * 0.9f, 0.8f);
            yield return new WaitForSeconds(0.8f);
            var cardController = GetComponent<CardController>();
            enemy_controller.instance.show_damage(cardController.model.power,GameManager.instance.player_1);
            GameManager.instance.PlaySE(punch_SE);
            yield return new WaitForSeconds(1.4f);
        }

        // For a target that is neither player there is no lunge, but the card still returns and is
        // reparented.
        transform.DOMove(current_position, 0.4f);
        yield return new WaitForSeconds(0.4f);
        Debug.Log("now" + gameObject.transform.position.x + "  " + gameObject.transform.position.y);

        transform.SetParent(cardParent, false);


    }

    public void battle_anim(CardController target)
    {
        if (target != null)
        {
            if (transform.parent == GameManager.instance.enemyField)
            {
                cardParent = transform.parent;
            }
            Debug.Log(cardParent.name);
            transform.SetParent(null);
            StartCoroutine(att_anim(target));
        }


    }

    /// <summary>
    /// Card-versus-card animation: each card displays the other's power as damage. anim_finish_flag
    /// is set only after 0.1 + 0.4 + 1.4 + 0.25 = 2.15 s.
    /// </summary>
    private IEnumerator att_anim(CardController target)
    {

        if (target != null)
        {
            yield return new WaitForSeconds(0.1f);
            var current_position = transform.position;
            Debug.Log("current" + current_position.x + "  " + current_position.y);
            transform.SetParent(cardParent.parent);
            transform.DOMove(target.gameObject.transform.position * 0.9f, 0.4f);
            yield return new WaitForSeconds(0.4f);
            var cardController = GetComponent<CardController>();
            cardController.view.show_damage(target.model.power);
            target.view.show_damage(cardController.model.power);
            GameManager.instance.PlaySE(punch_SE);

            yield return new WaitForSeconds(1.4f);
            transform.DOMove(current_position, 0.25f);
            yield return new WaitForSeconds(0.25f);
            Debug.Log("now" + gameObject.transform.position.x + "  " + gameObject.transform.position.y);

            transform.SetParent(cardParent, false);
            cardController.model.anim_finish_flag = true;
        }
    }

    /// <summary>
    /// The card moves under the object named cemeteryPanel, looked up by name on each call;
    /// EndSelectList puts it back under MonsterZone.
    /// </summary>
    public void SelectList()
    {
        ShowList = GameObject.Find("cemeteryPanel").transform;
        gameObject.transform.parent = null;
        transform.parent = ShowList;
    }
    public void EndSelectList()
    {
        var MonstorList = GameObject.Find("MonsterZone").transform;

        gameObject.transform.parent = null;
        gameObject.transform.parent = MonstorList;
        Debug.Log("enddd");
    }
}
