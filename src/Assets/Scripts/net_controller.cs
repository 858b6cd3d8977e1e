/*
 * Relays game events between the two players of an online match: the send methods pass ids, stats
 * or flags to the other client by Photon RPC, and the matching receive methods apply them through
 * GameManager. Sides are mirrored on arrival: the ally flag is inverted, the sender's playerField
 * is handled as the local enemy side, and the two HP values are swapped. Cards are matched by
 * deck_id, either among player_0's or player_1's my_field models or among the CardControllers
 * under a zone.
 */
using System.Collections.Generic;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

//オンライン対戦の送受信
//送る側の味方のカードは受け取る側では敵のカード、送る側のplayerFieldは受け取る側のenemyField
public class net_controller : MonoBehaviourPunCallbacks
{
    /// <summary>
    /// Set by the first instance to wake; a later one leaves it unchanged.
    /// </summary>
    public static net_controller instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    CardModel new_model(int card_id, int deck_id, bool ally, int power, int defence)
    {
        CardModel model = new CardModel(card_id);
        model.deck_id = deck_id;
        model.ally = ally;
        model.power = power;
        model.defence = defence;
        return model;
    }

    CardModel find(List<CardModel> list, int deck_id)
    {
        return list.Find(model => model.deck_id == deck_id);
    }

    /// <summary>
    /// Returns the first CardController under zone, at any depth, whose model has this deck_id, or
    /// null.
    /// </summary>
    CardController find_card(Transform zone, int deck_id)
    {
        foreach (CardController card in zone.GetComponentsInChildren<CardController>())
        {
            if (card.model.deck_id == deck_id)
            {
                return card;
            }
        }
        return null;
    }

    //カードの攻撃力と防御力
    public void send_card_state(CardModel model)
    {
        // ally goes as the sender sees it; receive_card_state inverts it before calling
        // syn_card_state.
        photonView.RPC("receive_card_state", RpcTarget.Others, model.cardID, model.deck_id, model.ally, model.power, model.defence);
    }

    [PunRPC]
    void receive_card_state(int card_id, int deck_id, bool ally, int power, int defence)
    {
        GameManager.instance.syn_card_state(new_model(card_id, deck_id, !ally, power, defence));
    }

    //両プレイヤーのHP
    public void send_players_hp()
    {
        photonView.RPC("receive_players_hp", RpcTarget.Others, GameManager.instance.player_0.player_hp, GameManager.instance.player_1.player_hp);
    }

    [PunRPC]
    void receive_players_hp(int sender_hp, int receiver_hp)
    {
        // The sender sends its own HP first, so the pair is swapped: a sender at 15 facing 20
        // gives local player_0 20 and player_1 15.
        GameManager.instance.player_0.player_hp = receiver_hp;
        GameManager.instance.player_1.player_hp = sender_hp;
        GameManager.instance.syn_players_hp();
    }

    //場に出たカードと破壊されたカード
    public void syn_field(CardModel model, Transform zone, bool death)
    {
        GameManager gm = GameManager.instance;
        // A Transform cannot go over RPC, so the zone travels as a name; any other zone becomes
        // "other", which the receiver only uses for battle info.
        string zone_name = zone == gm.playerField ? "playerField" : zone == gm.PlayerItemZone ? "PlayerItemZone" : zone == gm.enemyField ? "enemyField" : "other";
        photonView.RPC("receive_field", RpcTarget.Others, model.cardID, model.deck_id, model.power, model.defence, zone_name, death);
    }

    [PunRPC]
    void receive_field(int card_id, int deck_id, int power, int defence, string zone, bool death)
    {
        GameManager gm = GameManager.instance;
        if (zone == "playerField" || zone == "PlayerItemZone")
        {
            // The sender's playerField is the local enemy side: a destroyed card is looked up
            // among player_1's field models, and one not found ends the call; a new card gets ally
            // false.
            CardModel card = death ? find(gm.player_1.my_field, deck_id) : new_model(card_id, deck_id, false, power, defence);
            if (card == null) return;
            if (zone == "playerField")
            {
                gm.enemy_field_syn(card, death);
            }
            else
            {
                //enemy_item_synは破壊のときallyを反転させてから取り除くので、送る側から見たallyで渡す
                card.ally = death;
                gm.enemy_item_syn(card, death);
            }
        }
        else if (zone == "enemyField")
        {
            // The sender's enemyField holds local cards: ally true, destroyed ones looked up in
            // player_0's field, and a missing one is skipped without returning.
            CardModel card = death ? find(gm.player_0.my_field, deck_id) : new_model(card_id, deck_id, true, power, defence);
            if (card != null) gm.player_field_syn(card, death);
        }
        // Battle info is shown only for a card that arrived, by its card_id, whatever the zone.
        if (!death)
        {
            gm.show_battle_info(card_id);
        }
    }

