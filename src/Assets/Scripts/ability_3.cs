/*
 * Cast effect for card 3: calls GameManager.Draw_skill twice, then shows card 3's skill info
 * through the GameManager found by object name.
 */
using UnityEngine;
public class ability_3:MonoBehaviour
{
    GameManager gameManager;
    CardModel cardModel;

    //�N���b�N����Object
    GameObject clickedGameObject;
    GameObject GM;
    public void draw_skill()
    {
    }
    public void cast_skill()
    {
        Debug.Log("spell_����!!");
        GM = GameObject.Find("GameManager");
        GameManager.instance.Draw_skill();
        GameManager.instance.Draw_skill();
        cardModel = new CardModel(3);
        GM.GetComponent<GameManager>().ShowSkilInfo(cardModel);
    }
}
