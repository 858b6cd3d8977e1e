/*
 * Plays a card dropped onto this zone if the rules allow. The card is marked cast and parented to
 * the zone, its animation and skill run, spells are destroyed, and its cost is taken from the
 * current mana. Online games also sync the placement.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DropPlace : MonoBehaviour, IDropHandler
{
    private game_situation game_situation;
    private Animator anim;
    public AudioClip appear_SE;
    public string card_tag = "monster";
    //ドロップ判定
    public void OnDrop(PointerEventData eventData)
    {
        CardMovement draggableItem = eventData.pointerDrag.GetComponent<CardMovement>(); //pointerDragゲームオブジェクトの割り出し
        if (draggableItem == null)
        {
            return;
        }
        CardController card = draggableItem.GetComponent<CardController>();
        CardController[] cardControllers = GetComponentsInChildren<CardController>();
        // A card is played only when fewer than five cards are already in this zone, its tag
        // matches, mana covers its cost, turn_player is 0, and it is an ally card not yet cast.
        if (cardControllers.Length <5 && draggableItem != null && draggableItem.tag == card_tag && GameManager.instance.game_situation.Current_mana >= card.model.cost && GameManager.instance.game_situation.turn_player == 0  && card.model.ally == true && card.model.casted==false)
        {
            if (card.model.casted == false)
            {
                GameManager.instance.PlaySE(appear_SE);
                card.model.turncnt = GameManager.instance.game_situation.turn_cnt;
                card.model.casted = true;
                // Spells stay out of the field list because they are destroyed right after their
                // skill runs below.
                if (!card.model.isSpell) GameManager.instance.add_field_list(card.model);
                this.anim = card.gameObject.GetComponent<Animator>();
                this.anim.SetBool("isCreate", true);
                card.GetComponent<CardView>().canAtkView(card);
                if(GameManager.instance.is_online)
                {
                    net_controller.instance.syn_field(card.model,this.transform,false);
                }
            }
            card.model.is_field = true;
            // cardの親をドロップゾーンにする
            draggableItem.cardParent = this.transform;

            if (card.model.ally == true)
            {
                card.cast_skil();
            }
            if (card.model.isSpell) card.DestroyCard(card, GameManager.instance.player_0);
            // Cost is deducted once per successful drop, spells included.
            GameManager.instance.lost_mana(card.model.cost);
        }
    }
}
