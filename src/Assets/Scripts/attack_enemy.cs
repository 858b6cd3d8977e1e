/*
 * Resolves a card dropped on a player. The attacker must be a monster on the field with attacks
 * left, no longer summon_first, allowed to hit players, and no shielder may be in play. It then
 * deals its power to the player, joins AttackedCardList, animates toward player_1 and plays a hit
 * sound. Online games also send the animation and both players' HP.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class attack_enemy : MonoBehaviour, IDropHandler
{
    public AudioClip punch_SE;
    public void OnDrop(PointerEventData eventData)
    {
        //attack_to button
        CardController attackCard = eventData.pointerDrag.GetComponent<CardController>();
        enemy_controller attackedPlayer = GetComponent<enemy_controller>();
        CardView cardview=new CardView();

        if (attackedPlayer != null && attackCard.model.is_field && attackCard.model.isMonster && (attackCard.model.now_att_count < attackCard.model.can_att_count) && !(GameManager.instance.CheckShielderExists())&&(attackCard.model.summon_first==false))
        {
            if(!attackCard.model.cant_att_to_player)
            {
            attackCard.model.now_att_count++;

            GameManager.instance.AttackedCardList.Add(attackCard);
            // The card is turned sideways when this attack uses its last one, e.g. the second of
            // can_att_count 2.
            if ((attackCard.model.now_att_count) == (attackCard.model.can_att_count))
            {
                cardview.CardWoYokonisuru(attackCard);
            }
            if (GameManager.instance.is_online)
            {
                net_controller.instance.send_player_att_anim(attackCard.model);
            }
            attackedPlayer.attack_player(attackCard.model.power);
            attackCard.movement.attck_enemy_anim(GameManager.instance.player_1);
            GameManager.instance.PlaySE(punch_SE);

            if (GameManager.instance.is_online)
            {
                net_controller.instance.send_players_hp();
            }

            return;
            }
            else
            {
                Debug.Log("this card can't attack to player");
            }

        }
        else
        {
            // Only the first failing reason in this order is logged; a blocking shielder logs
            // nothing.
            if(!(attackCard.model.now_att_count < attackCard.model.can_att_count))
            {
                Debug.Log("att count error");
            }else if(!(attackCard.model.is_field))
            {
                Debug.Log("not isfield");
            }else if(attackCard.model.summon_first==true)
            {
                Debug.Log("召喚酔いです");
            }
        }

    }
}
