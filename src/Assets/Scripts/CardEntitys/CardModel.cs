/*
 * Runtime state of one card. The constructor loads a CardEntity asset by ID and copies its fixed
 * fields. The remaining fields track play state: attacks used this turn, field presence, casting,
 * summon status and skill completion.
 */
using System;
using UnityEngine;

[Serializable]
public class CardModel
{
    //top
    public int cardID;
    public string name;
    public int cost;


    //中
    public int power;
    public int defence;

    //common
    public bool isMonster;
    public bool isSpell;
    public bool isAmmulet;
    public bool isShielder;//シールダー持ってるか
    public bool ally;
    public Sprite icon;

    //効果
    public bool ImageSizeDown;//アイコンサイズが0.7倍
    public int now_att_count = 0;//今何回攻撃したか返す
    public bool is_field;
    public int can_att_count;//何回攻撃出来るか（アタッカーは2）
    public bool casted = false;
    public bool anim_finish_flag=false;
    public bool cant_att_to_player;
    public bool summon_first=true;
    public int turncnt=0;

    public string cardInfo;
    public string skilInfo;
    public bool isFirstOut;
    public bool is_select=false;
    public bool skill_finish=true;

    public int deck_id;
    public GameObject game_obj;
    public CardController con;

    public GameObject attack_effect;
    

    public CardModel(int ID)
    {
        //CardEntityを取ってくる
        CardEntity cardEntity = Resources.Load<CardEntity>("CardEntityList/Card"+ID.ToString());
        //ID名前リソースと紐づける
        cardID = cardEntity.cardID;
        name = cardEntity.name;
        cost = cardEntity.cost;
        power = cardEntity.power;
        defence = cardEntity.defence;
        icon = cardEntity.icon;
        isMonster = cardEntity.isMonster;
        isSpell = cardEntity.isSpell;
        isAmmulet = cardEntity.isAmmulet;
        isShielder = cardEntity.isShielder;
        ImageSizeDown = cardEntity.ImageSizeDown;
        can_att_count = cardEntity.can_att_count;
        cardInfo = cardEntity.cardInfo;
        skilInfo = cardEntity.cardSkil;
        cant_att_to_player = cardEntity.cant_att_to_player;
        attack_effect = cardEntity.attack_effect;
        isFirstOut = cardEntity.isFirstOut;

        // Cards flagged isFirstOut start with summon_first false. Attack checks that require
        // summon_first to be false therefore pass on the turn the card is played.
        if (isFirstOut)
        {
            summon_first = false;
        }
    }
    public void set_ability(GameObject card,int cardID)
    {
        switch(cardID)
        {
            case 1:
             
                break;

        }
    }



}