    //プレイヤーへの攻撃のアニメーション
    public void send_player_att_anim(CardModel model)
    {
        photonView.RPC("receive_player_att_anim", RpcTarget.Others, model.deck_id);
    }

    [PunRPC]
    void receive_player_att_anim(int deck_id)
    {
        // The attacker belongs to the sender, so it is searched under the local enemyField; if it
        // is missing, nothing plays.
        CardController card = find_card(GameManager.instance.enemyField, deck_id);
        if (card != null) card.movement.attck_enemy_anim(GameManager.instance.player_0);
    }

    //カード同士の攻撃のアニメーション
    public void send_attack_anim(CardController attackCard, CardController defenceCard)
    {
        photonView.RPC("receive_attack_anim", RpcTarget.Others, attackCard.model.deck_id, defenceCard.model.deck_id);
    }

    [PunRPC]
    void receive_attack_anim(int attack_id, int defence_id)
    {
        CardController attackCard = find_card(GameManager.instance.enemyField, attack_id);
        CardController defenceCard = find_card(GameManager.instance.playerField, defence_id);
        // Both cards must be found, else no animation plays.
        if (attackCard != null && defenceCard != null) attackCard.movement.battle_anim(defenceCard);
    }

    //自分の山札を相手に教える
    public void send_enemy_info(player_class player)
    {
        // Two parallel arrays in deck order: the cardIDs and the deck_ids.
        photonView.RPC("receive_enemy_info", RpcTarget.Others, player.deck.ConvertAll(model => model.cardID).ToArray(), player.deck.ConvertAll(model => model.deck_id).ToArray());
    }

    [PunRPC]
    void receive_enemy_info(int[] card_ids, int[] deck_ids)
    {
        player_class enemy = GameManager.instance.player_1;
        // The opponent's deck is replaced; now_maxID ends as the last deck_id received, and stays
        // as it was when the arrays are empty.
        enemy.deck.Clear();
        for (int i = 0; i < card_ids.Length; i++)
        {
            CardModel model = new CardModel(card_ids[i]);
            model.deck_id = deck_ids[i];
            enemy.deck.Add(model);
            enemy.now_maxID = deck_ids[i];
        }
    }

    //相手の場のカードを相手の手札に戻す
    public void skill_1(CardModel model)
    {
        photonView.RPC("receive_skill_1", RpcTarget.Others, model.cardID, model.deck_id);
    }

    [PunRPC]
    void receive_skill_1(int card_id, int deck_id)
    {
        CardModel model = new CardModel(card_id);
        model.deck_id = deck_id;
        // The returned card belongs to the receiver, so ally is true; it goes into my_hand and, as
        // a card object, under playerHand.
        model.ally = true;
        GameManager.instance.player_0.my_hand.Add(model);
        GameManager.instance.CreateCard(model, GameManager.instance.playerHand);
    }

    //勝った
    public void send_win_flag()
    {
        photonView.RPC("receive_win_flag", RpcTarget.Others);
    }

    [PunRPC]
    void receive_win_flag()
    {
        // The sender won, so this side runs defeat; receive_lose_flag below is the reverse.
        GameManager.instance.defeat();
    }

    //負けた(相手が勝ち、相手から勝ったことが返ってくる)
    public void send_lose_flag()
    {
        photonView.RPC("receive_lose_flag", RpcTarget.Others);
    }

    [PunRPC]
    void receive_lose_flag()
    {
        GameManager.instance.win();
    }

    //相手の基本マナ
    public void send_enemy_default_mana(int mana)
    {
        photonView.RPC("receive_default_mana", RpcTarget.Others, mana);
    }

    [PunRPC]
    void receive_default_mana(int mana)
    {
        // Passes the difference from the received value: mana 5 with a local Default_mana of 3
        // passes 2.
        GameManager.instance.recovery_dafault_mana(mana - GameManager.instance.game_situation.Default_mana);
        GameManager.instance.RecoveryMana(0);
    }

    //ターン終了
    public void send_turn_end()
    {
        photonView.RPC("receive_turn_end", RpcTarget.Others);
    }

    [PunRPC]
    void receive_turn_end()
    {
        // The other side ended its turn, so ChangeTurn runs here.
        GameManager.instance.ChangeTurn();
    }

    //相手が退出した
    public override void OnPlayerLeftRoom(Player otherPlayer)
    {
        // Runs leave_battle as a coroutine on this component.
        StartCoroutine(GameManager.instance.leave_battle());
    }
}
