/*
 * One player's cards by zone as CardModel lists, with HP, tanni and name; GameManager holds
 * player_0 for this side and player_1 for the opponent.
 */
using System.Collections.Generic;

//プレイヤーの情報
public class player_class
{
    //山札
    public List<CardModel> deck = new List<CardModel>();
    //手札
    public List<CardModel> my_hand = new List<CardModel>();
    //場のカード
    public List<CardModel> my_field = new List<CardModel>();
    //墓地
    public List<CardModel> cemetery = new List<CardModel>();
    //山札の最後のdeck_id
    public int now_maxID = 0;
    public int player_hp = 20;
    //所持単位
    public int tanni = 0;
    public string name;
}
