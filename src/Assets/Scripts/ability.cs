/*
 * Each card object gets its effect text from this component, which then runs the card's effects
 * when other code calls one of its hooks. Start reads the model from the CardController on the
 * same GameObject and sets its cardInfo and isFirstOut by cardID (and its name for some ids), then
 * redraws the card. The four public hooks (cast_skill, attack_skill, turn_end_skill,
 * turn_start_skill) each switch on a card id and call the GameManager, enemy_controller and
 * net_controller singletons to draw, deal damage, raise mana, change the player's tanni count or
 * destroy cards. Update polls every frame for ids 10 and 48 only. The cardModel field is reused as
 * a scratch model for ShowSkilInfo, so after any hook runs it no longer holds this card's own
 * model.
 */
using DG.Tweening.Core.Enums;
using System.Collections.Generic;
using UnityEngine;

public class ability : MonoBehaviour
{
    /// <summary>
    /// Start sets this to the controller's model; most hook branches later overwrite it with a
    /// fresh CardModel(id) that exists only to be passed to ShowSkilInfo.
    /// </summary>
    CardModel cardModel;
    /// <summary>
    /// Start assigns this from the same GameObject, replacing any value set in the inspector.
    /// Update does nothing while it is null, and several hook branches call con.view or DestroyCard
    /// on it.
    /// </summary>
    public CardController con;
    /// <summary>
    /// Filled by GameObject.Find in cast cases 2 and 6 and attack case 1.
    /// </summary>
    GameObject GM;
    GameObject SpellZone;
    /// <summary>
    /// Fetched from the controller in Update's id 10 branch just before the DrawCard trigger is
    /// fired.
    /// </summary>
    Animator anim;
    public player_class player_0;
    public player_class player_1;
    public game_situation game_situation;
    /// <summary>
    /// Inside cast_skill, the local list_ declared in case 1 is scoped to the whole switch block,
    /// so it hides this field there.
    /// </summary>
    List<CardModel> list_;
    /// <summary>
    /// Runs once, before the first Update. For ids outside 1–57 the switch matches nothing, and the
    /// model keeps whatever cardInfo and isFirstOut it already had.
    /// </summary>
    void Start()
    {
        con = this.gameObject.GetComponent<CardController>();
        cardModel = con.model;
        // isFirstOut is set true only for ids 1, 3, 25, 26, 27, 32 and 35. Case 28 does not set it
        // at all. Every other listed id sets it false. Ids 17 and 28 through 41 also overwrite the
        // model's name.
        switch (cardModel.cardID)
        {
            case 1:
                cardModel.cardInfo = "相手のフィールドのモンスター二体を相手の手札に戻す";
                cardModel.isFirstOut = true;
                break;
            case 2:
                cardModel.cardInfo = "相手の守護のモンスターを一体破壊する。最大マナが10以上ならスピードアタッカーを獲得する。";
                cardModel.isFirstOut= false;
                break;
            case 3:
                cardModel.cardInfo = "二回攻撃ができる。相手プレイヤーには攻撃できない";
                cardModel.isFirstOut = true;
                break;
            case 4:
                cardModel.cardInfo = "召喚時と、ターン終了時に自身の山札の一枚目の効果を発動する。次の自分のターンこのカードは破壊される";
                cardModel.isFirstOut= false;
                break;
            case 5:
                cardModel.cardInfo = "自分の最大マナが10以上の時、スピードアタッカーを獲得する。ターン終了時フィールドにこのモンスターしかいない場合このカードは破壊される";
                cardModel.isFirstOut = false;
                break;
            case 6:
                cardModel.cardInfo = "相手のモンスターを一体破壊する";
                cardModel.isFirstOut= false;
                break;
            case 7:
                cardModel.cardInfo = "自分のターンのはじめ最大マナを+１される";
                cardModel.isFirstOut = false;
                break;
            case 8:
                cardModel.cardInfo = "自分の手札を一枚すて山札からエナジードリンクを二枚手札に加える";
                cardModel.isFirstOut = false;
                break;
            case 9:
                cardModel.cardInfo = "自分の最大マナを+１する。使用後にマナが7以上残っていた場合、カードを引く";
                cardModel.isFirstOut = false;
                break;
            case 10:
                cardModel.cardInfo = "自分の最大マナを+１する。最大マナが5以下ならカードを一枚引く";
                cardModel.isFirstOut= false;
                break;
            case 11:
                cardModel.cardInfo = "墓地にあるエナジードリンクを一枚使用できる";
                cardModel.isFirstOut = false;
                break;
            case 12:
                cardModel.cardInfo = "自分の場に高専病がすでにあるなら、このカードを破壊しカードを一枚引く";
                cardModel.isFirstOut = false;
                break;
            case 13:
                cardModel.cardInfo = "ゲームに勝つ（笑）";
                cardModel.isFirstOut = false;
                break;
            case 14:
                cardModel.cardInfo = "フィールドにいる学生の数だけカードを引く";
                cardModel.isFirstOut= false;
                break;
            case 15:
                cardModel.cardInfo = "自分の場に高専病がないなら山札から高専病を一枚引く。あるならカードを一枚引く";
                cardModel.isFirstOut = false;
                break;
            case 16:
                cardModel.cardInfo = "カードを一枚引く";
                cardModel.isFirstOut = false;
                break;
            case 17:
                cardModel.cardInfo = "自分の場に出せるだけ一般E科学生を召喚し、その後すべての自分のモンスターを破壊する";
                cardModel.name = "恐怖の紙切れ";
                cardModel.isFirstOut = false;
                break;
            case 18:
                cardModel.cardInfo = "４から自分の場にいるモンスターを引いた数だけカードを引く";
                cardModel.isFirstOut = false;
                break;
            case 19:
                cardModel.cardInfo = "自分の場に高専病があるなら、墓地にいる学生の数だけ自分の攻撃力と防御力がアップする";
                cardModel.isFirstOut = false;
                break;
            case 20:
                cardModel.cardInfo = "手札を一枚捨てる。自分の場に高専病があるならスピードアタッカーを獲得する。相手プレイヤーを攻撃することはできない";
                cardModel.isFirstOut = false;
                break;
            case 21:
                cardModel.cardInfo = "自分の場に高専病があるならカードを二枚引く";
                cardModel.isFirstOut= false;
                break;
            case 22:
                cardModel.cardInfo = "自分の場に高専病があるなら攻撃力を+１，防御力を+２、山札から置物を一枚引く";
                cardModel.isFirstOut= false;
                break;
            case 23:
                cardModel.cardInfo = "自分の場に高専病があるならスピードアタッカーを獲得する";
                cardModel.isFirstOut = false;
                break;
            case 24:
                cardModel.cardInfo = "自分の場に高専病があるならA科と名の付くカードをコストを－１して山札から引く";
                cardModel.isFirstOut = false;
                break;
            case 25:
                cardModel.cardInfo = "場にいる学生カードの数だけ相手プレイヤーにダメージを与える";
                cardModel.isFirstOut= true;
                break;
            case 26:
                cardModel.cardInfo = "相手モンスターを一体破壊する";
                cardModel.isFirstOut= true;
                break;
            case 27:
                cardModel.cardInfo = "自分の場に高専病があるならスピードアタッカーを獲得する";
                cardModel.isFirstOut= true;
                break;
            case 28:
                cardModel.cardInfo = "自分のプレイヤーを２回復する";
                cardModel.name = "休校";
                break;
            case 29:
                cardModel.cardInfo = "相手プレイヤーに２ダメージ、自分のプレイヤーに1ダメージ";
                cardModel.name = "レポート";
                cardModel.isFirstOut = false;
                break;
            case 30:
                cardModel.cardInfo = "自分のプレイヤーに1ダメージ。カードを一枚引く";
                cardModel.name = "徹夜";
                cardModel.isFirstOut = false;
                break;
            case 31:
                cardModel.cardInfo = "自分のプレイヤーに２ダメージ";
                cardModel.name = "睡眠打破";
                cardModel.isFirstOut = false;
                break;
            case 32:
                cardModel.cardInfo = "自身に2ダメージ スピードアタッカー";
                cardModel.name = "早起き";
                cardModel.isFirstOut= true;
                break;
            case 33:
                cardModel.cardInfo = "自分のプレイヤーに1ダメージを与える。スピードアタッカー";
                cardModel.name = "遅起き";
                cardModel.isFirstOut= false;
                break;
            case 34:
                cardModel.cardInfo = "相手と自分のHPを交換する";
                cardModel.name = "赤点回避！";
                cardModel.isFirstOut = false;
                break;
            case 35:
                cardModel.cardInfo = "自分のプレイヤーに２ダメージ";
                cardModel.name = "カフェインどか飲み気絶部";
                cardModel.isFirstOut= true;
                break;
            case 36:
                cardModel.cardInfo = "相手のプレイヤーか自分のプレイヤーに100ダメージ。場のカードのすべて破壊する";
                cardModel.name = "最後の切札";
                cardModel.isFirstOut = false;
                break;
            case 37:
                cardModel.cardInfo= "山札の一番上の生き物を引く";
                cardModel.name = "RedBlue";
                cardModel.isFirstOut = false;
                break;
            case 38:
                cardModel.cardInfo = "山札の一番上の呪文を引く";
                cardModel.name= "ZUNE";
                cardModel.isFirstOut= false;
                break;
            case 39:
                cardModel.cardInfo = "このカードが場にあるとき、エナジードリンクが仕様されたら最大マナを+1する。次の自分のターンのはじめ破壊される";
                cardModel.name= "カフェイン";
                cardModel.isFirstOut= false;
                break;
            case 40:
                cardModel.cardInfo = "モンスターを一体蘇生する";
                cardModel.name= "戦略的内職";
                cardModel.isFirstOut= false;
                break;
            case 41:
                cardModel.cardInfo = "自分のプレイヤーに6ダメージ与えて場のカードをすべて破壊する";
                cardModel.name = "インターン";
                cardModel.isFirstOut = false;
                break;
            case 42:
                cardModel.cardInfo = "相手のHPから自分のHPを引いた分だけ相手にダメージを与える。自分のHPの方が高かった場合相手は回復する";
                cardModel.name = "アクティブラーニング";
                cardModel.isFirstOut = false;
                break;
            case 43:
                cardModel.cardInfo = "単位を+1してカードを一枚引く";
                cardModel.isFirstOut = false;
                break;
            case 44:
                cardModel.cardInfo = "単位を1消費して、攻撃力を+1,防御力を+2";
                cardModel.isFirstOut= false;
                break;
            case 45:
                cardModel.cardInfo = "攻撃するたびに単位を1獲得する。";
                cardModel.isFirstOut = false;
                break;
            case 46:
                cardModel.cardInfo = "攻撃するたびに単位を2消費して攻撃力を+3する";
                cardModel.isFirstOut = false;
                break;
            case 47:
                cardModel.cardInfo = "単位を2獲得し、黒点か赤点を場に出す";
                cardModel.isFirstOut = false;
                break;
            case 48:
                cardModel.cardInfo = "場に出たときと次の自分のターンの初め、”単位”を一つ獲得する。ターン終了時このカードは破壊される。";
                cardModel.isFirstOut = false;
                break;
            case 49:
                cardModel.cardInfo = "単位を4消費して攻撃力を+3,防御力を+3する";
                cardModel.isFirstOut= false;
                break;
            case 50:
                cardModel.cardInfo = "単位をすべて消費し、その数の二倍のダメージを相手のプレイヤーに与える";
                cardModel.isFirstOut= false;
                break;
            case 51:
                cardModel.cardInfo = "単位を3獲得して相手のモンスターを一体破壊する";
                cardModel.isFirstOut = false;
                break;
            case 52:
                cardModel.cardInfo = "単位を1獲得する。単位を3消費して相手のモンスターを一体破壊する";
                cardModel.isFirstOut= false;
                break;
            case 53:
                cardModel.cardInfo = "カードを一枚引く。召喚時、または自分のターンの初めに単位が3以下なら単位を1獲得する";
                cardModel.isFirstOut = false;
                break;
            case 54:
                cardModel.cardInfo = "単位の数だけ攻撃力と防御力をプラスする";
                cardModel.isFirstOut = false;
                break;
            case 55:
                cardModel.cardInfo = "カードを一枚引く。単位を1獲得する";
                cardModel.isFirstOut = false;
                break;
            case 56:
                cardModel.cardInfo = "自分のターンの初めに単位を1獲得する";
                cardModel.isFirstOut = false;
                break;
            case 57:
                cardModel.cardInfo = "相手のモンスターの数だけ単位を獲得する";
                cardModel.isFirstOut = false;
                break;
        }
        // Called after the switch so the text and flags just written are the ones shown on the
        // card.
        con.view_calc(cardModel);
    }
    /// <summary>
    /// Does work only for ids 10 and 48. Every other id falls through the switch each frame.
    /// </summary>
    private void Update()
    {
        if (con != null)
        {
            switch (con.model.cardID)
            {
                // Once the default mana reaches 6, a card that has not been cast has its cost
                // forced to 2. The cost != 2 guard makes this fire once. For example, with
                // Default_mana 6 and cost 3, the cost becomes 2, the view refreshes and the
                // animation plays; on the next frame the cost is already 2, so nothing happens. A
                // card whose cost was already 2 never plays the animation.
                case 10:
                    if (GameManager.instance.game_situation.Default_mana >= 6)
                    {
                        if (con.model.cost != 2 && !con.model.casted)
                        {
                            anim = con.GetComponent<Animator>();
                            con.model.cost = 2;
                            con.view.Show(con.model);
                            anim.SetTrigger("DrawCard");
                            Debug.Log("コスト軽減");
                        }
                    }
                    break;
                // After being cast, the card compares the player's current tanni with the
                // now_tanni snapshot. When the count has risen by at least one since then
                // (snapshot 2, tanni now 3), it grants one more tanni, syncs its removal from the
                // item zone when online, and destroys itself. While now_tanni is null, the &&
                // short-circuits and nothing happens.
                case 48:
                    if (con.model.casted)
                    {
                        if (now_tanni != null && GameManager.instance.player_0.tanni - now_tanni>= 1)
                        {
                            GameManager.instance.add_remove_tanni(1);
                            if (GameManager.instance.is_online)
                            {
                                net_controller.instance.syn_field(con.model, GameManager.instance.PlayerItemZone, true);
                            }
                            con.DestroyCard(con, GameManager.instance.player_0);
                        }
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Runs the cast effect for card_id against model. card_id is a separate argument and is not
    /// read from model. UsingSkilNow is raised at entry and is not cleared anywhere in this method.
    /// Branches that start select_card only run that coroutine up to its first yield, so the lines
    /// after StartCoroutine, and the flags set at the end, run before the player has finished
    /// choosing.
    /// </summary>
    public void cast_skill(int card_id, CardModel model)
    {
        GameManager.instance.UsingSkilNow= true;

        switch (card_id)
        {
            case 1:
                // Candidates come from the opponent's field (player_1.my_field). The 2 and 5
                // passed to select_card, like the numbers in the other select_card calls, are
                // interpreted inside that method.
                List<CardModel> list_ = GameManager.instance.serch_list_of_limit(true, false, false, false, null, false, false, null,GameManager.instance.player_1.my_field) ;
                StartCoroutine(GameManager.instance.select_card(list_, 2, 5, "相手の手札に戻すカード", model));
                // This throwaway model (id 1) is what ShowSkilInfo displays. It replaces the
                // cardModel field.
                cardModel = new CardModel(1);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 2:
                GM = GameObject.Find("GameManager");
                // Same opponent-field search as case 6, except the fourth filter flag is set.
                List<CardModel> list_destroy = GameManager.instance.serch_list_of_limit(true, false, false, true, null, false, false, null, GameManager.instance.player_1.my_field);
                StartCoroutine(GameManager.instance.select_card(list_destroy, 1, 2, "破壊するモンスターを選んでください", model)) ;

                // At 10 or more default mana, clearing summon_first lets the card attack on the
                // turn it was summoned. canAtkView is refreshed on this component's controller,
                // not on model.con.
                if (GameManager.instance.game_situation.Default_mana >= 10)
                {
                    model.summon_first = false;
                    con.view.canAtkView(con);
                }
                model.casted = true;
                cardModel = new CardModel(2);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 3:
                break;
            case 4:
                // With an empty deck, break jumps straight to the final flag updates, so no card
                // is played and no info is shown.
                if (GameManager.instance.player_0.deck.Count == 0)
                {
                    break;
                }
                // The top card (index 0) is taken out of the deck before nocost_cast plays it
                // free, so it cannot be drawn afterwards.
                CardModel next_card = GameManager.instance.player_0.deck[0];
                GameManager.instance.player_0.deck.Remove(next_card);
                Debug.Log("next_card" + next_card.name);
                GameManager.instance.nocost_cast(next_card);
                
                model.casted = true;
                cardModel = new CardModel(4);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 5:
                // Below 10 default mana this branch does nothing and shows no info.
                if (GameManager.instance.game_situation.Default_mana >= 10)
                {
                    model.summon_first = false;
                    con.view.canAtkView(con);
                    cardModel = new CardModel(5);
                    GameManager.instance.ShowSkilInfo(cardModel);
                }
                break;
            case 6:
                GM = GameObject.Find("GameManager");
                List<CardModel> list_destroy2 = GameManager.instance.serch_list_of_limit(true, false, false, false, null, false, false, null, GameManager.instance.player_1.my_field);
                StartCoroutine(GameManager.instance.select_card(list_destroy2, 1, 2, "破壊するモンスターを選んでください", model));

                model.casted = true;
                cardModel = new CardModel(6);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 7:
                model.casted = true;
                break;
            case 8:
                // Random.Range with int arguments excludes the maximum, so r is a valid position
                // in the hand. With 5 hand cards, r is 0 to 4.
                CardController[] hand_cards = GameManager.instance.playerHand.GetComponentsInChildren<CardController>();
                int r = Random.Range(0, hand_cards.Length);
                GameManager.instance.card_lost(r);
                Debug.Log("カードを失った!!");
                CardModel draw_card = null;
                // Two separate deck searches by card name, one per loop pass, each followed by a
                // Draw_select of the card found.
                for (var i = 0; i < 2; i++)
                {
                    draw_card = GameManager.instance.search_card_in_deck("エナジードリンク", GameManager.instance.player_0);
                    GameManager.instance.Draw_select(GameManager.instance.playerHand,GameManager.instance.player_0,draw_card);
                    Debug.Log("draw" + draw_card.name);
                }
                cardModel = new CardModel(8);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 9:
                // GetItemFieldCard sets FieldItemCount for the named item on the field. With that
                // item present, default mana rises by 2; otherwise by 1. The draw check then reads
                // Current_mana after those increases.
                GameManager.instance.GetItemFieldCard("カフェイン");
                if (GameManager.instance.FieldItemCount > 0)
                {
                    GameManager.instance.recovery_dafault_mana(1);
                }
                GameManager.instance.recovery_dafault_mana(1);
                if (GameManager.instance.game_situation.Current_mana >= 7)
                {
                    GameManager.instance.DrawCard(GameManager.instance.playerHand, GameManager.instance.player_0);
                }
                cardModel = new CardModel(9);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 10:
                // The <= 5 test reads Default_mana after the increase. Starting at 4 with no item,
                // mana becomes 5 and a card is drawn; with the item present, it becomes 6 and no
                // card is drawn.
                GameManager.instance.GetItemFieldCard("カフェイン");
                if (GameManager.instance.FieldItemCount > 0)
                {
                    GameManager.instance.recovery_dafault_mana(1);
                }
                GameManager.instance.recovery_dafault_mana(1);
                if (GameManager.instance.game_situation.Default_mana <= 5)
                {
                    GameManager.instance.DrawCard(GameManager.instance.playerHand, GameManager.instance.player_0);
                }
                cardModel = new CardModel(10);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 11:
                Debug.Log("リサイクル");
                // skill_finish is lowered before the selection starts. When the cemetery search
                // finds nothing, the card's own GameObject is destroyed through model.con instead,
                // so model.con must already be set.
                model.skill_finish = false;
                // This assigns the local list_ declared in case 1, not the class field, because
                // switch sections share one scope.
                list_ = GameManager.instance.serch_list_of_limit(false, false, true, false, null, false, false, "エナジー", GameManager.instance.player_0.cemetery);
                Debug.Log("リサイクル count" +list_.Count);
                if (list_.Count > 0)
                {
                    StartCoroutine(GameManager.instance.select_card(list_, 1, 1, "はーと", model));
                }
                else
                {
                    Destroy(model.con.gameObject);
                }
                cardModel = new CardModel(11);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 12:
                // The field check runs first. Only when the item is present does the card draw,
                // take itself off the field list, sync that to the item zone when online, and then
                // destroy its own controller. The removal from the list comes before DestroyCard.
                GameManager.instance.GetItemFieldCard("高専病");
                if (GameManager.instance.FieldItemCount > 0)
                {
                    Debug.Log("高専病　あるよ（笑）");
                }
                else
                {
                    Debug.Log("高専病　ないよ（笑）");
                }
                Debug.Log("高専病カードおかれた");
                if (GameManager.instance.FieldItemCount > 0)
                {
                    Debug.Log("afkasasffasffkldasfj;lfjflsaf");
                    GameManager.instance.Draw_skill();
                    cardModel = new CardModel(12);
                    GameManager.instance.ShowSkilInfo(cardModel);
                    //今発動したカードを破壊
                    GameManager.instance.remove_field_list(model);
                    if (GameManager.instance.is_online)
                    {
                        net_controller.instance.syn_field(model, GameManager.instance.PlayerItemZone, true);
                    }
                    con.DestroyCard(con, GameManager.instance.player_0);
                }
                break;
            case 13:
                // Calls GameManager.win directly, with no condition.
                GameManager.instance.win();
                cardModel = new CardModel(13);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 14:
                // GetFieldCard sets FieldMonsterCount for the named cards, and the loop draws that
                // many cards (3 matching cards give 3 draws, 0 give none).
                GameManager.instance.GetFieldCard("学生");
                for (var i = 0; i < GameManager.instance.FieldMonsterCount; i++)
                {
                    GameManager.instance.Draw_skill();
                }
                cardModel = new CardModel(14);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 15:
                // With the item on the field, the card restores one mana and draws normally.
                // Without it, the first deck card matching the name search is drawn; if the deck
                // has none, nothing happens.
                GameManager.instance.GetItemFieldCard("高専病");
                if (GameManager.instance.FieldItemCount > 0)
                {
                    Debug.Log("高専病　あるよ（笑）");
                }
                else
                {
                    Debug.Log("高専病　ないよ（笑）");
                }
                if (GameManager.instance.FieldItemCount > 0)
                {
                    GameManager.instance.RecoveryMana(1);
                    GameManager.instance.Draw_skill();
                    cardModel = new CardModel(15);
                    GameManager.instance.ShowSkilInfo(cardModel);
                }
                else
                {
                    List<CardModel> cl = GameManager.instance.serch_list_of_limit(false, true, false, false, null, false, false, "高専病", GameManager.instance.player_0.deck);
                    if (cl.Count > 0)
                    {
                        GameManager.instance.Draw_select(GameManager.instance.playerHand, GameManager.instance.player_0,cl[0]);
                    }
                }
                break;
            case 16:
                // Besides the draw, this records this controller on the model.
                GameManager.instance.Draw_skill();
                model.con = con;
                break;
            case 17:
                // cards_to_destroy is captured before any spawning, so the loop bound 5 - Length
                // stays fixed while nocost_cast adds cards. With 2 cards on the field, 3 allied
                // CardModel(22) are cast free; with 5 or more, none are. DestroyAllCard(true) then
                // runs, and skill_finish is raised afterwards.
                model.skill_finish = false;
                CardController[] cards_to_destroy = GameManager.instance.playerField.GetComponentsInChildren<CardController>();
                for (var i = 0; i < 5 -cards_to_destroy.Length; i++)
                {
                    CardModel student = new CardModel(22);
                    student.ally = true; 
                    GameManager.instance.nocost_cast(student);
                }
                GameManager.instance.DestroyAllCard(true);
                model.skill_finish = true;
                break;
            case 18:
                model.skill_finish = false;
                // Draws 4 minus the number of controllers under playerField. One card on the field
                // gives 3 draws; 4 or more give none.
                CardController[] field_cards = GameManager.instance.playerField.GetComponentsInChildren<CardController>();
                for (var i = 0; i < 4 - field_cards.Length; i++)
                {
                    GameManager.instance.Draw_skill();
                }
                cardModel = new CardModel(18);
                GameManager.instance.ShowSkilInfo(cardModel);
                model.skill_finish = true;
                break;
            case 19:
                // All effects depend on the item being present: speed, plus a boost to power and
                // defence equal to the number of cemetery cards matching the name search (3
                // matches give +3/+3). The model is written back to con, redrawn and sent online
                // even when no boost applied.
                GameManager.instance.GetItemFieldCard("高専病");
                if (GameManager.instance.FieldItemCount > 0)
                {
                    Debug.Log("高専病　あるよ（笑）");
                }
                else
                {
                    Debug.Log("高専病　ないよ（笑）");
                }
                if (GameManager.instance.FieldItemCount > 0)
                {
                    model.summon_first = false;
                    con.view.canAtkView(con);
                }
                List<CardModel> gaku =GameManager.instance.serch_list_of_limit(true, true, true, true, null, false, false, "学生", GameManager.instance.player_0.cemetery);
                model.con = con;
                if (GameManager.instance.FieldItemCount > 0)
                {
                    model.power += gaku.Count;
                    model.defence += gaku.Count;
                }

                con.model = model;
                con.view_calc(model);
                if (GameManager.instance.is_online)
                {
                    net_controller.instance.send_card_state(model);
                }
                break;
            case 20:
                // Passes the fixed value 3 to card_lost, where case 8 passes a random hand
                // position.
                GameManager.instance.card_lost(3);
                GameManager.instance.GetItemFieldCard("高専病");
                if (GameManager.instance.FieldItemCount > 0)
                {
                    Debug.Log("高専病　あるよ（笑）");
                }
                else
                {
                    Debug.Log("高専病　ないよ（笑）");
                }
                if (GameManager.instance.FieldItemCount > 0)
                {
                    model.summon_first = false;
                    con.view.canAtkView(con);
                }
                break;
            case 21:
                // Two draws, only when the item is on the field.
                GameManager.instance.GetItemFieldCard("高専病");
                if (GameManager.instance.FieldItemCount > 0)
                {
                    Debug.Log("高専病　あるよ（笑）");
                }
                else
                {
                    Debug.Log("高専病　ないよ（笑）");
                }
                if (GameManager.instance.FieldItemCount > 0)
                {
                    GameManager.instance.Draw_skill();
                    GameManager.instance.Draw_skill();
                    cardModel = new CardModel(21);
                    GameManager.instance.ShowSkilInfo(cardModel);
                }
                break;
            case 22:
                // With the item present, the card draws the first deck card from a search with
                // only the second flag set and no name filter, then gains +1 power and +2 defence.
                // The state is sent online only inside this branch.
                Debug.Log("高専病　あるよ（笑）");

                GameManager.instance.GetItemFieldCard("高専病");
                if (GameManager.instance.FieldItemCount > 0)
                {
                    Debug.Log("高専病　あるよ（笑）");
                }
                else
                {
                    Debug.Log("高専病　ないよ（笑）");
                }
                
                if (GameManager.instance.FieldItemCount > 0)      
                {
                    List<CardModel> DeckItem = GameManager.instance.serch_list_of_limit(false, true, false, false, null, false, false, null, GameManager.instance.player_0.deck);
                    if (DeckItem.Count > 0)
                    {
                        GameManager.instance.Draw_select(GameManager.instance.playerHand,GameManager.instance.player_0,DeckItem[0]);
                    }
                    model.con = con;
                    model.power += 1;
                    model.defence += 2;
                    con.model = model;
                    con.view_calc(model);
                    if (GameManager.instance.is_online)
                    {
                        net_controller.instance.send_card_state(model);
                    }
                }
                break;
            case 23:
                // Speed and info display happen only when the item is on the field.
                GameManager.instance.GetItemFieldCard("高専病");
                if (GameManager.instance.FieldItemCount > 0)
                {
                    Debug.Log("高専病　あるよ（笑）");
                }
                else
                {
                    Debug.Log("高専病　ないよ（笑）");
                }
                if (GameManager.instance.FieldItemCount > 0)
                {
                    model.summon_first = false;
                    con.view.canAtkView(con);
                    cardModel = new CardModel(23);
                    GameManager.instance.ShowSkilInfo(cardModel);
                }
                break;
            case 24:
                // The matching deck card's cost is lowered before Draw_select, so the card reaches
                // the hand already one cheaper.
                GameManager.instance.GetItemFieldCard("高専病");
                if (GameManager.instance.FieldItemCount > 0)
                {
                    Debug.Log("高専病　あるよ（笑）");
                }
                else
                {
                    Debug.Log("高専病　ないよ（笑）");
                }
                if (GameManager.instance.FieldItemCount > 0)
                {
                    List<CardModel> cl = GameManager.instance.serch_list_of_limit(true, true, true, false, null, false, false, "A科", GameManager.instance.player_0.deck);
                    if (cl.Count > 0)
                    {
                        cl[0].cost--;
                        GameManager.instance.Draw_select(GameManager.instance.playerHand, GameManager.instance.player_0, cl[0]);
                    }
                }
                break;
            case 25:
                // Damage to the opponent equals the count that GetFieldCard stores for the named
                // field cards.
                GameManager.instance.GetFieldCard("学生");
                enemy_controller.instance.attack_player(GameManager.instance.FieldMonsterCount);
                cardModel = new CardModel(25);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 26:
                // Same pattern as cases 11 and 51: an empty candidate list destroys the card's own
                // GameObject through model.con instead of starting a selection.
                model.skill_finish = false;
                List<CardModel> monster_destroy = GameManager.instance.serch_list_of_limit(true, false, false, false, null, false, false,null, GameManager.instance.player_1.my_field);
                if (monster_destroy.Count > 0)
                {
                    StartCoroutine(GameManager.instance.select_card(monster_destroy, 1, 2, "破壊するモンスター", model));
                }
                else
                {
                    Destroy(model.con.gameObject);
                }
                break;
            case 27:
                // Speed only, and only when the item is on the field.
                GameManager.instance.GetItemFieldCard("高専病");
                if (GameManager.instance.FieldItemCount > 0)
                {
                    Debug.Log("高専病　あるよ（笑）");
                }
                else
                {
                    Debug.Log("高専病　ないよ（笑）");
                }
                if (GameManager.instance.FieldItemCount > 0)
                {
                    model.summon_first = false;
                    con.view.canAtkView(con);
                }
                break;
            case 28:
                // Passes -2, the negative of the amounts cases 29 to 35 pass for self-damage,
                // which makes this the card's heal.
                GameManager.instance.attack_playerToPlayer(-2);
                cardModel = new CardModel(28);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 29:               
                // 2 to the opponent through enemy_controller, then 1 to the caster through
                // attack_playerToPlayer.
                enemy_controller.instance.attack_player(2);
                GameManager.instance.attack_playerToPlayer(1);
                cardModel = new CardModel(29);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 30:
                GameManager.instance.attack_playerToPlayer(1);
                GameManager.instance.Draw_skill();
                cardModel = new CardModel(30);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 31:
                GameManager.instance.attack_playerToPlayer(2);
                cardModel = new CardModel(31);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 32:
                GameManager.instance.attack_playerToPlayer(2);
                // Deals 2 self-damage and clears summon_first on the model.
                model.summon_first = false;
                cardModel = new CardModel(32);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 33:
                GameManager.instance.attack_playerToPlayer(1);
                model.summon_first = false;
                cardModel = new CardModel(33);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 34:
                // The whole effect is handed to UpdateHP.
                GameManager.instance.UpdateHP();
                cardModel = new CardModel(34);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 35:
                GameManager.instance.attack_playerToPlayer(2);
                break;
            case 36:
                // Random.Range(1, 3) yields 1 or 2. The board is cleared first; then 1 deals 100
                // to the caster and 2 deals 100 to the opponent. In either case ShowSkilInfo runs
                // twice, once inside the branch and once after it.
                int rand = Random.Range(1, 3);
                GameManager.instance.DestroyAllCard(true);
                if (rand == 1) 
                {
                    cardModel= new CardModel(36);
                    GameManager.instance.ShowSkilInfo(cardModel);
                    GameManager.instance.attack_playerToPlayer(100);
                }
                if (rand == 2)
                {
                    cardModel = new CardModel(36);
                    GameManager.instance.ShowSkilInfo(cardModel);
                    enemy_controller.instance.attack_player(100);
                }
                cardModel = new CardModel(36);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 37:
                // Draws only the first card of the filtered deck list; an empty list draws
                // nothing.
                List<CardModel> monster = GameManager.instance.serch_list_of_limit(true, false,false, false, null, false, false, null,GameManager.instance.player_0.deck);
                if (monster.Count > 0)
                {
                    GameManager.instance.Draw_select(GameManager.instance.playerHand, GameManager.instance.player_0, monster[0]);
                }
                model.casted = true;
                cardModel = new CardModel(37);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 38:
                // Raises default mana by one before searching the deck.
                GameManager.instance.recovery_dafault_mana(1);
                List<CardModel> magic = GameManager.instance.serch_list_of_limit(false, false, true, false, null, false, false, null, GameManager.instance.player_0.deck);
                if (magic.Count > 0)
                {
                    GameManager.instance.Draw_select(GameManager.instance.playerHand, GameManager.instance.player_0, magic[0]);
                }
                model.casted = true;
                cardModel = new CardModel(38);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 40:
                // Searches the player's own cemetery with 10 as the fifth argument and the seventh
                // flag set, then asks select_card for one pick.
                List<CardModel> cemetery_monster = GameManager.instance.serch_list_of_limit(true, false, false, false, 10, false, true, null, GameManager.instance.player_0.cemetery);
                StartCoroutine(GameManager.instance.select_card(cemetery_monster, 1, 1, "蘇生するモンスター", model));
                break;
            case 41:
                // 6 self-damage, then DestroyAllCard(false), whereas cases 17 and 36 pass true.
                GameManager.instance.attack_playerToPlayer(6);
                GameManager.instance.DestroyAllCard(false);
                break;
            case 42:
                GameManager.instance.HpDown();
                break;
            case 43:
                // Gains one tanni, then draws.
                GameManager.instance.add_remove_tanni(1);
                GameManager.instance.Draw_skill();
                break;
            case 44:
                // Spends 1 tanni for +1/+2 only if check_tanni(1) passes. The card state is sent
                // online whether or not the boost applied.
                if (GameManager.instance.check_tanni(1))
                {
                    GameManager.instance.add_remove_tanni(-1);
                    model.con = con;
                    model.power += 1;
                    model.defence += 2;
                    con.model = model;
                    con.view_calc(model);
                }
                if (GameManager.instance.is_online)
                {
                    net_controller.instance.send_card_state(model);
                }
                break;
            case 45:
                break;
            case 46:
                break;
            case 47:
                // Gains 2 tanni, then Random.Range(1, 3) picks 1 or 2, and a free allied
                // CardModel(45) or CardModel(46) is cast accordingly.
                GameManager.instance.add_remove_tanni(2);
                int r1 = Random.Range(1, 3);
                if (r1 == 1)
                {
                    CardModel chara = new CardModel(45);
                    chara.ally = true;
                    GameManager.instance.nocost_cast(chara);
                }
                else if (r1 == 2)
                {
                    CardModel chara = new CardModel(46);
                    chara.ally= true; 
                    GameManager.instance.nocost_cast(chara);
                }
                break;
            case 48:
                GameManager.instance.add_remove_tanni(1);
                break;
            case 49:
                // Behind check_tanni(4): spends 4 tanni for speed and +3/+3. As in case 44, the
                // online send happens regardless of the check.
                if (GameManager.instance.check_tanni(4))
                {
                    GameManager.instance.add_remove_tanni(-4);
                    model.summon_first = false;
                    model.con = con;
                    model.power += 3;
                    model.defence += 3;
                    con.model = model;
                    con.view_calc(model);
                }
                if (GameManager.instance.is_online)
                {
                    net_controller.instance.send_card_state(model);
                }
                break;
            case 50:
                // The count is read before it is cleared by adding its negative, then doubled.
                // With 3 tanni, the count drops to 0 and the opponent takes 6; with 0 tanni, the
                // damage is 0. The HP sync follows when online.
                int tanni= GameManager.instance.player_0.tanni;
                GameManager.instance.add_remove_tanni(-tanni);
                tanni *= 2;
                enemy_controller.instance.attack_player(tanni);
                enemy_controller.instance.show_damage(tanni, GameManager.instance.player_1);
                if (GameManager.instance.is_online)
                {
                    net_controller.instance.send_players_hp();
                }
                break;
            case 51:
                // The 3 tanni are granted before the selection, so they are kept even when the
                // opponent's field is empty and the card destroys itself.
                GameManager.instance.add_remove_tanni(3);
                model.skill_finish = false;
                List<CardModel> monster_destroy2 = GameManager.instance.serch_list_of_limit(true, false, false, false, null, false, false, null, GameManager.instance.player_1.my_field);
                if (monster_destroy2.Count > 0)
                {
                    StartCoroutine(GameManager.instance.select_card(monster_destroy2, 1, 2, "破壊するモンスター", model));
                }
                else
                {
                    Destroy(model.con.gameObject);
                }
                break;
            case 52:
                // The +1 is granted before check_tanni(3) runs, so it counts toward the 3 that are
                // then spent to open the selection.
                GameManager.instance.add_remove_tanni(1);
                if (GameManager.instance.check_tanni(3))
                {
                    GameManager.instance.add_remove_tanni(-3);
                    List<CardModel> monster_destroy3 = GameManager.instance.serch_list_of_limit(true, false, false, false, null, false, false, null, GameManager.instance.player_1.my_field);
                    StartCoroutine(GameManager.instance.select_card(monster_destroy3, 1, 2, "破壊するモンスターを選んでください", model));
                }
                break;
            case 53:
                // Always draws, and adds one tanni only when check_tanni(4) is false.
                GameManager.instance.Draw_skill();
                if (!GameManager.instance.check_tanni(4))
                {
                    GameManager.instance.add_remove_tanni(1);
                }
                break;
            case 54:
                // Adds the current tanni count to both stats without spending any. The updated
                // state is sent online.
                model.con = con;
                model.power += GameManager.instance.player_0.tanni;
                model.defence += GameManager.instance.player_0.tanni;
                con.model = model;
                con.view_calc(model);
                if (GameManager.instance.is_online)
                {
                    net_controller.instance.send_card_state(model);
                }
                break;
            case 55:
                GameManager.instance.Draw_skill();
                GameManager.instance.add_remove_tanni(1);
                break;
            case 56:
                break;
            case 57:
                // Gains one tanni per card in the opponent's field list; an empty field passes 0.
                GameManager.instance.add_remove_tanni(GameManager.instance.player_1.my_field.Count);
                break;
        }
        // Runs after every branch, including early breaks and ids with no case, so every cast ends
        // with casted set and is_select cleared.
        model.casted = true;
        model.is_select = false;
        
        
    }
    /// <summary>
    /// Attack-time effects. Unlike cast_skill, it does not touch UsingSkilNow, casted or is_select.
    /// </summary>
    public void attack_skill(int card_id, CardModel model)
    {
        switch (card_id)
        {
            case 1:
                // Draws a card on each attack.
                GM = GameObject.Find("GameManager");
                GameManager.instance.Draw_skill();
                cardModel = new CardModel(1);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 5: 
                // Deals 8 to the opponent only when model.ally is set, shows the damage on
                // player_1 and syncs HP when online.
                if (model.ally)
                {
                    Debug.Log("takeda_att_skill");
                    enemy_controller.instance.attack_player(8);
                    enemy_controller.instance.show_damage(8, GameManager.instance.player_1);
                    if (GameManager.instance.is_online)
                    {
                        net_controller.instance.send_players_hp();
                    }
                    cardModel = new CardModel(5);

                    GameManager.instance.ShowSkilInfo(cardModel);
                }
                break;
                case 25:
                // Same field-count damage as in cast_skill, applied on each attack.
                GameManager.instance.GetFieldCard("学生");
                enemy_controller.instance.attack_player(GameManager.instance.FieldMonsterCount);
                cardModel = new CardModel(25);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 32:
                // Deals 1 to the opponent and 1 to the caster on each attack.
                enemy_controller.instance.attack_player(1);
                GameManager.instance.attack_playerToPlayer(1);
                cardModel = new CardModel(32);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 33:
                break;
            case 45:
                // Gains one tanni per attack.
                GameManager.instance.add_remove_tanni(1);
                break;
            case 46:
                // Spends 2 tanni for +3 power on that attack. Here the online send happens only
                // when the spend succeeded.
                if (GameManager.instance.check_tanni(2))
                {
                    GameManager.instance.add_remove_tanni(-2);
                    model.con = con;
                    model.power += 3;
                    con.model = model;
                    con.view_calc(model);
                    if (GameManager.instance.is_online)
                    {
                        net_controller.instance.send_card_state(model);
                    }
                }
                break;
        }
    }
    /// <summary>
    /// field_cards is a snapshot, taken at entry, of the controllers under playerField. Cases 5 and
    /// 23 scan it by deck_id to find this card's own controller.
    /// </summary>
    public void turn_end_skill(int card_id ,CardModel model)
    {
        CardController[] field_cards = GameManager.instance.playerField.GetComponentsInChildren<CardController>();
        switch (card_id)
        {
            case 4:
                // Skips only one copy of this card on top of the deck. With a deck [4, 9, …] the 9
                // is played; with [4] alone, that 4 is played; with [4, 4, …] the second 4 is
                // played. The chosen card is removed from the deck before the free cast.
                if (GameManager.instance.player_0.deck.Count == 0)
                {
                    break;
                }
                int num = 0;
                CardModel next_card = GameManager.instance.player_0.deck[0];
                if (next_card.cardID == 4 && GameManager.instance.player_0.deck.Count > 1)
                {
                    num++;
                    next_card = GameManager.instance.player_0.deck[num];
                }
                GameManager.instance.player_0.deck.Remove(next_card);
                Debug.Log("next_card" + next_card.name);
                GameManager.instance.nocost_cast(next_card);
                cardModel = new CardModel(4);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 5:
                // The card acts only when playerField has exactly one child. It takes the last
                // snapshot controller whose deck_id matches the model, removes the model from the
                // field list, destroys that controller, and then syncs when online.
                if (GameManager.instance.playerField.childCount == 1)
                {
                    CardController destroy_full = null;
                    foreach (CardController card in field_cards)
                    {
                        if (card.model.deck_id == model.deck_id)
                        {
                            destroy_full = card;
                        }
                    }
                    GameManager.instance.remove_field_list(model);
                    destroy_full.DestroyCard(destroy_full, GameManager.instance.player_0);
                    if (GameManager.instance.is_online)
                    {
                        net_controller.instance.syn_field(model, GameManager.instance.playerField, true);
                    }
                    cardModel = new CardModel(5);
                    GameManager.instance.ShowSkilInfo(cardModel);
                }
                break;
            case 7:
                // Raises default mana by one at turn end.
                GameManager.instance.recovery_dafault_mana(1);
                cardModel = new CardModel(7);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 23:
                // When exactly one field card matches the name, this card finds its own controller
                // by deck_id, leaves the field list, syncs when online, and is then destroyed.
                GameManager.instance.GetFieldCard("一般M科学生");
                if(GameManager.instance.FieldMonsterCount==1){
                    cardModel = new CardModel(23);
                    GameManager.instance.ShowSkilInfo(cardModel);
                    CardController destroy_full = null;
                    foreach (CardController card in field_cards)
                    {
                        if (card.model.deck_id == model.deck_id)
                        {
                            destroy_full = card;
                        }
                    }
                    GameManager.instance.remove_field_list(model);
                    if (GameManager.instance.is_online)
                    {
                        net_controller.instance.syn_field(model, GameManager.instance.playerField, true);
                    }
                    destroy_full.DestroyCard(destroy_full, GameManager.instance.player_0);
                }
                break;
            case 53:
                // Same conditional tanni gain as the cast effect.
                if (!GameManager.instance.check_tanni(4))
                {
                    GameManager.instance.add_remove_tanni(1);
                }
                break;
            case 6:
                break;
        }
    }
    /// <summary>
    /// The con parameter hides the field of the same name, so cases 4, 39 and 48 act on the
    /// controller passed in. Case 5 instead locates the controller by deck_id from the field_cards
    /// snapshot.
    /// </summary>
    public void turn_start_skill(int card_id, CardController con, CardModel model)
    {
        CardController[] field_cards = GameManager.instance.playerField.GetComponentsInChildren<CardController>();

        switch (card_id)
        {
            case 4:
                // Removes the passed controller's model from the field list but syncs the separate
                // model argument, then destroys the controller.
                GameManager.instance.remove_field_list(con.model);
                if (GameManager.instance.is_online)
                {
                    net_controller.instance.syn_field(model, GameManager.instance.PlayerItemZone, true);
                }
                con.DestroyCard(con, GameManager.instance.player_0);
                cardModel = new CardModel(4);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 5:
                // Same self-destruction on a lone field card as turn_end_skill case 5, but without
                // an online sync.
                if (GameManager.instance.playerField.childCount == 1)
                {
                    CardController destroy_full = null;
                    foreach(CardController card in field_cards)
                    {
                        if(card.model.deck_id == model.deck_id)
                        {
                            destroy_full = card;
                        }
                    }
                    GameManager.instance.remove_field_list(model);
                    destroy_full.DestroyCard(destroy_full, GameManager.instance.player_0);
                    cardModel = new CardModel(5);
                    GameManager.instance.ShowSkilInfo(cardModel);
                }
                break;
            case 39:
                // Same removal, sync and destroy order as case 4, using the item zone.
                GameManager.instance.remove_field_list(con.model);
                if (GameManager.instance.is_online)
                {
                    net_controller.instance.syn_field(model, GameManager.instance.PlayerItemZone, true);
                }
                con.DestroyCard(con, GameManager.instance.player_0);
                cardModel = new CardModel(39);
                GameManager.instance.ShowSkilInfo(cardModel);
                break;
            case 48:
                // The card leaves the field list and is synced before its one-tanni grant, and is
                // destroyed only after the grant.
                GameManager.instance.remove_field_list(con.model);
                if (GameManager.instance.is_online)
                {
                    net_controller.instance.syn_field(model, GameManager.instance.PlayerItemZone, true);
                }
                GameManager.instance.add_remove_tanni(1);
                con.DestroyCard(con, GameManager.instance.player_0);
                break;
            case 56:
                // Gains one tanni at the start of the turn.
                GameManager.instance.add_remove_tanni(1);
                break;
        }    
    }
    /// <summary>
    /// Snapshot of the tanni count that Update compares against for id 48. While it stays null,
    /// that check never passes; it is public so other code can set it.
    /// </summary>
    public int? now_tanni= null;
}
