/*
 * Runs a two-sided card battle. It builds each side's shuffled deck from fixed id and copy-count
 * tables, deals the opening hand, alternates turns, resolves card-against-card and direct attacks,
 * and drives the offline CPU opponent with coroutines. player_0 is the local side, whose deck
 * models are marked ally and placed under playerHand, playerField and PlayerItemZone; player_1 is
 * the opponent under enemyField and enemyItemzone. Each card exists both as a CardModel in a deck,
 * my_hand, my_field or cemetery list and as a CardController GameObject; CreateCard links the two,
 * and most lookups match them by deck_id. Turns cycle through ChangeTurn, TurnChange, TurnCalc and
 * then PlayerTurn or IE_EnemyTurn, and offline the enemy turn calls ChangeTurn again. When
 * is_online is set, changes are passed to net_controller, and the *_syn methods apply mirrored
 * changes locally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Photon.Pun;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using Random = UnityEngine.Random;

/// <summary>
/// Scene-wide controller reached through the static instance. Several coroutines here share the
/// flags SelectedYes and UsingSkilNow and the callback_model slot, so two selection flows running
/// at the same time would read the same flag and the same slot.
/// </summary>
public class GameManager : MonoBehaviour
{
    //カードプレハブ
    [SerializeField] CardController cardPrefab;

    //自分の手札エリア
    public Transform playerHand;

    //自分の場のエリア
    public Transform playerField;

    //敵の場のエリア
    public Transform enemyField;

    //カード効果を視覚的に発動させるエリア
    public Transform spell_panel;
    //自分の護符エリア
    public Transform PlayerItemZone;
    //敵の護符のエリア
    public Transform enemyItemzone;


    //1P時のカードの配置場所
    public Transform player_0_T;
    //2P時のカードの配置場所
    public Transform player_1_T;

    
    //現在のマナ
    [SerializeField] TextMeshProUGUI mana_cost;
    //現在の基本マナ
    [SerializeField] TextMeshProUGUI default_mana_cost;
    //墓地にあるカードのテキスト
    [SerializeField] TextMeshProUGUI cemeteryText;
    
    //カードの情報
    [SerializeField] TextMeshProUGUI atkinfo;
    /// <summary>
    /// Together with atkinfo, costinfo, nameinfo and skilInfo, this is filled by ShowCardInfo while
    /// CardInfoPanel is open.
    /// </summary>
    [SerializeField] TextMeshProUGUI definfo;
    [SerializeField] TextMeshProUGUI costinfo;
    [SerializeField] TextMeshProUGUI nameinfo;
    [SerializeField] TextMeshProUGUI skilInfo;
    /// <summary>
    /// UsingSkilInfo and UsingSkilInfoSen receive a card's name and skill text from ShowSkilInfo
    /// during the skill banner.
    /// </summary>
    [SerializeField] TextMeshProUGUI UsingSkilInfo;
    [SerializeField] TextMeshProUGUI UsingSkilInfoSen;

    //メッセージ画面のテキスト
    [SerializeField] TextMeshProUGUI Messege;
    /// <summary>
    /// Select writes the ally or enemy prefix and the card name here for the yes/no prompt.
    /// </summary>
    [SerializeField] TextMeshProUGUI Cardname;
    //敵の名前
    [SerializeField] TextMeshProUGUI enemy_name;
    //敵の行動のテキスト
    [SerializeField] TextMeshProUGUI battle_info_text;
    //所持単位のテキスト
    [SerializeField] TextMeshProUGUI tanni_text;
    //プレイヤーのHP表示のテキスト
    public TextMeshProUGUI player1_hp;
    //電脳のHP表示のテキスト
    public TextMeshProUGUI player0_hp;
    //どちらのターンか表示するテキスト
    public TextMeshProUGUI WhoTurnNow;

    /// <summary>
    /// Set by the first GameManager to run Awake. A later one leaves it unchanged, and several
    /// methods here reach their own members through it as well.
    /// </summary>
    public static GameManager instance;

    //墓地復活チェック
    public bool ReviveSkilON = false;
    //破壊スキルチェック
    public bool DestroyCardSkilON = false;

    //ネットかどうか
    public bool is_online = false;

    //アターニのステータスUPのチェック
    public bool CanCardPowerUp = false;

    /// <summary>
    /// Set to true while CardPowerUpOldRdy's selection overlay is open. CardPowerUpOld clears it,
    /// and so does Select once a choice is confirmed.
    /// </summary>
    public bool CanCardPowerUpOld = false;

    //スキル発動中
    public bool UsingSkilNow = false;

    //スキルカードの選択中か
    public bool SelectedYes = false;

    //プレイヤー
    public player_class player_0;
    /// <summary>
    /// Both players are replaced with fresh objects by create_player on every StartGame call. Deck,
    /// hand, field and cemetery lists therefore start over with each game.
    /// </summary>
    public player_class player_1;

    //敵のターンの画像
    public GameObject enemyTurnImage;

    //自分のターンの画像
    public GameObject PlayerturnImage;


    //フィールドのモンスターの数
    public int FieldMonsterCount = 0;

    //フィールドの護符の数
    public int FieldItemCount = 0;

    public bool Card17skilON = false;

    public bool card19skilOn = false;


    /// <summary>
    /// Assigned in Start only after StartGame has returned. Any PlaySE call made during StartGame
    /// reaches the null branch and only logs.
    /// </summary>
    private AudioSource audioSource = null;


    //ゲーム状態
    public game_situation game_situation;

    /// <summary>
    /// Used by the turn and combat code to stand cards back up or turn them sideways. It is created
    /// near the end of StartGame, after TurnCalc has already run once.
    /// </summary>
    private CardView cardview;
    /// <summary>
    /// Scratch Animator reference shared by many methods. Each one overwrites it right before use,
    /// so it carries no state from one call to the next.
    /// </summary>
    private Animator anim;

    /// <summary>
    /// The Button on buttun is made non-interactable while a cemetery or selection panel is open,
    /// and made interactable again when that panel closes.
    /// </summary>
    public GameObject buttun;
    public GameObject closeBtn;

    //墓地用のコンテンツ
    public GameObject CemeteryPanel;

    //カードスキル発動時に墓地説明テキストを出す
    public GameObject backPanel;

    //カード説明パネル
    public GameObject CardInfoPanel;


    //スキル発動用のコンテンツ
    public GameObject SkilShowPanel;

    //スキル発動用の背景黒色
    public GameObject skilshowbackpanel;

    //特定のアクションをすると起動する操作できないパネル
    public GameObject DontTouchPanal;

    //はいといいえを選ぶパネル
    public GameObject YesNoPanel;

    //ターンチェンジ時に自分のターンだよパネル
    public GameObject turnchangepanel_myturn;

    //ターンチェンジ時に敵のターンだよパネル
    public GameObject turnchangepanel_enemyturn;

    //自分が攻撃されてないか
    public bool ThisTurnEnemyAttacked = false;


    public GameObject fade_panel;

    //CPUの攻撃回数
    public int CpuAtkCount = 0;
    /// <summary>
    /// AtkUp and DefUp keep the boost amounts passed to CardPowerUpOldRdy.
    /// </summary>
    public int AtkUp;
    public int DefUp;

    //自分のターンのSE
    public AudioClip myturn_SE;

    //敵のターンのSE
    public AudioClip enemyturn_SE;

    //はいのSE
    public AudioClip choice_yes_SE;

    //いいえのSE
    public AudioClip choice_no_SE;

    public GameObject turnendButtun;

    public TextMeshProUGUI PlayerHP_text;

    /// <summary>
    /// Guards UpdateHP so the HP swap happens at most once per StartGame; StartGame resets it to
    /// false.
    /// </summary>
    public bool UsedHPKOUKAN = false;

    //CPUが今何を引いているか知る変数
    public List<CardModel> CPUhandCard = new List<CardModel>();

    /// <summary>
    /// Both avatar ids become zero-based after create_player subtracts one from the menu value. 0
    /// selects the girl sprite, 1 the boy sprite, and any other value leaves the Image's sprite
    /// unchanged.
    /// </summary>
    public int avater_id = 0;

    public string player_name;

    public bool hp0_0 = false;
    
    public bool hp1_1 = false;

    public Image enemy_img;

    public Image player_img;

    public Sprite girl;

    public Sprite boy;

    /// <summary>
    /// Zero-based row into the deck tables of create_deck_id; a negative value is raised to 0
    /// there.
    /// </summary>
    public int deck_id = 0;

    public int enemy_avater_id = 0;

    //攻撃したカードのリスト
    public List<CardController> AttackedCardList = new List<CardController>();

    //CPUが攻撃したカードのリスト
    public List<CardController> CPUAttackedCardList = new List<CardController>();

    //選択されたカード
    public CardModel callback_model = null;

    /// <summary>
    /// callback_model holds the model confirmed in Select. select_card sets it to null before each
    /// pick and reads it once SelectedYes turns true.
    /// </summary>
    public CardController callback_con = null;

    public void Awake()
    {
        // Only the first instance registers itself. A second GameManager in the scene keeps
        // running, but callers that go through instance still reach the first one.
        if (instance == null)
        {
            instance = this;
        }
    }


    // Update is called once per frame
    void Update()
    {
        
    }
    

    void Start()
    {
        // StartGame runs before the AudioSource is fetched, so sounds are only available after
        // this method finishes.
        StartGame();
        audioSource = GetComponent<AudioSource>();
    }
    public void StartGame()
    {
        // Order matters in this method. The players must exist before get_deck_avater_id names
        // player_1 and show_tanni reads player_0. The decks must be filled by create_deck_id
        // before SetStartHand draws. game_situation must be replaced before TurnCalc reads
        // turn_player. UsedHPKOUKAN is reset so the HP swap is available again.
        UsedHPKOUKAN = false;
        //プレイヤーを作る
        create_player();
        
        get_deck_avater_id();

        show_tanni();

        turnchangepanel_myturn.SetActive(false);
        turnchangepanel_enemyturn.SetActive(false);
        Messege.enabled = false;
        CemeteryPanel.SetActive(false);
        backPanel.SetActive(false);
        	
        // A new game_situation is created before TurnCalc, which reads its turn_player to decide
        // which side acts first.
        game_situation = new game_situation();
        	
        create_deck_id();
        
        DontTouchPanal.SetActive(false);
        // Draws three cards for player_0 only. The CPU starts with an empty CPUhandCard and draws
        // one card per enemy turn in SummonToField.
        SetStartHand();
        cemeteryText.enabled = false;
        //現在のターンを計算
        TurnCalc();
        closeBtn.SetActive(false);
        // On the first call AttackedCardList is still empty and no card is on the field, so the
        // PlayerTurn reached through TurnCalc never touches cardview before it is assigned here.
        cardview = new CardView();
        CardInfoPanel.SetActive(false);
        YesNoPanel.SetActive(false);
        
        
    }
    private void get_deck_avater_id()
    {

        // Online, the opponent's name comes from matching_controller, and deck_id is read again
        // from choice_manager_solo minus one. Offline, the parent object of the enemy name label
        // is hidden.
        if (is_online) {
            enemy_name.text = matching_controller._name_;
            player_1.name = matching_controller._name_;
            deck_id = choice_manager_solo.deck_id-1;
            Debug.Log("deck_id  " + deck_id);
            Debug.Log("avater_id  " + avater_id);
            

        }
        else {
            enemy_name.gameObject.transform.parent.gameObject.SetActive(false);
            Debug.Log("deck_id  " + deck_id);
            Debug.Log("avater_id  " + avater_id);
            

        }
    }

    private void create_player() 
    {
        // Replaces both players, then turns the one-based menu selections into zero-based ids.
        // Offline, deck_id also comes from the menu, and enemy_avater_id keeps whatever value the
        // field already holds.
        player_0 = new player_class();
        player_1 = new player_class();
        if (is_online) {
            avater_id = choice_manager_solo.avater_id-1;
            enemy_avater_id =matching_controller.avater_id-1;
        }
        else
        {
            deck_id = choice_manager_solo.deck_id-1;
            avater_id = choice_manager_solo.avater_id-1;
        }
        
        if (avater_id == 0) {
            player_img.sprite = girl;
            Debug.Log("アバターを女に設定");
        } else if (avater_id == 1) {
            player_img.sprite = boy;
            Debug.Log("アバターを漢に設定");
        }
        if (enemy_avater_id == 0) {
            enemy_img.sprite = girl;
            Debug.Log("アバターを女に設定");
        } else if (enemy_avater_id == 1) {
            enemy_img.sprite = boy;
            Debug.Log("アバターを漢に設定");
        }

    }
    private void create_deck_id()
    {
        // Builds player_0's deck from row deck_id of two parallel tables: IDOfCards[r][i] is a
        // card id and NumberOfCards[r][i] is how many copies of it go in. Each pair of rows must
        // have the same length, and deck_id must be below the row count (5), because Random_deck
        // indexes both tables without a check.
        if (deck_id < 0) {
            deck_id = 0;
        }
        Debug.Log("deck_id" + deck_id);
        int[][] IDOfCards = new int[][] { 
            new int[15] {1,2,3,4,5,6,7,8,9,10,11,13,37,38,39},
            new int[15] {12,14,15,16,17,18,19,20,21,22,23,24,25,26,27}, 
            new int[14] {28,29,30,31,32,33,34,35,36,37,38,40,41,42},
            new int[14] {20,21,22,23,24,25,30,31,32,33,35,40,41,42},
            new int[15] {43,44,45,46,47,48,49,50,51,52,53,54,55,56,57},
        };
        // Worked example: row 0 of the counts holds twelve 3s, two 1s and one 2, which sum to 40
        // copies. player_0 therefore gets deck positions 0 to 39, and now_maxID ends at 39.
        int[][] NumberOfCards = new int[][]{
            new int[15] {3,3,3,3,3,3,1,3,3,3,3,1,3,3,2},
            new int[15] {3,3,3,3,3,3,2,2,3,3,3,3,2,2,2},
            new int[14] {3,3,3,3,3,3,3,3,1,3,3,3,3,3},
            new int[14] {3,3,3,3,3,3,3,3,3,3,1,3,3,3},
            new int[15] {3,3,2,2,2,3,3,2,3,3,3,3,2,3,3},
        };

        List<int> card_id_list = new List<int>();
        card_id_list = Random_deck(card_id_list, deck_id, IDOfCards, NumberOfCards);
        int card_index = 0;

        // The loop relies on Init having appended exactly one model to player_0.deck per id,
        // because it then indexes deck[card_index] to mark that model as ally and give it its
        // position as deck_id. That deck_id is the key used everywhere else to match models with
        // card objects.
        foreach(int id in card_id_list)
        {
            CardController.instance.Init(id, player_0);
            player_0.deck[card_index].ally = true;
            player_0.deck[card_index].deck_id = card_index;
            player_0.now_maxID = card_index;
            card_index++;

        }
        // Offline, the CPU side is always built from row 3 and shuffled separately. The list is
        // cleared first because Random_deck appends to whatever list it receives.
        if (!is_online) {
            Debug.Log("CPU戦です");
            int player_deck = 3;
            card_id_list.Clear();
            card_id_list = Random_deck(card_id_list, player_deck, IDOfCards, NumberOfCards);
            
            card_index = 0;
            foreach (int id in card_id_list)
            {
                CardController.instance.Init(id, player_1);
                player_1.deck[card_index].ally = false;
                player_1.deck[card_index].deck_id = card_index;
                player_1.now_maxID = card_index;
                card_index++;
            }
        }
        else
        {
            // Online, player_1 gets no local deck here; player_0 is passed to
            // net_controller.send_enemy_info instead.
            net_controller.instance.send_enemy_info(player_0);
        }
        


    }
    List<int> card_id_list = new List<int>();

    /// <summary>
    /// Appends each id as many times as its count, shuffles the list in place and returns the same
    /// list object. The seed is DateTime.Now.Ticks truncated to int, and equal seeds give equal
    /// swap sequences.
    /// </summary>
    private List<int> Random_deck(List<int> card_id_list, int player_deck_id, int[][] IDOfCards, int[][] NumberOfCards)
    {
        
        int seed = (int)DateTime.Now.Ticks;
        System.Random rnd = new System.Random(seed);


        //ここで取得したい配列を指定　deck[]で指定したIDに存在するカードを入手する

        //何デッキからカードを引く
            //デッキの中のカードの種類の数だけカードを生成
            
            for (int i = 0; i < IDOfCards[player_deck_id].Length; i++)
            {


                for (int j = 0; j < NumberOfCards[player_deck_id][i]; j++)
                {
                    
                    

                    Debug.Log("toki" + IDOfCards[player_deck_id][i]);
                    
                    //カードの決まった枚数分のIDをリストに格納する
                    card_id_list.Add(IDOfCards[player_deck_id][i]);
                
                }
            }


        int max = card_id_list.Count;
        Console.WriteLine(max);
        
        //ここよりリストをランダムにする処理
        while (max > 1)
        {
            max--;

            int tmp_num = rnd.Next(max + 1);

            int tmp = card_id_list[tmp_num];
            card_id_list[tmp_num] = card_id_list[max];
            card_id_list[max] = tmp;

            
        }
        return card_id_list;
    }
   
    //戦闘情報をバトルログに足す
    public void show_battle_info(int card_id) {

        // A throwaway CardModel is built from the id only to read its name for the battle log
        // line.
        CardModel model = new CardModel(card_id);
        battle_info_text.text = "敵が" + model.name + "を使用しました";
    }
    /// <summary>
    /// Instantiates the prefab under place and tags it by type. A model with several type flags
    /// ends with the last matching tag, because item overrides spell and spell overrides monster.
    /// It then starts the DrawCard animation and links model and object in both directions through
    /// card.model, model.con and model.game_obj. Later lookups reach objects through these links,
    /// so calling this again for the same model, as the cemetery panels do, points them at the
    /// newest copy.
    /// </summary>
    public void CreateCard(CardModel card_model, Transform place)
    {
        //生成
        //uimanegerの子になるように
        CardController card = Instantiate(cardPrefab, place);


        if (card_model.isMonster)
        {
            Debug.Log("migi" + card.model.name + "set tag monster");

            card.tag = "monster";
        }
        if (card_model.isSpell)
        {
            Debug.Log("migi" + card.model.name + "set tag spell");
            card.tag = "spell";
        }

        if (card_model.isAmmulet)
        {
            Debug.Log("migi" + card.model.name + "set tag item");

            card.tag = "item";
        }
        //カードのuiのtext情報をいい感じにビジュアライズ,上で作成したcardのuiのtextが変更される
        anim = card.GetComponent<Animator>();
        anim.SetTrigger("DrawCard");

        
        CardController[] fieldcard = place.GetComponentsInChildren<CardController>();
        foreach (CardController fieldary in fieldcard)
        {
            if (fieldary != null)
            {
                if (fieldary.model.deck_id == card.model.deck_id)
                {
                    card_model.con = fieldary;
                }
            }
        }
        
        card.model = card_model;
        card_model.con = card;
        card_model.game_obj = card.gameObject;
        card_model.con = card.gameObject.GetComponent<CardController>();

        card.view_calc(card_model);


        Debug.Log("created");
    }

    public void card_lost(int number)
    {
        // Discards the card object at position number among playerHand's children, in hierarchy
        // order. Its model is removed from player_0.my_hand and the object is destroyed. With 4
        // cards in hand, number 3 removes the last one and number 4 does nothing.
        CardController[] playerhandcard = playerHand.GetComponentsInChildren<CardController>();
        CardController playerhandar = null;
        try
        {
            if (playerhandcard.Length > number)
            {
                GameObject obj = playerhandcard[number].gameObject;
                foreach (CardModel data in player_0.my_hand)
                {
                    if (data.deck_id == playerhandcard[number].model.deck_id)
                    {
                        playerhandar = playerhandcard[number];

                    }
                }
                // Removal uses the object's own model reference, so it succeeds only when that
                // same CardModel instance is in my_hand. For drawn cards, DrawCard and CreateCard
                // arrange this.
                player_0.my_hand.Remove(playerhandcard[number].model);
                playerhandcard[number].DestroyCard(playerhandcard[number], player_0);
            }

        }

        catch (System.InvalidOperationException)
        {
            Debug.Log("Invald");
        }

    }

    public CardModel search_card_in_deck(string name, player_class player)
    {
        // Returns the first deck model whose name contains name as a substring, so a short string
        // can match a longer card name. Returns null when nothing matches.
        CardModel model = null;
        foreach (CardModel deck in player.deck)
        {
            string deckname = deck.name;
            if (deckname.Contains(name))
            {

                model = deck;
                break;
            }
        }
        if (model == null)
        {
            return null;
        }

        else return model;

    }


    public void CardBattle(CardController attackCard, CardController defenceCard)
    {


        // Records the attacker in AttackedCardList so PlayerTurn can stand it up again, refreshes
        // its attack view, and leaves the outcome to attack_judge. Callers continue immediately,
        // while stats only change after the attack animation has finished.
        if (is_online)
        {
            net_controller.instance.send_attack_anim(attackCard, defenceCard);
        }
        
        AttackedCardList.Add(attackCard);
        attackCard.GetComponent<CardView>().canAtkView(attackCard);



        Debug.Log("attak:"  + attackCard.model.name + ">>>defence:" + defenceCard.model.name);
        StartCoroutine(attack_judge(attackCard, defenceCard));
        


        
    }

    IEnumerator attack_judge(CardController attackCard, CardController defenceCard)
    {
        

        
        // Resolves the clash once attackCard.model.anim_finish_flag is raised; WaitUntil checks
        // the flag once per frame. Both flags are cleared afterwards for the next fight. If the
        // flag is never raised, the clash is never resolved.
        yield return new WaitUntil(() => attackCard.model.anim_finish_flag);
        Debug.Log("atknow");
        attackCard.model.anim_finish_flag = false;
        defenceCard.model.anim_finish_flag = false;
        
        //カードとカードが戦った時
        
        
        //相手のフィールドカードが破壊される攻撃判定
        if(attackCard.model.power >= defenceCard.model.defence)
        {
            if (attackCard.model.defence > defenceCard.model.power)
            {
                //攻撃をまもカードのにぶつける

                attackCard.model.defence = attackCard.model.defence - defenceCard.model.power;
                attackCard.view_calc(attackCard.model);
                if (is_online)
                {
                    net_controller.instance.send_card_state(attackCard.model);
                }
                
                killed_card(defenceCard);
                // The card is turned sideways only when its used attacks equal its allowed
                // attacks. now_att_count is raised by the caller, not here.
                if(attackCard.model.can_att_count == attackCard.model.now_att_count)
                {
                     cardview.CardWoYokonisuru(attackCard);
                }

                
            }
            else
            {
                // Equal values destroy both cards. A 3/2 attacker against a 2/3 defender gives 3
                // >= 3 and then 2 <= 2.
                if ((attackCard.model.defence <= defenceCard.model.power))
                {
                    killed_card(defenceCard);
                    killed_card(attackCard);
                }

                
            }
        }

        

        //自分のフィールドカードが破壊される攻撃判定
        if (attackCard.model.power < defenceCard.model.defence)
        {
            if(attackCard != null && defenceCard != null)
            {
                

                //攻撃をまもカードのにぶつける

                defenceCard.model.defence = defenceCard.model.defence - attackCard.model.power;
                defenceCard.view_calc(defenceCard.model);
                if (attackCard.model.defence > defenceCard.model.power)
                {
                    attackCard.model.defence = attackCard.model.defence - defenceCard.model.power;
                    attackCard.view_calc(attackCard.model);
                    if (attackCard.model.can_att_count == attackCard.model.now_att_count)
                    {
                        cardview.CardWoYokonisuru(attackCard);
                    }
                    if (is_online)
                    {
                        net_controller.instance.send_card_state(attackCard.model);
                        net_controller.instance.send_card_state(defenceCard.model);
                    }

                }
                else
                {
                    if ((attackCard.model.defence <= defenceCard.model.power))
                    {
                        if (is_online)
                        {
                            net_controller.instance.send_card_state(defenceCard.model);
                        }
                        killed_card(attackCard);
                    }
                }
            }
        }
        

    }

    public void syn_card_state(CardModel card)
    {
        // Copies received power and defence into the local model on the matching side: ally
        // selects player_0.my_field, otherwise player_1.my_field, matched by deck_id. It redraws
        // that card and returns after the first match; a card not on the field is ignored.
        if (card.ally) {
            foreach (CardModel model in player_0.my_field)
            {
                if (card.deck_id == model.deck_id)
                {
                    model.power = card.power;
                    model.defence = card.defence;
                    
                    Debug.Log("model_boj name" + model.game_obj);
                    CardController control = model.game_obj.GetComponent<CardController>();
                    CardView view = model.game_obj.GetComponent<CardView>();
                    if (model != null && (control != null) && model.game_obj != null)
                    {
                        
                    }
                    else
                    {
                        Debug.Log("model_null");
                        Debug.Log("model_boj name" + model.game_obj.name);
                    }
                    
                    control.view_calc(model);
                    Debug.Log(model.name + model.deck_id + "のステ同期(味方)");
                    return;
                }
            }
        }
        else
        {
            foreach(CardModel model in player_1.my_field)
            {
                if(card.deck_id == model.deck_id)
                {
                    model.power = card.power;
                    model.defence = card.defence;
                    CardController control = null;
                    // If the object behind game_obj has been destroyed, Unity throws
                    // MissingReferenceException, and the controller stored in model.con is used
                    // instead.
                    try
                    {
                        control = model.game_obj.GetComponent<CardController>();
                    }
                    catch (MissingReferenceException)
                    {
                        control = model.con;
                    }
                    
                    CardView view = model.game_obj.GetComponent<CardView>();
                    control.view_calc(model);
                    
                    view.CardWoModosu(control);
                    // The negated test means now_att_count >= can_att_count, that is, no attacks
                    // are left. The enemy copy is stood up first and then turned sideways in that
                    // case: with can 1 and now 1 it ends up sideways.
                    if (!(model.can_att_count > model.now_att_count))
                    {
                        view.CardWoYokonisuru(control);
                    }
                    

                    Debug.Log(model.name + model.deck_id + "のステ同期(敵)");
                    return;
                }
            }

        }
    }

    public void syn_players_hp()
    {
        // Only redraws both HP labels from the player objects; no HP value changes.
        player0_hp.text = player_0.player_hp.ToString();
        player1_hp.text = player_1.player_hp.ToString();
    }

    //フィールドにいるカードのリストに対象を追加する
    public void add_field_list(CardModel model)
    {
        // ally decides which player's my_field receives the model. The debug line then lists
        // name$deck_id for every entry in that list.
        if (model.ally)
        {
            string str = "";
            player_0.my_field.Add(model);
            foreach (CardModel card in player_0.my_field)
            {
                str = str + card.name + "$" + card.deck_id.ToString() + " : ";
            }
            Debug.Log("フィールド : " + str);
        }
        else if (!model.ally)
        {
            string str = "";
            player_1.my_field.Add(model);
            foreach (CardModel card in player_1.my_field)
            {
                str = str + card.name + "$" + card.deck_id.ToString() + " : ";
            }
            Debug.Log("敵フィールド : " + str);
        }
    }

   
    //フィールドにいるカードのリストから対象を取り除く
    public void remove_field_list(CardModel model)
    {
        // Matches by deck_id rather than by reference, so a different CardModel object with the
        // same deck_id, such as one received over the network, still removes the stored entry.
        // With several matches the last one is removed. With none, List.Remove(null) just returns
        // false.
        if (model.ally)
        {
            CardModel field_model = null;
            foreach (CardModel card in player_0.my_field)
            {
                if (model.deck_id == card.deck_id)
                {
                    field_model = card;
                }

            }
            Debug.Log("remove : " + field_model?.name);
            if (field_model == null)
            {
                Debug.Log("remove field listでnull");
            }

            player_0.my_field.Remove(field_model);
        }
        else if (!model.ally)
        {
            CardModel field_model = null;
            foreach (CardModel card in player_1.my_field)
            {
                if (model.deck_id == card.deck_id)
                {
                    field_model = card;
                }

            }
            Debug.Log("remove : " + field_model?.name);
            if (field_model == null)
            {
                Debug.Log("remove field listでnull");
            }
            player_1.my_field.Remove(field_model);
        }

    }


    //カードが破壊された時
    public void killed_card(CardController card)
    {
        // Removes the matching entry from the owner's field list, sends the removal when online,
        // then destroys the card object for that owner. The break is needed: remove_field_list
        // changes my_field while this foreach is enumerating it, and continuing the loop would
        // make the enumerator throw InvalidOperationException.
        if (card.model.ally)
        {
            foreach (CardModel my_card in player_0.my_field)
            {

                if (my_card.deck_id == card.model.deck_id)
                {
                    remove_field_list(my_card);
                    if (is_online)
                    {
                        net_controller.instance.syn_field(my_card, playerField, true);
                    }
                    break;
                }
            }
            card.DestroyCard(card, player_0);
        }
        else
        {
            foreach (CardModel my_card in player_1.my_field)
            {

                if (my_card.deck_id == card.model.deck_id)
                {
                    remove_field_list(my_card);
                    if (is_online)
                    {
                        net_controller.instance.syn_field(my_card, enemyField, true);
                    }
                    break;
                }
            }
            card.DestroyCard(card, player_1);
        }
    }

    //デッキからカードを引く
    public void DrawCard(Transform hand, player_class player)
    {
        // Takes the top of player.deck (index 0) into my_hand and builds its object under hand.
        // The limit of 10 is counted under playerHand whatever hand is passed in; at 10 or more
        // the card stays in the deck.
        if (player.deck.Count == 0)
        {
            show_message("山札がもうありません");
            return;
        }
        
        //手札のカードの量を調べる
        CardController[] playerhandcard = playerHand.GetComponentsInChildren<CardController>();
        if (playerhandcard.Length < 10)
        {
            //山札の一番上のカードを手札に加える
            CardModel drawModel = player.deck[0];
            // The model enters my_hand before its object is built, and index 0 is removed so the
            // next draw takes the following card.
            player.my_hand.Add(drawModel);
            player.deck.RemoveAt(0);
            CreateCard(drawModel, hand);
        }
    }

    //効果でカードを引く
    public void Draw_select(Transform hand, player_class player,CardModel card)
    {
        // Pulls a specific card out of player.deck by deck_id and builds it under hand. The break
        // leaves the foreach straight after RemoveAt, before the enumerator can notice that the
        // list changed; the catch handles the exception the enumerator would otherwise raise.
        int index = 0;
        if (player.deck.Count == 0)
        {
            show_message("山札がもうありません");
            return;
        }
        try
        {

            foreach (CardModel deck_card in player.deck)
            {
                if (deck_card.deck_id == card.deck_id)
                {
                    player.deck.RemoveAt(index);
                    CreateCard(deck_card, hand);
                    player.my_hand.Add(card);
                    break;
                }
                index++;
            }

        }
        catch (System.InvalidOperationException)
        {

        }

    }

    //翌ターンドロースキル
    public void Draw_skill()
    {
        // Draws one card for player_0, then clears UsingSkilNow.
        DrawCard(playerHand, player_0);
        UsingSkilNow = false;
    }

    //先行ドロー
    public void SetStartHand()
    {
        for (int i = 0; i < 3; i++)
        {
            //3枚ドローする
            DrawCard(playerHand, player_0);
        }
    }

    //ターンの計算
    private void TurnCalc()
    {
        // turn_player 0 is the local player. Each of player_0's field cards clears is_select and
        // runs turn_start_skill, then PlayerTurn refills mana and draws. Any other value runs
        // turn_end_skill on player_0's field cards, since TurnChange has just ended the local
        // turn, and then starts the enemy turn.
        if (game_situation.turn_player == 0)
        {
            // The empty catch ends the loop if a skill changes my_field during enumeration; cards
            // after that point skip their skill for this turn.
            try
            {
                //ターン開始時のスキルを発動
                foreach (CardModel my_card in player_0.my_field)
                {
                    if (my_card.game_obj != null)
                    {
                        my_card.is_select = false;
                        CardController con = my_card.game_obj.GetComponent<CardController>();

                        con.turn_start_skill();
                    }

                }
            }
            catch (InvalidOperationException)
            {

            }

            WhoTurnNow.text = "あなたのターン";


            PlayerTurn();


        }
       
        else
        {
            
            Debug.Log("turn_end_skill");
            try
            {
                //ターン終了時のスキル発動
                foreach (CardModel my_card in player_0.my_field)
                {
                    if (my_card.game_obj != null)
                    {
                        CardController con = my_card.game_obj.GetComponent<CardController>();
                        con.turn_end_skill();
                    }

                }
                
                        


                
            }
            catch(InvalidOperationException)
            {
                
            }
            WhoTurnNow.text = "敵のターン";
            EnemyTurn();
        }

    }


    //ターンを変える
    public void ChangeTurn()
    {
        // Online, only the end of the local player's own turn is sent. The coroutine is started by
        // its name as a string, so renaming TurnChange breaks this call without a compile error.
        if (is_online && game_situation.turn_player == 0) net_controller.instance.send_turn_end();
        StartCoroutine("TurnChange");
    }


    //ターンを変える
    IEnumerator TurnChange()
    {
        // Switches turn_player between 0 and 1. It resets every field card on both sides to no
        // selection, attack count 0 and summon_first false, plays the sound and banner of the side
        // now acting, waits two seconds, then hands over to TurnCalc.
        battle_info_text.text = "";
        //ターン変更処理

        if (game_situation.turn_player == 0)
        {
            game_situation.turn_player++;
        }
        else
        {
            game_situation.turn_player--;

        }


        foreach(CardModel card in player_0.my_field)
        {
            card.is_select = false;
            Debug.Log(card.name + "is_field");
            // The counters are reset for both sides on every switch, not only for the side about
            // to act.
            card.now_att_count = 0;
            card.summon_first = false;
            if (!(game_situation.turn_cnt-card.turncnt < 1))
            {
                card.summon_first = false;
            }
        }
        foreach (CardModel card in player_1.my_field)
        {
            card.is_select = false;
            card.now_att_count = 0;
            card.summon_first = false;
            if (!(game_situation.turn_cnt - card.turncnt < 1))
            {
                card.summon_first = false;
            }
        }
        Debug.Log("召喚酔い解除");
        if(game_situation.turn_player == 0)
        {
            // Only the start of the local turn plays the TurnChange trigger on the turn-end
            // button.
            anim = turnendButtun.GetComponent<Animator>();
            anim.SetTrigger("TurnChange");
            PlaySE(myturn_SE);
            turnchangepanel_myturn.SetActive(true);
        }
        else if(game_situation.turn_player == 1)
        {
            PlaySE(enemyturn_SE);
            turnchangepanel_enemyturn.SetActive(true);
        }

        
        yield return new WaitForSeconds(2f);
        

        turnchangepanel_myturn.SetActive(false);
        turnchangepanel_enemyturn.SetActive(false);

        TurnCalc();
    }


    private void PlayerTurn()
    {

        // Hides the overlay that IE_EnemyTurn shows for the whole enemy turn.
        backPanel.SetActive(false);

        Debug.Log("player_turn");
        //前のターンの攻撃したカードリストリセット
        
        
        foreach (CardController atk_card in AttackedCardList)
        {
            if (atk_card != null)
            {
                // Stands up the cards that attacked last turn. This must happen before add_mana
                // below, because add_mana clears AttackedCardList.
                cardview.CardWoModosu(atk_card);
                atk_card.GetComponent<CardView>().canAtkView(atk_card);
            }
            
        }
        // Example: Default_mana 3 becomes 4, and Current_mana is then set to 4 whatever was left
        // over.
        game_situation.Default_mana += 1;
        add_default_mana();
        
        //マナを回復する処理
        add_mana();
        

        //ターン数を増やす
        game_situation.turn_cnt++;

        foreach (CardModel my_card in player_0.my_field)
        {
            if (my_card != null)
            {
                
                //フィールドにいるカードに対し
                if (!(game_situation.turn_cnt - my_card.turncnt < 1))
                {
                    CardController field_card = my_card.game_obj.GetComponent<CardController>();
                    field_card.view.canAtkView(field_card);
                }
            }
        }

        //カードを引く
        CardController[] playerhandcard = playerHand.GetComponentsInChildren<CardController>();
        // DrawCard checks the same limit of 10 again, so this check only avoids an extra call.
        if (playerhandcard.Length < 10)
        {
            //drawする
            DrawCard(playerHand, player_0);
        }

    

        Debug.Log("player_turn_finish");


    }

    //相手ターン
    private void EnemyTurn()
    {


        // Started by name, so the string must match IE_EnemyTurn exactly.
        StartCoroutine("IE_EnemyTurn");
    }

    //相手ターン
    IEnumerator IE_EnemyTurn()
    {

        

        // Stands CPU attackers back up and shows backPanel for the enemy turn. It grows the
        // enemy's default mana and refills current mana, then, offline only, runs summoning and
        // attacking as parallel coroutines before ending the turn. Online, the coroutine ends
        // without calling ChangeTurn.
        foreach(CardController atk_card in CPUAttackedCardList)
        {
            if (atk_card != null)
            {
                cardview.CardWoModosu(atk_card);
                atk_card.GetComponent<CardView>().canAtkView(atk_card);
            }
        }
        //前のターンの攻撃したカードリストリセット

        backPanel.SetActive(true);

        // The default mana grows by one only while turn_cnt is 10 or less; turn_cnt itself only
        // rises in PlayerTurn. Example: a default of 4 at turn_cnt 7 becomes 5, and from turn_cnt
        // 11 on it stays where it is.
        if (game_situation.turn_cnt <= 10)
        {
            game_situation.Enemy_Default_mana += 1;
            // This redraws the local Default_mana label, not an enemy value.
            add_default_mana();
        }
        // A current value of 10 or more skips the refill and keeps what is left.
        if (game_situation.Enemy_Current_mana < 10)
        {
            //エネミーのマナを回復する処理
            add_enemy_mana();
        }
        
        Debug.Log("enemy_turn mana=" + game_situation.Enemy_Current_mana);

        CardController[] EnemyFieldCardList = enemyField.GetComponentsInChildren<CardController>();

        if (!is_online)
        {
            // The CPU summons only while it has fewer than 5 monsters on the field; SummonToField
            // checks the same limit again for each card.
            if (EnemyFieldCardList.Length < 5)
            {
                if (is_online == false)
                {
                    //カードを生成
                    StartSummonToField();

                }
                Debug.Log("summonon");
            }
        }
        

        if (!is_online)
        {
            //攻撃処理
            StartAttack();
            // StartAttack runs Attack up to its first wait, by which point one attacker has
            // already been counted. This loop reads CpuAtkCount again after each 4-second wait, so
            // it keeps waiting while Attack keeps counting, roughly 4 seconds per CPU attacker.
            // With no attackers there is no wait here.
            for (int i = 0; i < CpuAtkCount; i++)
            {
                yield return new WaitForSeconds(4f);
            }

        }



        if (is_online)
        {

        }
        else
        {
            // A final two-second pause before the turn goes back to the player.
            yield return new WaitForSeconds(2f);

            ChangeTurn();
        }
        

        


    }

    public void enemy_field_syn(CardModel card,bool death)
    {
        // Applies a mirrored change to the opponent's monster zone. On death, the model leaves
        // player_1's list and the object in card.game_obj is destroyed, along with any enemyField
        // child having the same deck_id. Otherwise the card is added and built there while fewer
        // than 5 are present, so a sixth card is dropped.
        CardController[] enemyfieldcard = enemyField.GetComponentsInChildren<CardController>();

        if (death) {
            remove_field_list(card);
            card.game_obj.GetComponent<CardController>().DestroyCard(card.game_obj.GetComponent<CardController>(), instance.player_1);
            CardController dead_card = null;
            foreach (CardController data in enemyfieldcard)
            {
                if (card.deck_id == data.model.deck_id)
                {
                    dead_card = data;
                }
            }

            if (dead_card != null)
            {
                dead_card.DestroyCard(dead_card, player_1);
            }
        }
        else
        {
            if (enemyfieldcard.Length < 5)
            {
                add_field_list(card);
                CreateCard(card, enemyField);
            }
        }
    }

    public void player_field_syn(CardModel card, bool death)
    {
        // Same as enemy_field_syn for the local monster zone, but the object is found only among
        // playerField children. When death is true, a child with the card's deck_id has to exist
        // there.
        CardController[] playerfieldcard = playerField.GetComponentsInChildren<CardController>();

        if (death) {
            remove_field_list(card);
            
            CardController dead_card = null;
            foreach (CardController data in playerfieldcard)
            {
                if (card.deck_id == data.model.deck_id)
                {
                    dead_card = data;
                }
            }

            dead_card.DestroyCard(dead_card, player_0);
        }
        else {
            if (playerfieldcard.Length < 5)
            {
                add_field_list(card);
                CreateCard(card, playerField);
            }
        }
    }
    public void enemy_item_syn(CardModel card, bool death) {
        // Same pattern for the opponent's amulet zone. On death, ally is inverted before
        // remove_field_list, which picks its list by ally, so the list searched is the one
        // opposite to the flag that arrived.
        CardController[] enemyitemcard = enemyItemzone.GetComponentsInChildren<CardController>();

        if (death) {
            card.ally = !card.ally;
            remove_field_list(card);
            card.game_obj.GetComponent<CardController>().DestroyCard(card.game_obj.GetComponent<CardController>(), instance.player_1);
        } else {
            if (enemyitemcard.Length < 5) {
                add_field_list(card);
                CreateCard(card, enemyItemzone);
            }
        }
           
        
    }

    //基本マナを表示する
    void add_default_mana()
    {
        // Redraws the label from the local Default_mana; no value changes.
        default_mana_cost.text = game_situation.Default_mana.ToString();
    }


    //カードを使ったとき使ったカードのコスト分基本マナーを減らす
    public void remove_default_mana(int num)
    {
        // There is no lower bound: a cost above Default_mana leaves it negative.
        game_situation.Default_mana -= num;
        default_mana_cost.text = game_situation.Default_mana.ToString();
    }

    //マナが基本マナのコストで満たされる
    void add_mana()
    {
        //ターンごとのマナーの回復処理
        //現在のマナを現在の基本マナ回復させる

        //基本マナの上限があるので基本マナ分回復させる
        game_situation.Current_mana = game_situation.Default_mana;
        mana_cost.text = game_situation.Current_mana.ToString();
        // Current_mana is set equal to Default_mana rather than added to. Clearing the list here
        // is why PlayerTurn restores attacked cards before calling this method.
        AttackedCardList.Clear();
    }

    //enemyのマナが基本マナで満たされる
    void add_enemy_mana()
    {
         // Enemy mana has no label, so only the value changes.
         game_situation.Enemy_Current_mana = game_situation.Enemy_Default_mana;
    }

    //カード行使した際にマナが減る処理
    public void lost_mana(int cost)
    {
        // There is no check against the remaining mana, so a cost larger than Current_mana leaves
        // it negative.
        game_situation.Current_mana -= cost;
        mana_cost.text = game_situation.Current_mana.ToString();

    }

    //カード行使した際にマナが減る処理
    public void lost_enemymana(int cost)
    {
        game_situation.Enemy_Current_mana -= cost;
    }
    public void WatchCemetery()
    {
        // Builds a fresh card object under CemeteryPanel for every model in player_0.cemetery;
        // CloseCemetery destroys them. CreateCard links each model's con and game_obj to these
        // copies, so until they are destroyed a cemetery model reaches the panel copy.
        cemeteryText.enabled = true;
        cemeteryText.text = "墓地にいるカード";
        Debug.Log("墓地見るよ");

        PlaySE(choice_yes_SE);

        CemeteryPanel.SetActive(true);
        foreach (CardModel model in player_0.cemetery)
        {
            CreateCard(model, CemeteryPanel.transform);
        }
        backPanel.SetActive(true);

        // buttun stays disabled until CloseCemetery re-enables it.
        buttun.GetComponent<Button>().interactable = false;
        closeBtn.SetActive(true);
    }

    public void CloseCemetery()
    {
        CemeteryPanel.SetActive(false);
        closeBtn.SetActive(false);
        backPanel.SetActive(false);
        buttun.GetComponent<Button>().interactable = true;

        PlaySE(choice_no_SE);

        // Unity's Destroy takes effect at the end of the frame, so the children can be enumerated
        // safely while they are being destroyed, and they still exist for the rest of this frame.
        foreach (Transform DeadCard in CemeteryPanel.transform)
        {
            Destroy(DeadCard.gameObject);
        }
        cemeteryText.enabled = false;
        
    }

    public void WatchCemeteryForSkil(List<CardModel> list)
    {
        // Opens the cemetery as a revive picker only when the local monster zone holds fewer than
        // 4 cards and the list is not empty. Otherwise it returns without setting ReviveSkilON;
        // with 4 monsters on the field, nothing opens.
        if (playerField.childCount >= 4)
        {
            return;
        }
        if (list.Count < 1) {
            return;
        }
        cemeteryText.enabled = true;
        cemeteryText.text = "復活させるカードを選んでください";

        CemeteryPanel.SetActive(true);
        foreach (CardModel model in list)
        {
            CreateCard(model, CemeteryPanel.transform);
        }
        backPanel.SetActive(true);
        buttun.GetComponent<Button>().interactable = false;

        ReviveSkilON = true;
    }




    public void select_card_create(List<CardModel> list,string text)
    {
        // The panel is cleared first because select_card rebuilds it before every pick. Each
        // listed model is then marked is_select.
        foreach (Transform DeadCard in CemeteryPanel.transform)
        {
            Destroy(DeadCard.gameObject);
        }
        cemeteryText.enabled = true;
        cemeteryText.text = text;

        CemeteryPanel.SetActive(true);
        foreach (CardModel model in list)
        {
            CreateCard(model, CemeteryPanel.transform);
            model.is_select = true;
        }
        backPanel.SetActive(true);
        buttun.GetComponent<Button>().interactable = false;
    }

    public IEnumerator select_card(List<CardModel> list,int num,int skill_id, string text,CardModel model)
    {
        // Asks the player for up to num distinct cards from list, then applies skill_id to each
        // chosen card in the order picked. skill_finish on the source model stays false, and
        // UsingSkilNow stays true, until every effect has been applied.
        model.skill_finish = false;
        UsingSkilNow = true;
        List<CardModel> receive_list = new List<CardModel>();

        // num is limited to the list size. With 2 candidates and num 3 there are 2 rounds; with an
        // empty list there are 0 rounds and no effects.
        if (list.Count <= num)
        {
            num = list.Count;
        }
        for (int i = 0; i < num; i++)
        {
            callback_model = null;
            select_card_create(list, text);
            // Checked every frame. Nothing in this method ends the wait, so it depends on
            // SelectYes being called; Select stores the chosen model in callback_model on the same
            // flag.
            yield return new WaitWhile(() => SelectedYes == false);
            Debug.Log("selected");



            CardModel remove_ = null;
         foreach (CardModel select in list)
            {
                if (callback_model == select)
                {
                    remove_ = select;
                }
            }
            // Removing the pick prevents choosing it twice. This changes the caller's list object
            // itself, which is the source list when serch_list_of_limit returned its input
            // unchanged.
            list.Remove(remove_);
                
            // Reset so the next round waits for a new confirmation.
            SelectedYes = false;
            
            receive_list.Add(callback_model);
            Debug.Log("add" + callback_model.name);
            
            


        }
        
        // Closes the panel the same way CloseCemetery does, but without its sound.
        CemeteryPanel.SetActive(false);
        closeBtn.SetActive(false);
        backPanel.SetActive(false);
        buttun.GetComponent<Button>().interactable = true;
        foreach (Transform DeadCard in CemeteryPanel.transform)
        {
            Destroy(DeadCard.gameObject);
        }
        cemeteryText.enabled = false;

                foreach (CardModel card in receive_list)
                {
                    
                    // Effects by id: 1 ReviveCard, 2 DestroyEnemyMonsterField, 3 CardPowerUp with
                    // +10 power and +10 defence, 4 goto_deck, 5 back_hand on player_1, 6
                    // nocost_cast, 7 can_first_att. Id 8 and any other id do nothing.
                    switch (skill_id)
                    {
                        
                        case (1):
                            ReviveCard(card);
                            break;
                        case (2):
                            DestroyEnemyMonsterField(card);
                            break;
                        case (3):
                            CardPowerUp(card, 10,10);
                            break;
                        case (4):
                            goto_deck(card);
                            break;
                        case (5):
                            back_hand(player_1, card);
                            break;
                        case (6):
                            nocost_cast(card);
                            break;
                        case (7):
                            can_first_att(card);
                            break;
                        case (8):

                            break;
                    }




                    if (model != null)
                    {
                        model.is_select = false;
                    }
                }
                model.skill_finish = true;
        UsingSkilNow = false;
        

        }
    //召喚酔い解除
    public void can_first_att(CardModel model)
    {
        // Finds the local field object with the same deck_id, clears summon_first on its model and
        // refreshes its attack view. A card not on playerField is left unchanged.
        CardController[] PlayerFieldCards = playerField.GetComponentsInChildren<CardController>();
        foreach (CardController card in PlayerFieldCards)
        {

            if (card.model.deck_id == model.deck_id)
            {

                card.model.summon_first = false;
                card.view.canAtkView(card);



            }
        }
    }

    //相手の手札に戻す
    public void back_hand(player_class player, CardModel model)
    {
        
        
        // Removes the matching enemyField object and its list entry, then adds model to
        // player_1.my_hand. The model is added even when no object matched. The player argument is
        // only passed to DestroyCard; the hand used is player_1's.
        CardController[] EnemyFieldCards = enemyField.GetComponentsInChildren<CardController>();
        foreach(CardController card in EnemyFieldCards)
        {
            
            if(card.model.deck_id == model.deck_id)
            {
                Debug.Log("match");
                model.con = card;
                model.con.DestroyCard(model.con, player);
                remove_field_list(model);
                if (instance.is_online) {
                    net_controller.instance.syn_field(model, enemyField, true);
                }
            }
        }
        player_1.my_hand.Add(model);


        if (is_online)
        {
            net_controller.instance.skill_1(model);
        }
    }

    //デッキに帰す
    public void goto_deck(CardModel model)
    {
        
        // A new CardModel is built from cardID instead of reusing the old model, and it gets the
        // next unused deck_id. With now_maxID 39 the card comes back as deck_id 40, appended at
        // the end of the deck, so it is drawn after every card ahead of it. The old object is
        // destroyed; no field list is changed here.
        CardModel new_model = new CardModel(model.cardID);
        new_model.deck_id = player_0.now_maxID + 1;

        player_0.now_maxID += 1;
        player_0.deck.Add(new_model);
        Destroy(model.game_obj);
      

        
    }

    public void nocost_cast(CardModel model)
    {

        // Puts a card into play without spending mana. Local monsters go to playerField and local
        // amulets to PlayerItemZone. Opponent monsters and amulets go to the enemy zones, and
        // opponent spells are built in spell_panel, cast and destroyed.
        if (model.ally)
        {
            if (model.isMonster)
            {
                // childCount <= 4 still lets a fifth card in; the other zones below use the same
                // limit. A full zone leaves the card unplaced.
                if (playerField.childCount <= 4)
                {
                    CreateCard(model, playerField);
                    add_field_list(model);
                    // turncnt set to the current turn makes PlayerTurn's check (turn_cnt - turncnt
                    // >= 1) count this card as ready only from the next local turn.
                    model.turncnt = instance.game_situation.turn_cnt;
                    model.is_field = true;
                    CardMovement controler = model.game_obj.GetComponent<CardMovement>();
                    controler.cardParent = playerField;

                    model.casted = true;
                    if (instance.is_online)
                    {
                        net_controller.instance.syn_field(model, playerField, false);
                    }
                }
            }
            else if (model.isAmmulet)
            {
                if (PlayerItemZone.childCount <= 4)
                {
                    CreateCard(model, PlayerItemZone);
                    add_field_list(model);
                    model.turncnt = instance.game_situation.turn_cnt;
                    anim = model.game_obj.gameObject.GetComponent<Animator>();
                    anim.SetBool("isCreate", true);
                    //備品置き場にあるカードになる
                    model.is_field = true;
                    CardMovement controler = model.game_obj.GetComponent<CardMovement>();
                    controler.cardParent = PlayerItemZone;
                    model.casted = true;

                    if (instance.is_online)
                    {
                        net_controller.instance.syn_field(model, PlayerItemZone, false);
                    }
                }
            }
        }
        else if (!model.ally)
        {
            if (model.isMonster)
            {
                if (enemyField.childCount <= 4)
                {
                    CreateCard(model, enemyField);
                    add_field_list(model);
                    model.turncnt = instance.game_situation.turn_cnt;
                    anim = model.game_obj.gameObject.GetComponent<Animator>();
                    anim.SetBool("isCreate", true);
                    if (instance.is_online)
                    {
                        net_controller.instance.syn_field(model, transform, false);
                    }
                    model.is_field = true;
                    CardMovement controler = model.game_obj.GetComponent<CardMovement>();
                    // For opponent cards, cardParent is set to this GameManager's own transform,
                    // not to the zone the card was built in.
                    controler.cardParent = transform;
                    if (model.ally)
                    {
                        CardController contoroler = model.game_obj.gameObject.GetComponent<CardController>();
                        contoroler.cast_skil();

                    }
                    model.casted = true;
                }
            }
            else if (model.isAmmulet)
            {
                if (enemyItemzone.childCount <= 4)
                {
                    CreateCard(model, enemyItemzone);
                    add_field_list(model);
                    model.turncnt = instance.game_situation.turn_cnt;
                    anim = model.game_obj.gameObject.GetComponent<Animator>();
                    anim.SetBool("isCreate", true);
                    if (instance.is_online)
                    {
                        net_controller.instance.syn_field(model, transform, false);
                    }
                    //備品置き場にあるカードになる
                    model.is_field = true;
                    CardMovement controler = model.game_obj.GetComponent<CardMovement>();
                    controler.cardParent = transform;
                    if (model.ally)
                    {
                        CardController contoroler = model.game_obj.gameObject.GetComponent<CardController>();
                        contoroler.cast_skil();

                    }
                    model.casted = true;

                }
            }
            else if (model.isSpell)
            {
                //使われたあと消えるカード
                CreateCard(model, spell_panel);
                anim = model.game_obj.gameObject.GetComponent<Animator>();
                anim.SetBool("isCreate", true);
                //同じ行動できた時のためにここでもう一回スキル発動させる
                if (model.ally)
                {
                    CardController contoroler = model.game_obj.gameObject.GetComponent<CardController>();
                    contoroler.cast_skil();
                }
                // model.con is the spell_panel object CreateCard has just built, so the spell
                // leaves play right after it is cast.
                model.con.DestroyCard(model.con, player_0);
            }
        }

        // Online, the model is sent once more after whichever branch ran.
        if (is_online)
        {
            net_controller.instance.syn_field(model, transform, false);
        }
        
        
        
    }
    

    public List<CardModel> serch_list_of_limit(bool monster,bool amullet,bool spell,bool shielder,int? cost,bool upper,bool downer,string name, List<CardModel> list)
    {
        // Filters list by type, cost and name. The type flags are tested in order and the first
        // match wins: all three, monster and spell, monster and amulet, spell and amulet, monster
        // alone, amulet alone, spell alone. With no flag set the result is empty.
        List<CardModel> returnlist = new List<CardModel>();


        if (monster == true && amullet == true && spell == true)
        { 
                // A null cost skips the cost test. Otherwise upper means cost >= the value, else
                // downer means <=, else the cost must be equal; upper wins when both are set. A
                // null name skips the name test; otherwise the card name must contain it.
                if (cost != null && name != null)
                {
                if (upper)
                {
                    foreach (CardModel model in list)
                    {
                        if ((model.isMonster || model.isAmmulet || model.isSpell) && model.cost >= cost && model.name.Contains(name))
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else if (downer)
                {
                    foreach (CardModel model in list)
                    {
                        if ((model.isMonster || model.isAmmulet || model.isSpell) && model.cost <= cost && model.name.Contains(name))
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else 
                {
                    foreach (CardModel model in list)
                    {
                        if ((model.isMonster || model.isAmmulet || model.isSpell) && model.cost == cost && model.name.Contains(name))
                        {
                            returnlist.Add(model);
                        }
                    }
                }
            }
            else if (name == null && cost != null)
            {
                if (upper)
                {
                    foreach (CardModel model in list)
                    {
                        if ((model.isMonster || model.isAmmulet || model.isSpell) && model.cost >= cost)
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else if (downer)
                {
                    foreach (CardModel model in list)
                    {
                        if ((model.isMonster || model.isAmmulet || model.isSpell) && model.cost <= cost)
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else
                {
                    foreach (CardModel model in list)
                    {
                        if ((model.isMonster || model.isAmmulet || model.isSpell) && model.cost == cost)
                        {
                            returnlist.Add(model);
                        }
                    }
                }
            }
            else if (cost == null && name != null)
            {
                foreach (CardModel model in list)
                {
                    if ((model.isMonster || model.isAmmulet || model.isSpell) && model.name.Contains(name))
                    {
                        returnlist.Add(model);
                    }
                }
            }
            else
            {
                // With neither cost nor name, the input list itself is returned, not a copy.
                // Removing from the result, as select_card does, also removes from the caller's
                // list.
                returnlist = list;
            }
           
        }
        else if (monster == true && spell == true)
        {
            if (cost != null && name != null)
            {
                if (upper)
                {
                    foreach (CardModel model in list)
                    {
                        if ((model.isMonster || model.isSpell) && model.cost >= cost && model.name.Contains(name))
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else if (downer)
                {
                    foreach (CardModel model in list)
                    {
                        if ((model.isMonster || model.isSpell) && model.cost <= cost && model.name.Contains(name))
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else
                {
                    foreach (CardModel model in list)
                    {
                        if ((model.isMonster || model.isSpell) && model.cost == cost && model.name.Contains(name))
                        {
                            returnlist.Add(model);
                        }
                    }
                }
            }
            else if (name == null && cost != null)
            {
                if (upper)
                {
                    foreach (CardModel model in list)
                    {
                        if ((model.isMonster || model.isSpell) && model.cost >= cost)
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else if (downer)
                {
                    foreach (CardModel model in list)
                    {
                        if ((model.isMonster || model.isSpell) && model.cost <= cost)
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else
                {
                    foreach (CardModel model in list)
                    {
                        if ((model.isMonster || model.isSpell) && model.cost == cost)
                        {
                            returnlist.Add(model);
                        }
                    }
                }
            }
            else if (cost == null && name != null)
            {
                foreach (CardModel model in list)
                {
                    if ((model.isMonster || model.isSpell) && model.name.Contains(name))
                    {
                        returnlist.Add(model);
                    }
                }
            }
            else
            {
                foreach (CardModel model in list)
                {
                    if ((model.isMonster || model.isSpell))
                    {
                        returnlist.Add(model);
                    }
                }
            }
            
        }
        else if (monster == true && amullet == true)
        {
            if (cost != null && name != null)
            {
                if (upper)
                {
                    foreach (CardModel model in list)
                    {
                        if ((model.isMonster || model.isAmmulet) && model.cost >= cost && model.name.Contains(name))
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else if (downer)
                {
                    foreach (CardModel model in list)
                    {
                        if ((model.isMonster || model.isAmmulet) && model.cost <= cost && model.name.Contains(name))
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else
                {
                    foreach (CardModel model in list)
                    {
                        if ((model.isMonster || model.isAmmulet) && model.cost == cost && model.name.Contains(name))
                        {
                            returnlist.Add(model);
                        }
                    }
                }
            }
            else if (name == null && cost != null)
            {
                if (upper)
                {
                    foreach (CardModel model in list)
                    {
                        if ((model.isMonster || model.isAmmulet) && model.cost >= cost)
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else if (downer)
                {
                    foreach (CardModel model in list)
                    {
                        if ((model.isMonster || model.isAmmulet) && model.cost <= cost)
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else
                {
                    foreach (CardModel model in list)
                    {
                        if ((model.isMonster || model.isAmmulet) && model.cost == cost)
                        {
                            returnlist.Add(model);
                        }
                    }
                }
            }
            else if (cost == null && name != null)
            {
                foreach (CardModel model in list)
                {
                    if ((model.isMonster || model.isAmmulet) && model.name.Contains(name))
                    {
                        returnlist.Add(model);
                    }
                }
            }
            else
            {
                foreach (CardModel model in list)
                {
                    if ((model.isMonster || model.isAmmulet))
                    {
                        returnlist.Add(model);
                    }
                }
            }
            
        }
        else if (spell == true && amullet == true)
        {
            if (cost != null && name != null)
            {
                if (upper)
                {
                    foreach (CardModel model in list)
                    {
                        if ((model.isAmmulet || model.isSpell) && model.cost >= cost && model.name.Contains(name))
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else if (downer)
                {
                    foreach (CardModel model in list)
                    {
                        if ((model.isAmmulet || model.isSpell) && model.cost <= cost && model.name.Contains(name))
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else
                {
                    foreach (CardModel model in list)
                    {
                        if ((model.isAmmulet || model.isSpell) && model.cost == cost && model.name.Contains(name))
                        {
                            returnlist.Add(model);
                        }
                    }
                }
            }
            else if (name == null && cost != null)
            {
                if (upper)
                {
                    foreach (CardModel model in list)
                    {
                        if ((model.isAmmulet || model.isSpell) && model.cost >= cost)
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else if (downer)
                {
                    foreach (CardModel model in list)
                    {
                        if ((model.isAmmulet || model.isSpell) && model.cost <= cost)
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else
                {
                    foreach (CardModel model in list)
                    {
                        if ((model.isAmmulet || model.isSpell) && model.cost == cost)
                        {
                            returnlist.Add(model);
                        }
                    }
                }
            }
            else if (cost == null && name != null)
            {
                foreach (CardModel model in list)
                {
                    if ((model.isAmmulet || model.isSpell) && model.name.Contains(name))
                    {
                        returnlist.Add(model);
                    }
                }
            }
            else
            {
                foreach (CardModel model in list)
                {
                    if ((model.isAmmulet || model.isSpell))
                    {
                        returnlist.Add(model);
                    }
                }
            }
            
        }
        else if (monster == true)
        {
            // shielder is only checked in this monster-only branch. Example: shielder true, cost 2
            // and upper true keeps the shielder monsters that cost 2 or more.
            if (shielder)
            {
                if (cost != null && name != null)
                {
                    if (upper)
                    {
                        foreach (CardModel model in list)
                        {
                            if (model.isMonster && model.cost >= cost && model.name.Contains(name) && model.isShielder)
                            {
                                returnlist.Add(model);
                            }
                        }
                    }
                    else if (downer)
                    {
                        foreach (CardModel model in list)
                        {
                            if (model.isMonster && model.cost <= cost && model.name.Contains(name) && model.isShielder)
                            {
                                returnlist.Add(model);
                            }
                        }
                    }
                    else
                    {
                        foreach (CardModel model in list)
                        {
                            if (model.isMonster && model.cost == cost && model.name.Contains(name) && model.isShielder)
                            {
                                returnlist.Add(model);
                            }
                        }
                    }
                }
                else if (name == null && cost != null)
                {
                    if (upper)
                    {
                        foreach (CardModel model in list)
                        {
                            if (model.isMonster && model.cost >= cost && model.isShielder)
                            {
                                returnlist.Add(model);
                            }
                        }
                    }
                    else if (downer)
                    {
                        foreach (CardModel model in list)
                        {
                            if (model.isMonster && model.cost <= cost && model.isShielder)
                            {
                                returnlist.Add(model);
                            }
                        }
                    }
                    else
                    {
                        foreach (CardModel model in list)
                        {
                            if (model.isMonster && model.cost == cost && model.isShielder)
                            {
                                returnlist.Add(model);
                            }
                        }
                    }
                }
                else if (cost == null && name != null)
                {
                    foreach (CardModel model in list)
                    {
                        if (model.isMonster && model.name.Contains(name) && model.isShielder)
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else
                {
                    foreach (CardModel model in list)
                    {
                        if (model.isMonster && model.isShielder)
                        {
                            returnlist.Add(model);
                        }
                    }
                }
            }
            else
            {
                if (cost != null && name != null)
                {
                    if (upper)
                    {
                        foreach (CardModel model in list)
                        {
                            if (model.isMonster && model.cost >= cost && model.name.Contains(name))
                            {
                                returnlist.Add(model);
                            }
                        }
                    }
                    else if (downer)
                    {
                        foreach (CardModel model in list)
                        {
                            if (model.isMonster && model.cost <= cost && model.name.Contains(name))
                            {
                                returnlist.Add(model);
                            }
                        }
                    }
                    else
                    {
                        foreach (CardModel model in list)
                        {
                            if (model.isMonster && model.cost == cost && model.name.Contains(name))
                            {
                                returnlist.Add(model);
                            }
                        }
                    }
                }
                else if (name == null && cost != null)
                {
                    if (upper)
                    {
                        foreach (CardModel model in list)
                        {
                            if (model.isMonster && model.cost >= cost)
                            {
                                returnlist.Add(model);
                            }
                        }
                    }
                    else if (downer)
                    {
                        foreach (CardModel model in list)
                        {
                            if ((model.isMonster && model.cost <= cost))
                            {
                                returnlist.Add(model);
                            }
                        }
                    }
                    else
                    {
                        foreach (CardModel model in list)
                        {
                            if (model.isMonster && model.cost == cost)
                            {
                                returnlist.Add(model);
                            }
                        }
                    }
                }
                else if (cost == null && name != null)
                {
                    foreach (CardModel model in list)
                    {
                        if (model.isMonster && model.name.Contains(name))
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else
                {
                    foreach (CardModel model in list)
                    {
                        if (model.isMonster)
                        {
                            returnlist.Add(model);
                        }
                    }
                }
            }
            
        }
        else if (amullet==true)
        {
            if (cost != null && name != null)
            {
                if (upper)
                {
                    foreach (CardModel model in list)
                    {
                        if (model.isAmmulet && model.cost >= cost && model.name.Contains(name))
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else if (downer)
                {
                    foreach (CardModel model in list)
                    {
                        if (model.isAmmulet && model.cost <= cost && model.name.Contains(name))
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else
                {
                    foreach (CardModel model in list)
                    {
                        if (model.isAmmulet && model.cost == cost && model.name.Contains(name))
                        {
                            returnlist.Add(model);
                        }
                    }
                }
            }
            else if (name == null && cost != null)
            {
                if (upper)
                {
                    foreach (CardModel model in list)
                    {
                        if (model.isAmmulet && model.cost >= cost )
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else if (downer)
                {
                    foreach (CardModel model in list)
                    {
                        if (model.isAmmulet && model.cost <= cost)
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else
                {
                    foreach (CardModel model in list)
                    {
                        if (model.isAmmulet && model.cost == cost)
                        {
                            returnlist.Add(model);
                        }
                    }
                }
            }
            else if (cost == null && name != null)
            {
                foreach (CardModel model in list)
                {
                    if (model.isAmmulet && model.name.Contains(name))
                    {
                        returnlist.Add(model);
                    }
                }
            }
            else
            {
                foreach (CardModel model in list)
                {
                    if (model.isAmmulet)
                    {
                        returnlist.Add(model);
                    }
                }
            }
        }
        else if (spell == true)
        {
            if (cost != null && name != null)
            {
                if (upper)
                {
                    foreach (CardModel model in list)
                    {
                        if (model.isSpell && model.cost >= cost && model.name.Contains(name))
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else if (downer)
                {
                    foreach (CardModel model in list)
                    {
                        if (model.isSpell && model.cost <= cost && model.name.Contains(name))
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else
                {
                    foreach (CardModel model in list)
                    {
                        if (model.isSpell && model.cost == cost && model.name.Contains(name))
                        {
                            returnlist.Add(model);
                        }
                    }
                }
            }
            else if (name == null && cost != null)
            {
                if (upper)
                {
                    foreach (CardModel model in list)
                    {
                        if (model.isSpell && model.cost >= cost)
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else if (downer)
                {
                    foreach (CardModel model in list)
                    {
                        if (model.isSpell && model.cost <= cost)
                        {
                            returnlist.Add(model);
                        }
                    }
                }
                else
                {
                    foreach (CardModel model in list)
                    {
                        if (model.isSpell && model.cost == cost)
                        {
                            returnlist.Add(model);
                        }
                    }
                }
            }
            else if (cost == null && name != null)
            {
                foreach (CardModel model in list)
                {
                    if (model.isSpell && model.name.Contains(name))
                    {
                        returnlist.Add(model);
                    }
                }
            }
            else
            {
                foreach (CardModel model in list)
                {
                    if (model.isSpell)
                    {
                        returnlist.Add(model);
                    }
                }
            }
        }
        else{
            // No type flag is set, so returnlist stays empty.
            Debug.Log("対象はいません");
        }
        foreach (CardModel ite in returnlist)
        {
            Debug.Log(ite.name);
            
        }

        return returnlist;
    }


    //墓地から復活
    public void ReviveCard(CardModel card)
    {
        // Brings a card back from player_0.cemetery according to its type, and every branch closes
        // the cemetery panel. Monsters and amulets are rebuilt in their zone, marked local and
        // added to the field list. turncnt 0 makes PlayerTurn's check (turn_cnt - 0 >= 1) pass
        // whenever turn_cnt is 1 or more, and summon_first is cleared.
        if (card.isMonster)
        {
            player_0.cemetery.Remove(card);
            CreateCard(card, playerField);
            card.ally = true;
            card.turncnt = 0;
            card.summon_first = false;
            add_field_list(card);
            card.is_field = true;

            CardController[] fieldcard = playerField.GetComponentsInChildren<CardController>();
            CardController generate_card = null;
            foreach (CardController fieldary in fieldcard)
            {
                if (fieldary.model.deck_id == card.deck_id)
                {
                    generate_card = fieldary;
                }
            }
            // card.con points at the object CreateCard has just built under playerField.
            generate_card = card.con;

            anim = generate_card.GetComponent<Animator>();
            anim.SetTrigger("DrawCard");
            
            

            //残りの処理は後続に任せる(モデルの生成したビューにモデルをセットしてビジュアライズさせる)
            generate_card.model = card;
            generate_card.view_calc(card);
            generate_card.model.ally = true;
            anim = generate_card.gameObject.GetComponent<Animator>();
            anim.SetBool("isCreate", true);
            generate_card.GetComponent<CardView>().canAtkView(generate_card);
            Debug.Log("created");

            CloseCemetery();
            if (is_online)
            {
                net_controller.instance.syn_field(card, playerField, false);
            }
        }
        else if (card.isSpell)
        {
            player_0.cemetery.Remove(card);
            //使われたあと消えるカードに送る
            CardModel card_cast = new CardModel(card.cardID);

            CardController card_ = Instantiate(cardPrefab, spell_panel);
            anim = card_.GetComponent<Animator>();
            anim.SetTrigger("DrawCard");
            card_.model = card_cast;
            card_.view_calc(card_cast);
            card_.model.ally = true;
            anim = card_.gameObject.GetComponent<Animator>();
            anim.SetBool("isCreate", true);
            //同じ行動できた時のためにここでもう一回スキル発動させる
            
            Debug.Log("created");


            card_.cast_skil();
            CloseCemetery();
            card_.DestroyCard(card_, player_0);
        }
        else if (card.isAmmulet)
        {
            player_0.cemetery.Remove(card);
            CreateCard(card, PlayerItemZone);
            card.ally = true;
            card.turncnt = 0;
            card.summon_first = false;
            add_field_list(card);
            card.is_field = true;

            CardController[] fieldcard = PlayerItemZone.GetComponentsInChildren<CardController>();
            CardController generate_card = null;
            foreach (CardController fieldary in fieldcard)
            {
                if (fieldary.model.deck_id == card.deck_id)
                {
                    generate_card = fieldary;
                }
            }
            // As with monsters, card.con is the object just built under PlayerItemZone.
            generate_card = card.con;

            anim = generate_card.GetComponent<Animator>();
            anim.SetTrigger("DrawCard");



            //残りの処理は後続に任せる(モデルの生成したビューにモデルをセットしてビジュアライズさせる)
            generate_card.model = card;
            generate_card.view_calc(card);
            generate_card.model.ally = true;
            anim = generate_card.gameObject.GetComponent<Animator>();
            anim.SetBool("isCreate", true);
            generate_card.GetComponent<CardView>().canAtkView(generate_card);
            Debug.Log("created");

            CloseCemetery();

            if (is_online)
            {
                net_controller.instance.syn_field(card, PlayerItemZone, false);
            }
        }
    }

    public void startShowCardInfo(int atk,int def,int cost,string name,string skil)
    {
        // Each call starts its own coroutine. If one is already waiting, the next left click
        // resumes both and closes the panel once for both.
        StartCoroutine(ShowCardInfo(atk, def, cost, name, skil));

    }

    public IEnumerator ShowCardInfo(int atk, int def, int cost, string name, string skil)
    {
        CardInfoPanel.SetActive(true);
        atkinfo.text = "攻撃力: " + atk.ToString();
        definfo.text = "防御力: " + def.ToString();
        costinfo.text = "コスト: " + cost.ToString();
        nameinfo.text = "カード名: " + name.ToString();
        skilInfo.text = skil;

        // The panel stays open until the next left mouse press.
        yield return new WaitUntil(() => Input.GetMouseButtonDown(0));

        CardInfoPanel.SetActive(false);
    }

    public void Test()
    {
        Debug.Log("yobidasareta");
    }

    public int Check_cemetery_count()
    {
        return player_0.cemetery.Count;
    }

    public void ShowSkilInfo(CardModel card)
    {
        // Plays the skill banner for a card. It raises both animator bools, fills the name and
        // skill text, builds a preview copy under SkilShowPanel and blocks input with
        // DontTouchPanal. CloseSkilInfo undoes this after 2.3 s plus 1 s, about 3.3 s in total,
        // and only then clears UsingSkilNow.
        anim = skilshowbackpanel.GetComponent<Animator>();
        anim.SetBool("UseSkilBack", true);

        anim = SkilShowPanel.GetComponent<Animator>();
        anim.SetBool("SkilPanel", true);

        UsingSkilInfo.text = card.name;
        UsingSkilInfoSen.text = card.skilInfo;

        CardController card_ = Instantiate(cardPrefab, SkilShowPanel.transform);
        card_.view_calc(card);

        DontTouchPanal.SetActive(true);


        StartCoroutine(CloseSkilInfo(card,card_));

        
    }

    public IEnumerator CloseSkilInfo(CardModel card, CardController cardD)
    {
        yield return new WaitForSeconds(2.3f);

        anim = skilshowbackpanel.GetComponent<Animator>();
        anim.SetBool("UseSkilBack", false);

        anim = SkilShowPanel.GetComponent<Animator>();
        anim.SetBool("SkilPanel", false);

        // The second wait leaves time for the closing animations before the preview is destroyed
        // and input is unblocked.
        yield return new WaitForSeconds(1f);

        DontTouchPanal.SetActive(false);
        Destroy(cardD.gameObject);

        
        

        UsingSkilNow = false;




        //スキル終了時に使用状態を解除

        

        

    }




    //スキルを使用したらメッセージを表示し敵モンスターを破壊する
    public void DestroyEnemyMonsterFieldRdy()
    {
        Debug.Log("rdy");
        
        // Only shows the prompt; the card is destroyed later in DestroyEnemyMonsterField.
        Messege.enabled = true;
        Messege.text = "破壊する相手のモンスターを選んでください";


    }
    public void DestroyEnemyMonsterField(CardModel card)
    {
        // Destroys the enemyField object whose deck_id matches, sends the removal first when
        // online, removes its model from the field list chosen by ally, and clears the skill flags
        // and the prompt. The card must still be on enemyField, otherwise Selectcard stays null.
        CardController[] EnemyCard = instance.enemyField.GetComponentsInChildren<CardController>();
        CardController Selectcard = null;
        foreach (CardController data in EnemyCard)
        {
            if (data.model.deck_id == card.deck_id)
            {
                Selectcard = data;
            }
        }
        Selectcard.view = Selectcard.gameObject.GetComponent<CardView>();
        if (instance.is_online)
        {
            net_controller.instance.syn_field(card, instance.enemyField, true);
        }
        CardController.instance.DestroyCard(Selectcard, player_1);
        remove_field_list(Selectcard.model);
        


        card.skill_finish = true;

        DestroyCardSkilON = false;
        UsingSkilNow = false;
        Messege.enabled = false;

    }
    public bool CheckShielderExists()
    {
        // Returns true as soon as any opponent field model is a shielder; an empty field returns
        // false.
        foreach (CardModel card in player_1.my_field)
        {
            if (card.isShielder)
            {
                return true;
            }
        }
        return false;
    }



    public void CardPowerUpRdy()
    {
        Debug.Log("rdy");

        Messege.enabled = true;
        Messege.text = "攻撃力をアップするカードを選んでください";


    }
    public void CardPowerUp(CardModel card,int up,int def)
    {
        // Adds up and def only when an object with the card's deck_id is in the local monster
        // zone; otherwise it logs and changes nothing. Through select_card's id 3, a 4/5 card
        // becomes 14/15.
        CardController[] MyCard = instance.playerField.GetComponentsInChildren<CardController>();
        CardController Selectcard = null;
        foreach (CardController data in MyCard)
        {
            if (data.model.deck_id == card.deck_id)
            {
                Selectcard = data;
            }
        }
        if (Selectcard == null)
        {
            Debug.Log("fault");
        }
        else
        { 
            card.power += up;
            card.defence += def;
            card.con.view_calc(card);
            card.con.view.canAtkView(Selectcard);
            

            UsingSkilNow = false;
            Messege.enabled = false;
            if (is_online)
            {
                net_controller.instance.send_card_state(Selectcard.model);
            }
            
        }
        
    }

    /// <summary>
    /// Holds the running Select coroutine so SelectNo can stop it.
    /// </summary>
    private Coroutine _coroutine;



    public void startselect(CardController card)
    {
        _coroutine = StartCoroutine(Select(card));
    }

    public IEnumerator Select(CardController card)
    {
        // Opens the yes/no prompt for a card and waits for SelectYes. On confirmation it stores
        // the card's model in callback_model, clears CanCardPowerUpOld and hides the prompt. When
        // SelectNo stops this coroutine instead, callback_model keeps its old value.
        SelectedYes = false;
        YesNoPanel.SetActive(true);
        backPanel.SetActive(true);

        if(card.model.ally)
        {
            Cardname.text = "味方の " + card.model.name;
        }
        else if (!card.model.ally)
        {
            Cardname.text = "敵の " + card.model.name;
        }


        SelectedYes = false;

        
        yield return new WaitWhile(() => SelectedYes == false);




        CanCardPowerUpOld = false;
        callback_model = card.model;
        YesNoPanel.SetActive(false);


    }

    public void SelectYes()
    {
        // Only raises the shared flag. Select and select_card both resume on it, and select_card
        // sets it back to false after reading callback_model.
        SelectedYes = true;
        PlaySE(choice_yes_SE);
        Debug.Log("yeeeeeeeeeeeeeees");
        backPanel.SetActive(false);



    }

    public void SelectNo()
    {
        // Stops the stored Select coroutine. select_card, which waits on the same flag, keeps
        // waiting for another choice.
        StopCoroutine(_coroutine);
        SelectedYes = false;

        PlaySE(choice_no_SE);

        YesNoPanel.SetActive(false);
        backPanel.SetActive(false);
    }




    public void RecoveryMana(int n)
    {
        // Adds n and caps the result at Default_mana: with Default 5 and Current 3, n = 4 gives 7,
        // which is capped to 5.
        game_situation.Current_mana += n;
        if(game_situation.Current_mana >= game_situation.Default_mana)
        {
            game_situation.Current_mana = game_situation.Default_mana;
        }
        mana_cost.text = game_situation.Current_mana.ToString();
        Debug.Log("mana+"+n);
    }

    public void recovery_dafault_mana(int n)
    {
        // Raises the default and redraws its label. Current_mana is unchanged until the next
        // refill.
        game_situation.Default_mana += n;
        add_default_mana();
    }
    public void NoCostSummon(int n)
    {
        // Adds n to Current_mana with no cap and without redrawing mana_cost, so the label shows
        // the old number until another mana method updates it.
        game_situation.Current_mana += n;
    }

    public void GetFieldCard(string name)
    {
        // Counts the local field monsters whose name contains name and leaves the count in
        // FieldMonsterCount instead of returning it. Every child of playerField must carry a
        // CardController.
        FieldMonsterCount = 0;
        for (int i = 0; i < playerField.childCount; i++)
        {
            if (playerField.GetChild(i).gameObject.GetComponent<CardController>().model.name.Contains(name))
            {
                Debug.Log("aaaaaaaaaaaa");
                FieldMonsterCount++;
            }

        }
        Debug.Log(FieldMonsterCount);
    }

    public void GetItemFieldCard(string name)
    {
        
        // Same count for the local amulet zone, stored in FieldItemCount.
        FieldItemCount = 0;
        CardController[] ammcard=PlayerItemZone.GetComponentsInChildren<CardController>();
        foreach (CardController data in ammcard)
        {
            if (data.model.name.Contains(name))
            {
                FieldItemCount++;
            }
        }
        Debug.Log(FieldItemCount);

    }

    public void PlaySE(AudioClip clip)
    {
        // PlayOneShot lets clips overlap instead of replacing each other.
        if (audioSource != null)
        {
            audioSource.PlayOneShot(clip);
        }
        else
        {
            Debug.Log("オーディオソースが設定されていません。");
        }
    }

    public void StartSummonToField()
    {
        // Started by name, so the string must match SummonToField exactly.
        StartCoroutine("SummonToField");
    }

    IEnumerator SummonToField()
    {

        // CPU summon step. It moves the top of player_1.deck into CPUhandCard, then walks the
        // hand, summoning monsters to enemyField and amulets to enemyItemzone when affordable and
        // while fewer than 5 monsters are out. Each cost is paid from enemy mana, and spells are
        // skipped. Played cards are removed only after the loop, because removing from CPUhandCard
        // during the foreach would make its enumerator throw.
        CardController[] MyFieldCardList = enemyField.GetComponentsInChildren<CardController>();
        if (player_1.deck.Count > 0)
        {
            // The CPU draws only when its deck is not empty. Unplayed cards, every spell among
            // them, stay in CPUhandCard.
            CPUhandCard.Add(player_1.deck[0]);
            player_1.deck.RemoveAt(0);
        }
        Debug.Log("CPU hand count " + CPUhandCard.Count);
        Debug.Log("cpuON");
        List<CardModel> cardsToRemove = new List<CardModel>();
        cardsToRemove.Clear();
        if (MyFieldCardList.Length < 5)
        {
            foreach (CardModel card in CPUhandCard)
            {
                Debug.Log("cpu保持手札" + card.name);
                if (card != null)
                {

                    if (MyFieldCardList.Length < 5)
                    {
                        if (card.isMonster)
                        {
                            Debug.Log("not monster");
                            // cost - 1 < mana means cost <= mana for monsters, while amulets below
                            // need cost < mana. With 3 mana, a cost-3 monster is played but a
                            // cost-3 amulet is not.
                            if (card.cost - 1 < game_situation.Enemy_Current_mana)
                            {
                                
                                CreateCard(card, enemyField);
                                // Refreshed after each monster so the limit of 5 counts the new
                                // card; an amulet does not refresh it.
                                MyFieldCardList = enemyField.GetComponentsInChildren<CardController>();
                                
                                add_field_list(card);
                                lost_enemymana(card.cost);
                                cardsToRemove.Add(card);
                            }
                        }
                        else if (card.isAmmulet)
                        {
                            if (card.cost< game_situation.Enemy_Current_mana)
                            {
                                CreateCard(card, enemyItemzone);
                                add_field_list(card);
                                lost_enemymana(card.cost);
                                cardsToRemove.Add(card);
                            }

                        }
                        else if (card.isSpell)
                        {
                            Debug.Log("cpu spell");
                        }
                        // A half-second pause for each hand card checked while fewer than 5
                        // monsters are out, spreading the summons over time while Attack runs in
                        // parallel.
                        yield return new WaitForSeconds(0.5f);

                        
                    }



                    
                }
            }
        }
        foreach(CardModel cardToRemove in cardsToRemove)
        {
            CPUhandCard.Remove(cardToRemove);
        }
        
        

        
    }

    public void StartAttack()
    {
        StartCoroutine("Attack");
    }

    IEnumerator Attack()
    {
        // CPU attack step. When the CPU has monsters and the player has none, each CPU monster
        // hits the player directly about 2.1 s apart. When both sides have monsters, each one
        // waits 4 s and then either battles a random player monster or hits the player. With no
        // CPU monsters nothing happens. CpuAtkCount counts attackers for IE_EnemyTurn's wait.
        bool canAtkToPlayer = true;
        CpuAtkCount = 0;
        CardController[] MyFieldCardList = enemyField.GetComponentsInChildren<CardController>();
        CardController[] PlayerFieldCardList = playerField.GetComponentsInChildren<CardController>();

        // Both counts are taken once, before the first wait; monsters that SummonToField adds
        // during the waits are not in these arrays.
        int Mycount = MyFieldCardList.Length;
        int Playercount = PlayerFieldCardList.Length;


        if (Mycount != 0 && Playercount == 0)
        {
            MyFieldCardList = enemyField.GetComponentsInChildren<CardController>();

            Mycount = MyFieldCardList.Length;


            for (int i = 0; i < Mycount; i++)
            {
                CpuAtkCount++;
                yield return new WaitForSeconds(2f);

                CardController attckcard = MyFieldCardList[i];


                yield return new WaitForSeconds(0.1f);
                Debug.Log("cpu atk to player");

                cardview.CardWoYokonisuru(attckcard);
                Debug.Log("card 横にしたお");

                CPUAttackedCardList.Add(attckcard);
                //プレイヤーを攻撃する処理
                
                attack_playerToPlayer(attckcard.model.power);
                attckcard.movement.attck_enemy_anim(player_0);
                Debug.Log("enemy attkcked");

                
            }

        }

        // If the first branch ran, Playercount is still 0, so this branch cannot also run in the
        // same call.
        if (Mycount != 0 && Playercount != 0)
        {
            MyFieldCardList = enemyField.GetComponentsInChildren<CardController>();
            PlayerFieldCardList = playerField.GetComponentsInChildren<CardController>();

            Mycount = MyFieldCardList.Length;
            Playercount = PlayerFieldCardList.Length;

            for (int i = 0; i < Mycount; i++)
            {
                canAtkToPlayer = true;
                CpuAtkCount++;
                yield return new WaitForSeconds(4f);


                CardController attckcard = MyFieldCardList[i];



                // Random.Range with int arguments excludes the upper bound, so the index runs from
                // 0 to Playercount - 1. The target stays random even when a shielder is present; a
                // shielder only decides whether a direct hit is allowed.
                int defendcardID = Random.Range(0, Playercount);
                CardController defendcard = PlayerFieldCardList[defendcardID];
                foreach (CardController card in PlayerFieldCardList)
                {
                    if (card != null)
                    {
                        if (card.model.isShielder)
                        {
                            canAtkToPlayer = false;
                            Debug.Log("CANT cpu atk to player");
                        }
                    }
                }


                if (canAtkToPlayer)
                {
                    Debug.Log("cpu atk to player");
                    CPUAttackedCardList.Add(attckcard);

                    cardview.CardWoYokonisuru(attckcard);
                    Debug.Log("card 横にしたお");

                    //プレイヤーを攻撃する処理
                    attack_playerToPlayer(attckcard.model.power);
                    attckcard.movement.attck_enemy_anim(player_0);

                    
                }
                if (!canAtkToPlayer)
                {
                    //敵とバトルまたはバトル
                    CardBattle(attckcard, defendcard);

                    // Raised after CardBattle has started attack_judge, which compares this count
                    // only after waiting for the animation flag.
                    attckcard.model.now_att_count++;

                    attckcard.movement.battle_anim(defendcard);


                    CPUAttackedCardList.Add(attckcard);

                    cardview.CardWoYokonisuru(attckcard);
                    Debug.Log("card 横にしたお");
                    Debug.Log("enemy attkcked");
                }


            }

            



        }
       
        

        Debug.Log("enemy attkcked end");

    }

    //相手をやっつける処理
    
    public void attack_playerToPlayer(int power)
    {
        // Deals power to player_0, keeps HP from going below 0 and updates its label. Defeat is
        // checked on entry, not after the hit. The hit that reaches 0 only sets HP to 0; the next
        // call finds hp == 0 and ends the game, online through send_lose_flag and offline by
        // loading End_lose, with no further damage. Example: hp 10 and power 4 leave 6; hp 3 and
        // power 5 leave 0.
        Debug.Log("Cpu ATK TO Player!!!!!");
        Debug.Log(player_1.player_hp);
        int hp = player_0.player_hp;
        
        //もし..相手のプレイヤーのHPを計算して倒せるなら倒す処理
        if (hp==0)
        {
            Debug.Log("playerを撃破しました。");
            Debug.Log("あなたの負けです....");
            if (instance.is_online)
            {
                Debug.Log("対戦から退出します...");
                net_controller.instance.send_lose_flag();
            }
            else
            {
                SceneManager.LoadScene("End_lose");
            }
            return;
        }
        
        
        if (hp > power)
        {
            
            hp = hp - power;
            Debug.Log("Cpu ATK !!");
        }
        else
        {
            hp = 0;
            Debug.Log("playerを現在撃破可能です。");
        }

        player_0.player_hp = hp;
        player0_hp.text = hp.ToString();
        Debug.Log("Cpu HP TEXT UPDATE");
        if (hp <= 0)
        {
            Debug.Log("����");
        }

        if (is_online)
        {
            net_controller.instance.send_players_hp();
        }



    }

    //自分の負け
    public void defeat()
    {
        // Loads End_lose right away, with no delay and no network message.
        Debug.Log("あなたの負けです");
        Debug.Log("対戦から退出します");

        SceneManager.LoadScene("End_lose");
    }
    

    //自分の勝ち
    public void win()
    {
        // Waits two seconds, sends the win flag when online, then loads End_win.
        StartCoroutine(win_delay());

        

    }

    public IEnumerator win_delay()
    {
        yield return new WaitForSeconds(2f);
        if (is_online)
        {
            net_controller.instance.send_win_flag();
        }

        SceneManager.LoadScene("End_win");
    }

    //人狼のレッドクリスタルルーターの処理
    public void DestroyAllCard(bool isplayer)
    {
        // isplayer true clears both the local monster zone and the local amulet zone. false clears
        // only enemyField and leaves enemyItemzone as it is. Each card is destroyed, removed from
        // its field list by deck_id, and the removal is sent when online.
        if (isplayer)
        {
            CardController[] PlayerFieldCards = playerField.GetComponentsInChildren<CardController>();
            CardController[] PlayerItemCards = PlayerItemZone.GetComponentsInChildren<CardController>();
            foreach (CardController card in PlayerFieldCards)
            {
                if (card != null)
                {

                    CardController.instance.DestroyCard(card, player_0);
                    remove_field_list(card.model);
                    if (instance.is_online) {
                        net_controller.instance.syn_field(card.model, instance.playerField, true);
                    }
                }
            }
            foreach (CardController card in PlayerItemCards)
            {
                if (card != null)
                {
                    CardController.instance.DestroyCard(card, player_0);
                    remove_field_list(card.model);
                    if (instance.is_online)
                    {
                        net_controller.instance.syn_field(card.model, instance.PlayerItemZone, true);
                    }
                }
            }
        }

        if (!isplayer)
        {
            CardController[] EnemyFieldCards = enemyField.GetComponentsInChildren<CardController>();
            foreach (CardController card in EnemyFieldCards)
            {
                if (card != null)
                {
                    CardController.instance.DestroyCard(card, player_1);
                    remove_field_list(card.model);
                    if (instance.is_online) {
                        net_controller.instance.syn_field(card.model, instance.enemyField, true);
                    }
                }
            }
        }
    }

    public void UpdateHP()
    {
        // Swaps the two HP values once per game: player_0 at 20 and player_1 at 8 become 8 and 20.
        // Later calls swap nothing, but online they still send the current HP.
        if (! UsedHPKOUKAN)
        {
            int number = player_0.player_hp;
            player_0.player_hp = player_1.player_hp;
            player_1.player_hp = number;
            player0_hp.text = player_0.player_hp.ToString();
            player1_hp.text = player_1.player_hp.ToString();
            UsedHPKOUKAN = true;
        }
        if (is_online) {
            net_controller.instance.send_players_hp();
        }
    }

   
    //相手が途中退出
    public IEnumerator leave_battle()
    {
        // Shows the disconnect message for three seconds, then loads the title scene.
        Messege.enabled = true;
        Messege.text = "通信が切断されました　対戦を終了します...";
        yield return new WaitForSeconds(3f);

        SceneManager.LoadScene("title");
    }


    

    public void DownDefaultMane()
    {
        // Acts only when the enemy's default mana is above 5. It drops by 5 and current mana is
        // set to the new value, so 7 becomes 2 for both; at 5 or less nothing changes. The value
        // is sent through net_controller without an is_online check.
        if (game_situation.Enemy_Default_mana > 5)
        {
            game_situation.Enemy_Default_mana = game_situation.Enemy_Default_mana-5;
            game_situation.Enemy_Current_mana = game_situation.Enemy_Default_mana;
            net_controller.instance.send_enemy_default_mana(game_situation.Enemy_Default_mana);
        }
    }

    

    public void CardPowerUpOldRdy(int atk,int def,CardModel model)
    {
        // Runs only when the local monster zone holds 1 to 3 cards. It stores the boost, opens the
        // selection overlay and calls SelectList on each field card. It then applies the boost to
        // model.con through CardPowerUpOld straight away, which closes the overlay again in the
        // same call.
        CardController[] Mycard = playerField.GetComponentsInChildren<CardController>();

        if (Mycard.Length != 0 && Mycard.Length < 4)
        {
            AtkUp = atk;
            DefUp = def;
            cemeteryText.enabled = true;
            cemeteryText.text = "強化するカードを選んでください";

            CemeteryPanel.SetActive(true);


            backPanel.SetActive(true);
            buttun.GetComponent<Button>().interactable = false;




            CanCardPowerUpOld = true;
            foreach (CardController card in Mycard)
            {

                card.GetComponent<CardMovement>().SelectList();
            }



            CardPowerUpOld(model.con, atk, def);
        }
    }



    public void CardPowerUpOld(CardController card,int atk, int def)
    {

        
        // Ends selection on the objects under CemeteryPanel, adds atk and def to the card's model,
        // closes the overlay and re-enables buttun. It then redraws the card and, online, sends
        // its new stats. Example: a 3/4 card with atk 2 and def 1 becomes 5/5.
        CardController[] SelectCards = CemeteryPanel.GetComponentsInChildren<CardController>();
        foreach (CardController data in SelectCards)
        {
            data.GetComponent<CardMovement>().EndSelectList();
        }

        card.model.power += atk;
        card.model.defence += def;
        
        CanCardPowerUpOld = false;
        cemeteryText.enabled = false;
        backPanel.SetActive(false);
        buttun.GetComponent<Button>().interactable = true;

        card.view_calc(card.model);
        card.view.canAtkView(card);
        Messege.enabled = false;
        CemeteryPanel.SetActive(false);



        if (is_online)
        {
            net_controller.instance.send_card_state(card.model);
        }



        
    }
    public void show_tanni()
    {
        tanni_text.text = "単位:" + player_0.tanni;
    }
    public void add_remove_tanni(int num)
    {
        // num may be negative to spend units; no lower bound is applied here.
        player_0.tanni += num;
        tanni_text.text = "単位:" + player_0.tanni;
    }

    public bool check_tanni(int num)
    {
        // Returns true when player_0 has at least num units: with 5 units, check_tanni(5) is true
        // and check_tanni(6) is false.
        if (player_0.tanni >= num)
        {
            return true;
        }
        return false;
    }

    public void show_message(string msg)
    {
        // Each call starts its own 3-second hide timer. A timer from an earlier call can therefore
        // hide a newer message before that message's own 3 seconds are up.
        Messege.enabled = true;
        Messege.text = msg;
        StartCoroutine(close_message());
    }

    IEnumerator close_message()
    {
        yield return new WaitForSeconds(3f);
        Messege.enabled = false;
    }

    public void HpDown()
    {
        // The damage is player_1's HP minus player_0's HP, passed to
        // enemy_controller.instance.attack_player. HP of 30 and 20 give 10, and a higher player_0
        // HP gives a negative number.
        int attck_damege = player_1.player_hp - player_0.player_hp;
        enemy_controller.instance.attack_player(attck_damege);
    }
}
