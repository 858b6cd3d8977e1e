/*
 * Cast effect for card 2: one GameManager.Draw_skill call, then card 2's skill info is shown from
 * a freshly loaded model; draw_skill only logs.
 */
using UnityEngine;
public class ability_2 : MonoBehaviour
{
    #region �v���C�x�[�g�ϐ�
    GameManager gameManager;
    CardModel cardModel;


    //�N���b�N����Object
    GameObject clickedGameObject;
    GameObject GM;
    #endregion
    public void draw_skill()
    {
        Debug.Log("�J�[�h���������Ƃ��Ɏ��s_ability_2_unchi");
    }
    public void cast_skill()
    {
        Debug.Log("��ɏo���Ƃ����s:�J�[�h��1������");
        GM = GameObject.Find("GameManager");
        
        GameManager.instance.Draw_skill();


        cardModel = new CardModel(2);
        GameManager.instance.ShowSkilInfo(cardModel);
    }

}
