/*
 * Turn and mana counters for one match; the turn_player initializer reads GameManager.instance, so
 * that must be set before construction.
 */
using Photon.Pun;

//ゲーム状態
public class game_situation
{
    //0なら自分のターン、1なら敵のターン(オンラインでは部屋を作った側が先攻)
    public int turn_player = GameManager.instance.is_online && !PhotonNetwork.IsMasterClient ? 1 : 0;
    //ターン数(PlayerTurnで+1される)
    public int turn_cnt = 0;
    //現在のマナと基本マナ(PlayerTurnで+1されて1ターン目は1になる)
    public int Current_mana = 0;
    public int Default_mana = 0;
    public int Enemy_Current_mana = 0;
    public int Enemy_Default_mana = 0;
}
