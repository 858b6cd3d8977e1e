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
        CardMovement draggableItem = (CardMovement)eventData.pointerDrag.GetComponent<CardMovement>(); //pointerDragゲームオブジェクトの割り出し
        if (draggableItem == null)
        {
            return;
        }
        CardController draggable_item = draggableItem.GetComponent<CardController>();
        CardController[] cardControllers = GetComponentsInChildren<CardController>();
        if (cardControllers.Length <5 && draggableItem != null && draggableItem.tag == card_tag && GameManager.instance.game_situation.Current_mana >= draggable_item.model.cost && GameManager.instance.game_situation.turn_player == 0  && draggable_item.model.ally == true && draggable_item.model.casted==false)
        {
            if (draggable_item.model.casted == false)
            {
                GameManager.instance.PlaySE(appear_SE);
                draggable_item.model.turncnt = GameManager.instance.game_situation.turn_cnt;
                draggable_item.model.casted = true;
                if (!draggable_item.model.isSpell) GameManager.instance.add_field_list(draggable_item.model);
                this.anim = draggable_item.gameObject.GetComponent<Animator>();
                this.anim.SetBool("isCreate", true);
                draggable_item.GetComponent<CardView>().canAtkView(draggable_item);
                if(GameManager.instance.is_online)
                {
                    net_controller.instance.syn_field(draggable_item.model,this.transform,false);
                }
            }
            draggable_item.model.is_field = true;
            // cardの親をドロップゾーンにする
            draggableItem.cardParent = this.transform;

            if (draggable_item.model.ally == true)
            {
                draggable_item.cast_skil();
            }
            if (draggable_item.model.isSpell) draggable_item.DestroyCard(draggable_item, GameManager.instance.player_0);
            GameManager.instance.lost_mana(draggable_item.model.cost);
        }
    }
}
