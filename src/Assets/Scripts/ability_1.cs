/*
 * Cast effect for card 1: only when GameManager reports a positive cemetery count does it load a
 * fresh model for ID 1 and pass it to ShowSkilInfo. draw_skill only logs.
 */
using UnityEngine;
using System;
public class ability_1 : MonoBehaviour
{
    #region �v���C�x�[�g�ϐ�

    GameManager gameManager;
    CardModel cardModel;

    //�N���b�N����Object
    GameObject clickedGameObject;
    GameObject GM;
    int cnt;
    #endregion
    public void draw_skill()
    {
        Debug.Log("�J�[�h���������Ƃ��Ɏ��s_ability_1_unchi");
    }
    public void cast_skill()
    {
        Debug.Log("��ɏo���Ƃ����s_ability_1_tintin");  
        GM = GameObject.Find("GameManager");
        cnt = GM.GetComponent<GameManager>().Check_cemetery_count();
        if (cnt > 0)
        {
            cardModel = new CardModel(1);
            Debug.Log(cardModel.power + "aaaaaaaaa");
            GameManager.instance.ShowSkilInfo(cardModel);
        }
    }
}
