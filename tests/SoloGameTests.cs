/*
 * Plays a solo game through typed commands: choosing deck and avatar, the opening hand, summons,
 * attacks, the CPU turn, win and loss, skill prompts, card info, the cemetery panel and the title
 * and end scenes. Play.Start brings each game test to the main scene. Each test builds its
 * position with the Play helpers and checks GameManager fields, the active scene, the screen text
 * from Play.Show and Host.Errors. Play.CpuDeck fills the CPU's deck with one card, so its turn is
 * known before TurnEnd.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A solo game, one test for each thing a player does, typed in as a user would.</summary>
public class SoloGameTests
{
    [Fact]
    public void ChoosingDeckAndAvatarStartsTheGame()
    {
        // Start is clicked before any choice and again with only a deck chosen. The scene must
        // stay the choice scene until an avatar is clicked too.
        Play.Do("load choiceScene_solo", "click Start", "click Deck2", "click Start");
        Assert.Equal("choiceScene_solo", Play.Scene);
        Play.Do("click Avatar2", "click Start");
        Assert.Equal("maingame", Play.Scene);
    }

    [Fact]
    public void GameStartsWithThreeCardsAndTheTurnOneDraw()
    {
        GameManager gm = Play.Start(4);
        // Deck 4's hand holds only cards 43 to 57. The hand has 4 cards: three dealt plus the
        // turn-one draw, so the 40-card deck holds 36.
        Assert.All(gm.player_0.my_hand, card => Assert.InRange(card.cardID, 43, 57));
        Assert.Equal(4, gm.playerHand.childCount);
        Assert.Equal(40 - 4, gm.player_0.deck.Count);
        // Every card in the CPU's deck must be one of these ids.
        int[] cpuDeck = { 20, 21, 22, 23, 24, 25, 30, 31, 32, 33, 35, 40, 41, 42 };
        Assert.All(gm.player_1.deck, card => Assert.Contains(card.cardID, cpuDeck));
        Assert.Equal(1, gm.game_situation.turn_cnt);
        Assert.Contains("Mana: 1\n", Play.Show());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SummonSpendsManaAndCastsTheSkill()
    {
        GameManager gm = Play.Start(4);
        // Card 53 costs the full 2 mana. Its summon skill raises tanni to 1, and the screen shows
        // it.
        Play.Mana(2);
        CardController card = Play.Summon(53);
        Assert.Equal(gm.playerField, card.transform.parent);
        Assert.Contains(card.model, gm.player_0.my_field);
        Assert.Equal(0, gm.game_situation.Current_mana);
        Assert.Contains("Tanni: 単位:1", Play.Show());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AttackOnAMonsterSendsTheDestroyedToTheCemetery()
    {
        GameManager gm = Play.Start(3);
        Play.Mana(5);
        Play.Summon(33);
        CardModel enemy = Play.Enemy(22);
        // Card 33 and enemy 22 destroy each other. Each goes to its owner's cemetery, and the
        // enemy field slot disappears from the screen.
        Play.Do("drag MonsterZone/1 EnemyField/1");
        Assert.Equal(new[] { "遅起き" }, gm.player_0.cemetery.ConvertAll(c => c.name));
        Assert.Equal(new[] { enemy }, gm.player_1.cemetery);
        Assert.Empty(gm.player_1.my_field);
        Assert.DoesNotContain("EnemyField/1", Play.Show());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheBlowAfterHpZeroWins()
    {
        GameManager gm = Play.Start(3);
        Play.CpuDeck(40);
        Play.Mana(5);
        Play.Summon(33);
        Play.Do("drag MonsterZone/1 EnemyPlayer");
        // A hit from card 33 takes the enemy from 20 to 18.
        Assert.Contains("EnemyPlayer/HP: 18", Play.Show());
        gm.player_1.player_hp = 2;
        Play.Do("click TurnEnd", "drag MonsterZone/1 EnemyPlayer");
        // Reaching 0 HP does not end the game: the scene stays maingame.
        Assert.Contains("EnemyPlayer/HP: 0", Play.Show());
        Assert.Equal("maingame", Play.Scene);
        // Only a further blow on the next turn, at 0 HP, must load End_win.
        Play.Do("click TurnEnd", "drag MonsterZone/1 EnemyPlayer");
        Assert.Equal("End_win", Play.Scene);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TurnEndPlaysTheCpuAndGivesTheTurnBack()
    {
        GameManager gm = Play.Start(2);
        Play.CpuDeck(22);
        Play.Do("click TurnEnd");
        // With a deck of only card 22, the CPU summons one. The player goes from 20 to 19 HP
        // during the CPU's turn.
        Assert.Equal("一般E科学生", Assert.Single(gm.player_1.my_field).name);
        Assert.Equal(19, gm.player_0.player_hp);
        Assert.Equal(0, gm.game_situation.turn_player);
        // On the player's second turn mana is 2 and the hand has grown from 4 to 5.
        Assert.Equal(2, gm.game_situation.Current_mana);
        Assert.Equal(5, gm.playerHand.childCount);
        string screen = Play.Show();
        Assert.Contains("EnemyField/1: 一般E科学生", screen);
        Assert.Contains("Player/HP: 19", screen);
        Assert.Contains("WhoTurn: あなたのターン", screen);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheCpuSummonsNoMoreThanAFieldOfFive()
    {
        GameManager gm = Play.Start(2);
        Play.CpuDeck(22);
        for (int i = 0; i < 4; i++) Play.Enemy(22);
        // Two more cards in the CPU's hand and 9 default mana mean mana is not what limits the
        // CPU. The field of five must stop it summoning again.
        gm.CPUhandCard.AddRange(new[] { new CardModel(22) { deck_id = 600 }, new CardModel(22) { deck_id = 601 } });
        gm.game_situation.Enemy_Default_mana = 9;
        Play.Do("click TurnEnd");
        Assert.Equal(5, gm.enemyField.childCount);
        Assert.Equal(5, gm.player_1.my_field.Count);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheCpusBlowAfterHpZeroLoses()
    {
        GameManager gm = Play.Start(2);
        Play.CpuDeck(40);
        Play.Enemy(22);
        // At 1 HP the CPU's turn brings the player to 0 without a loss. The CPU's next blow, at 0
        // HP, must load End_lose.
        gm.player_0.player_hp = 1;
        Play.Do("click TurnEnd");
        Assert.Contains("Player/HP: 0", Play.Show());
        Play.Do("click TurnEnd");
        Assert.Equal("End_lose", Play.Scene);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SkillAsksForACardAndDestroysIt()
    {
        GameManager gm = Play.Start(1);
        Play.Mana(5);
        CardModel shielder = Play.Enemy(23);
        Play.Enemy(22);
        Play.Summon(2);
        // Card 2's skill lists the enemy cards, with the first placed enemy (23) in the first
        // slot.
        Assert.Contains("cemeteryPanel/1: 一般M科学生", Play.Show());
        Play.Do("click cemeteryPanel/1");
        // Clicking an entry asks for confirmation and names the card with the enemy marker.
        Assert.Contains("YesNoPanel/Cardname: 敵の 一般M科学生", Play.Show());
        Play.Do("click Yes");
        // Yes destroys only the chosen card into the enemy cemetery and closes the panel.
        Assert.Equal(new[] { shielder }, gm.player_1.cemetery);
        Assert.Equal("一般E科学生", Assert.Single(gm.player_1.my_field).name);
        Assert.DoesNotContain("cemeteryPanel", Play.Show());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TanniCounterGrowsWhenKurotenAttacks()
    {
        GameManager gm = Play.Start(4);
        Play.CpuDeck(40);
        // Card 45 is summoned at the starting mana. After TurnEnd it attacks on the next turn, and
        // the attack must raise tanni from 0 to 1.
        Play.Summon(45);
        Play.Do("click TurnEnd");
        Play.Enemy(22);
        Play.Do("drag MonsterZone/1 EnemyField/1");
        Assert.Equal(1, gm.player_0.tanni);
        Assert.Contains("Tanni: 単位:1", Play.Show());
    }

    [Fact]
    public void ClickOnACardShowsItsInfoUntilTheMouseIsPressed()
    {
        Play.Start(1);
        GameObject card = Play.Give(5);
        // Clicking a card shows its name and skill text in the info panel. The mouse command must
        // hide it again.
        Play.Do("click " + Play.PathOf(card));
        string screen = Play.Show();
        Assert.Contains("CardInfoPanel/nameinfo: カード名: 武田先生", screen);
        Assert.Contains("CardInfoPanel/skilInfo: 自分の最大マナが10以上の時", screen);
        Play.Do("mouse");
        Assert.DoesNotContain("CardInfoPanel", Play.Show());
    }

    [Fact]
    public void CemeteryOpensWithTheDeadAndCloses()
    {
        GameManager gm = Play.Start(3);
        Play.Mana(5);
        Play.Summon(33);
        Play.Enemy(22);
        Play.Do("drag MonsterZone/1 EnemyField/1", "click Cemetery");
        Assert.Contains("cemeteryPanel/1: 遅起き", Play.Show());
        // While the cemetery panel is open, gm.buttun is not interactable. Close must restore it.
        Assert.False(gm.buttun.GetComponent<Button>().interactable);
        Play.Do("click Close");
        Assert.DoesNotContain("cemeteryPanel", Play.Show());
        Assert.True(gm.buttun.GetComponent<Button>().interactable);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EndScreensGoBackToTitle()
    {
        // End scenes are loaded straight away, without a game. The Title button on each must
        // return to title.
        Play.Do("load End_win");
        Assert.Contains("EndUI/Result: 勝利", Play.Show());
        Play.Do("click Title");
        Assert.Equal("title", Play.Scene);
        Play.Do("load End_lose", "click Title");
        Assert.Equal("title", Play.Scene);
    }

    [Fact]
    public void TitleButtonsLoadTheirScenes()
    {
        Play.Do("load title", "click Solo");
        Assert.Equal("maingame", Play.Scene);
        Play.Do("load title", "click Multi");
        Assert.Equal("matching", Play.Scene);
        // Disconnect ends the Photon connection started by the matching scene.
        Photon.Pun.PhotonNetwork.Disconnect();
    }

    [Fact]
    public void TitleCardSlidesToItsEndPoint()
    {
        Play.Do("load title");
        // The check runs right after the load command, so the title card must already sit at
        // EndPoint once Play.Do returns.
        Assert.Equal(GameObject.Find("EndPoint").transform.position, GameObject.Find("Card").transform.position);
    }
}
