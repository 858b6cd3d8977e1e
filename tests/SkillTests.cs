/*
 * Tests spells, items and skills that pick or find cards. Each test starts a game, sets mana, and
 * places cards straight into decks, cemeteries or zones through the player models. It then casts
 * by dragging to SpellPanel, ItemZone or MonsterZone, and answers skill prompts by clicking
 * cemeteryPanel entries and Yes or No. Tests that click TurnEnd first call Play.CpuDeck so the
 * CPU's turn only has a known card to play.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Spells, items and the skills that pick cards.</summary>
public class SkillTests
{
    [Fact]
    public void SpellCastFromTheHandGoesToTheCemetery()
    {
        GameManager gm = Play.Start(1);
        GameObject spell = Play.Cast(9, "SpellPanel");
        // The spell's GameObject is destroyed once it resolves. Unity's overloaded == reports a
        // destroyed object as null, while Assert.Null checks the bare reference and would fail.
        Assert.True(spell == null);
        Assert.Equal(0, gm.game_situation.Current_mana);
        // Starting from the opening mana, card 9 must leave current mana at 0 and default mana at
        // 2.
        Assert.Equal(2, gm.game_situation.Default_mana);
        Assert.Equal("エナジードリンク", Assert.Single(gm.player_0.cemetery).name);
        Assert.Empty(gm.player_0.my_field);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ItemStaysInItsZoneAndItsTurnSkillRuns()
    {
        GameManager gm = Play.Start(4);
        Play.CpuDeck(40);
        Play.Mana(2);
        GameObject item = Play.Cast(56, "ItemZone");
        // The item stays parented to the item zone, unlike a spell. Its turn skill has not yet
        // added to tanni.
        Assert.Equal(gm.PlayerItemZone, item.transform.parent);
        Assert.Equal(0, gm.player_0.tanni);
        // After TurnEnd the CPU plays and the turn comes back. By then the item's turn skill must
        // have raised tanni from 0 to 1, and the item must still be on the field list.
        Play.Do("click TurnEnd");
        Assert.Equal(gm.PlayerItemZone, item.transform.parent);
        Assert.Contains(item.GetComponent<CardController>().model, gm.player_0.my_field);
        Assert.Equal(1, gm.player_0.tanni);
        Assert.Contains("ItemZone/1: 履修登録", Play.Show());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ZonesTakeOnlyTheirKind()
    {
        GameManager gm = Play.Start(1);
        Play.Mana(10);
        GameObject monster = Play.Give(3);
        // The monster is offered to both wrong zones and the spell to the monster zone. Every drag
        // must be refused, and mana must stay at 10, which shows no cost was taken.
        Play.Do("drag " + Play.PathOf(monster) + " SpellPanel", "drag " + Play.PathOf(monster) + " ItemZone");
        GameObject spell = Play.Give(9);
        Play.Do("drag " + Play.PathOf(spell) + " MonsterZone");
        Assert.Equal(gm.playerHand, monster.transform.parent);
        Assert.Equal(gm.playerHand, spell.transform.parent);
        Assert.Equal(10, gm.game_situation.Current_mana);
    }

    [Fact]
    public void StudentsGainOnlyWithTheIllnessOnTheField()
    {
        GameManager gm = Play.Start(2);
        Play.Mana(10);
        gm.player_0.cemetery.Add(new CardModel(22));
        gm.player_0.deck.Insert(0, new CardModel(12) { ally = true, deck_id = 800 });
        // The count is taken after card 12 was put on top, so the later drop of one means card 12
        // was the card drawn.
        int deck = gm.player_0.deck.Count;
        // With no card 12 on the field, card 19 stays 2/3, card 22 stays 1/2 and nothing is drawn.
        CardModel plain19 = Play.Summon(19).model, plain22 = Play.Summon(22).model;
        Assert.Equal(new[] { 2, 3, 1, 2 }, new[] { plain19.power, plain19.defence, plain22.power, plain22.defence });
        Assert.Equal(deck, gm.player_0.deck.Count);

        // CreateCard puts card 12 in the item zone without calling add_field_list.
        gm.CreateCard(new CardModel(12) { ally = true, deck_id = 801 }, gm.PlayerItemZone);
        CardModel ill19 = Play.Summon(19).model, ill22 = Play.Summon(22).model;
        // With card 12 in the item zone, card 19 goes from 2/3 to 3/4 and card 22 from 1/2 to 2/4.
        // One card is drawn, and the newest card in hand is card 12 from the top of the deck.
        Assert.Equal(new[] { 3, 4, 2, 4 }, new[] { ill19.power, ill19.defence, ill22.power, ill22.defence });
        Assert.Equal(deck - 1, gm.player_0.deck.Count);
        Assert.Equal(12, gm.player_0.my_hand[gm.player_0.my_hand.Count - 1].cardID);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RedBlueDrawsAMonsterAndZuneASpell()
    {
        GameManager gm = Play.Start(1);
        Play.Mana(10);
        // Cards 39, 9 and 3 go on top of the deck in that order. Cast first draws its own card
        // from above them.
        gm.player_0.deck.InsertRange(0, new[] { new CardModel(39), new CardModel(9), new CardModel(3) });
        Play.Cast(37, "SpellPanel");
        // Card 37 must put card 3 last in the hand. Card 38 then puts card 9 there.
        Assert.Equal(3, gm.player_0.my_hand[gm.player_0.my_hand.Count - 1].cardID);
        Play.Cast(38, "SpellPanel");
        Assert.Equal(9, gm.player_0.my_hand[gm.player_0.my_hand.Count - 1].cardID);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SkillsThatFindNothingInTheDeckStillFinish()
    {
        GameManager gm = Play.Start(1);
        Play.CpuDeck(40);
        Play.Mana(10);
        // With no monsters left in the deck, card 37's search finds nothing.
        gm.player_0.deck.RemoveAll(card => card.isMonster);
        Play.Cast(37, "SpellPanel");
        Assert.Equal(37, Assert.Single(gm.player_0.cemetery).cardID);
        // The expected mana uses the cost of the card in the cemetery, so this holds whatever card
        // 37 costs.
        Assert.Equal(10 - gm.player_0.cemetery[0].cost, gm.game_situation.Current_mana);
        Play.Cast(4, "ItemZone");
        // The deck is emptied so that the next turn's draw has nothing to take. The loop must
        // still hand the turn back to player 0.
        gm.player_0.deck.Clear();
        Play.Do("click TurnEnd");
        Assert.Equal(0, gm.game_situation.turn_player);
        Assert.Contains("WhoTurn: あなたのターン", Play.Show());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void StrategicStudyRevivesAMonsterFromTheCemetery()
    {
        GameManager gm = Play.Start(3);
        Play.Mana(10);
        // This card is placed straight into the cemetery, so spell 40 has a monster to revive.
        var dead = new CardModel(31) { ally = true, deck_id = 900 };
        gm.player_0.cemetery.Add(dead);
        Play.Enemy(22);
        Play.Cast(40, "SpellPanel");
        Assert.Contains("cemeteryPanel/1: 睡眠打破", Play.Show());
        // The first cemetery entry is chosen and confirmed. It must land at MonsterZone/1 and join
        // my_field, leaving only the spell in the cemetery.
        Play.Do("click cemeteryPanel/1", "click Yes");
        Assert.Contains("MonsterZone/1: 睡眠打破", Play.Show());
        Assert.Contains(dead, gm.player_0.my_field);
        Assert.Equal("戦略的内職", Assert.Single(gm.player_0.cemetery).name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheTurnAfterTheScareStillDraws()
    {
        GameManager gm = Play.Start(2);
        Play.CpuDeck(40);
        Play.Mana(6);
        Play.Cast(17, "SpellPanel");
        Assert.Empty(gm.player_0.my_field);
        int hand = gm.playerHand.childCount;
        Play.Do("click TurnEnd");
        // After spell 17, the player's next turn must still draw exactly one card.
        Assert.Equal(hand + 1, gm.playerHand.childCount);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void InternDestroysTheEnemyFieldIntoTheEnemysCemetery()
    {
        GameManager gm = Play.Start(3);
        Play.Mana(5);
        CardModel enemy = Play.Enemy(22);
        Play.Cast(41, "SpellPanel");
        // Card 41 takes the player from 20 to 14 HP. The destroyed enemy must go to player_1's
        // cemetery, not the caster's.
        Assert.Equal(14, gm.player_0.player_hp);
        Assert.Equal(new[] { enemy }, gm.player_1.cemetery);
        Assert.Empty(gm.player_1.my_field);
        Assert.Equal("インターン", Assert.Single(gm.player_0.cemetery).name);
    }

    [Fact]
    public void NoThenYesOnAnotherCardTakesTheSecond()
    {
        GameManager gm = Play.Start(1);
        Play.Mana(5);
        CardModel first = Play.Enemy(23);
        CardModel second = Play.Enemy(31);
        Play.Cast(2, "MonsterZone");
        // Card 2's skill lists the enemies. Declining the first and then confirming the second
        // must destroy only the second and leave the first on the field.
        Play.Do("click cemeteryPanel/1", "click No", "click cemeteryPanel/2", "click Yes");
        Assert.Equal(new[] { second }, gm.player_1.cemetery);
        Assert.Equal(new[] { first }, gm.player_1.my_field);
        Assert.Empty(Host.Errors);
    }
}
