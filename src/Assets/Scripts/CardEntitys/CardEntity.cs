/*
 * Asset holding a card's fixed data. New assets come from the Create CardEntity menu, and
 * CardModel copies these fields when it loads one by ID.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="CardEntity",menuName ="Create CardEntity")]
public class CardEntity : ScriptableObject
{
    public int cardID;
    public string name;

    public int cost;

    public int power;
    public int defence;
    
    public Sprite icon;

    public bool isMonster;
    public bool isSpell;
    public bool isAmmulet;

    public bool isShielder;
    public bool cant_att_to_player;

    public bool ImageSizeDown;//�A�C�R���T�C�Y��0.7�{
                              //���{���������܂�
    public int can_att_count;//�P�^�[���ɉ��񌂂Ă邩
    public bool isFirstOut;
    public string cardInfo;
    public string cardSkil;
    [SerializeField]public GameObject attack_effect;

}
