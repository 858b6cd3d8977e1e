using UnityEngine;

//オンライン対戦の送受信
public class net_controller : MonoBehaviour
{
    public static net_controller instance;

    public void send_card_state(CardModel model) { }
    public void send_players_hp() { }
    public void syn_field(CardModel model, Transform zone, bool death) { }
    public void send_player_att_anim(CardModel model) { }
    public void send_attack_anim(CardController attackCard, CardController defenceCard) { }
    public void send_enemy_info(player_class player) { }
    public void skill_1(CardModel model) { }
    public void send_win_flag() { }
    public void send_enemy_default_mana(int mana) { }
}
