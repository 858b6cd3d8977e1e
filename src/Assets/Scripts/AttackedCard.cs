/*
 * Resolves a card dropped onto this card. The drop succeeds when both cards are monsters on
 * opposite sides, the attacker has attacks left this turn and the attacker is no longer
 * summon_first. Then the attack is counted, the attacker's lunge animation starts, its attack
 * skill runs, and GameManager.CardBattle receives both cards.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//�A�^�b�N�����J�[�h�Ɏ��t����

public class AttackedCard : MonoBehaviour, IDropHandler
{
    public void OnDrop(PointerEventData eventData)
    {
        GameObject obj = eventData.pointerCurrentRaycast.gameObject;
        Debug.Log(obj.name);
        CardController attackCard = eventData.pointerDrag.GetComponent<CardController>();
        CardController attackedCard = GetComponent<CardController>();
        if (attackCard.model == null || attackedCard.model == null)
        {
            Debug.Log("null");
        }
        // All five conditions must hold. For example, with can_att_count 2 and now_att_count 1 the
        // card may attack once more, and after the increment below it reaches 2 and is refused.
        if ( (attackCard.model.isMonster) && (attackedCard.model.isMonster) && (attackCard.model.ally != attackedCard.model.ally) && (attackCard.model.now_att_count<attackCard.model.can_att_count)&&(attackCard.model.summon_first==false))
        {
            attackCard.model.now_att_count++;
            attackCard.movement.battle_anim(attackedCard);
            ability abi = attackCard.gameObject.GetComponent<ability>();
            abi.attack_skill(attackCard.model.cardID,attackCard.model);
            GameManager.instance.CardBattle(attackCard, attackedCard);
        }
        else { if (attackCard.model.summon_first == true) { Debug.Log("召喚酔い"); } else if (!(attackCard.model.isMonster)) { Debug.Log("モンスターじゃない"); } }
    }
}
