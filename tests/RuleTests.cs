/*
 * Checks the rules a solo game rests on: attack outcomes, what a summon needs, which attacks are
 * refused, repeated attacks and drawing from an empty deck. Each test starts its own game with
 * Play.Start, arranges cards through the Play helpers, sends typed drag and click commands, then
 * checks GameManager state, the Animator, the screen text from Play.Show and Host.Errors.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules that a solo game rests on.</summary>
public class RuleTests
{
    /// <summary>
    /// A -1 in attackerLeft or defenderLeft means that card must end in its owner's cemetery; any
    /// other value is the defence it keeps. In the second row the defender's defence is set to 9
    /// and must drop to 4, while attacker 35 survives with 3.
    /// </summary>
    [Theory]
    [InlineData(35, 22, 2, 3, -1)]
    [InlineData(35, 22, 9, 3, 4)]
    [InlineData(32, 31, 5, -1, 2)]
    public void AttackJudgeDestroysOrWearsDown(int attackerId, int defenderId, int defenderDefence, int attackerLeft, int defenderLeft)
    {
        GameManager gm = Play.Start(3);
        Play.Mana(5);
        CardController attacker = Play.Summon(attackerId);
        CardModel defender = Play.Enemy(defenderId);
        // The defence is set after the card is on the field, so the row's number replaces the
        // card's own value before the attack.
        defender.defence = defenderDefence;
        Play.Do("drag MonsterZone/1 EnemyField/1");
        Assert.Equal(attackerLeft < 0, gm.player_0.cemetery.Contains(attacker.model));
        Assert.Equal(defenderLeft < 0, gm.player_1.cemetery.Contains(defender));
        if (attackerLeft >= 0)
        {
            Assert.Equal(attackerLeft, attacker.model.defence);
            // A surviving attacker must be rotated, which marks that it has used its attack.
            Assert.True(attacker.GetComponent<Animator>().GetBool("isRotate"));
        }
        if (defenderLeft >= 0) Assert.Equal(defenderLeft, defender.defence);
        // Play.Start clears Host.Errors, so only errors raised during this test count.
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SummonNeedsManaYourTurnAndRoomOnTheField()
    {
        GameManager gm = Play.Start(4);
        GameObject costly = Play.Give(49);
        Play.Do("drag " + Play.PathOf(costly) + " MonsterZone");
        Assert.Equal(gm.playerHand, costly.transform.parent);
        // Card 49 was refused at the starting mana, and nothing was spent.
        Assert.Equal(1, gm.game_situation.Current_mana);

        Play.Mana(10);
        // With 10 mana but turn_player set to 1, the drag must still be refused. Turn 0 is
        // restored before the next step.
        gm.game_situation.turn_player = 1;
        Play.Do("drag " + Play.PathOf(costly) + " MonsterZone");
        Assert.Equal(gm.playerHand, costly.transform.parent);
        gm.game_situation.turn_player = 0;

        for (int i = 0; i < 5; i++) Play.Summon(45);
        GameObject sixth = Play.Give(45);
        Play.Do("drag " + Play.PathOf(sixth) + " MonsterZone");
        Assert.Equal(gm.playerHand, sixth.transform.parent);
        Assert.Equal(5, gm.player_0.my_field.Count);
        // Five summons of card 45 take 10 mana down to 5, so the refused sixth card cost nothing.
        Assert.Equal(5, gm.game_situation.Current_mana);
    }

    [Fact]
    public void AttacksAreRefusedToTheSummonSickShieldedAndPlayerShy()
    {
        GameManager gm = Play.Start(3);
        Play.Mana(10);
        CardController sick = Play.Summon(31);
        Play.Enemy(22);
        // Card 31 was summoned this turn. Both its drags are refused, so it stays at
        // MonsterZone/1, its attack count stays 0 and enemy 22 keeps defence 2.
        Play.Do("drag MonsterZone/1 EnemyField/1", "drag MonsterZone/1 EnemyPlayer");
        Assert.Equal(0, sick.model.now_att_count);
        Assert.Equal(2, gm.player_1.my_field[0].defence);

        CardController shy = Play.Summon(3);
        Play.Do("drag MonsterZone/2 EnemyPlayer");
        // The enemy keeps its starting 20 HP because card 3 may not attack the player.
        Assert.Equal(20, gm.player_1.player_hp);

        CardController fast = Play.Summon(33);
        Play.Enemy(23);
        // Card 33 can attack a player, but enemy card 23 on the field blocks the attack.
        Play.Do("drag MonsterZone/3 EnemyPlayer");
        Assert.Equal(20, gm.player_1.player_hp);
        Assert.Equal(0, fast.model.now_att_count);
        Assert.Contains("EnemyPlayer/HP: 20", Play.Show());
    }

    [Fact]
    public void ACardWithTwoAttacksHitsThePlayerBothTimes()
    {
        GameManager gm = Play.Start(3);
        Play.Mana(5);
        CardController card = Play.Summon(33);
        card.model.can_att_count = 2;
        Play.Do("drag MonsterZone/1 EnemyPlayer");
        // Each hit takes 2 HP: 20 to 18, then 16. The card only rotates once both attacks are
        // used.
        Assert.Equal(18, gm.player_1.player_hp);
        Assert.False(card.GetComponent<Animator>().GetBool("isRotate"));
        Play.Do("drag MonsterZone/1 EnemyPlayer");
        Assert.Equal(16, gm.player_1.player_hp);
        Assert.True(card.GetComponent<Animator>().GetBool("isRotate"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EmptyDeckSaysSo()
    {
        GameManager gm = Play.Start(1);
        gm.player_0.deck.Clear();
        // DrawCard is called directly, so there is no RunUntilIdle. The hand must stay at 4 cards:
        // three dealt plus the turn-one draw.
        gm.DrawCard(gm.playerHand, gm.player_0);
        Assert.Contains("Message: 山札がもうありません", Play.Show());
        Assert.Equal(4, gm.playerHand.childCount);
    }
}
