using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>The card assets that CardModel loads, as the decks and the skills use them.</summary>
public class CardDataTests
{
    /// <summary>The whole deck of the player's chosen deck button, as create_deck_id dealt it.</summary>
    static List<CardModel> Deck(int button)
    {
        GameManager gm = Play.Start(button);
        var all = new List<CardModel>(gm.player_0.deck);
        all.AddRange(gm.player_0.my_hand);
        // Deck and hand together must be the whole 40-card deck, with an opening hand of 4.
        Assert.Equal(40, all.Count);
        Assert.Equal(4, gm.playerHand.childCount);
        Assert.Contains("Hand/1: " + gm.player_0.my_hand[0].name + " / " + gm.player_0.my_hand[0].cost, Play.Show());
        Assert.Equal(40, gm.player_1.deck.Count);
        return all;
    }

    static List<CardModel> Find(bool monster, bool item, bool spell, string name, List<CardModel> list) =>
        Play.Gm.serch_list_of_limit(monster, item, spell, false, null, false, false, name, list);

    [Fact]
    public void EveryDeckStartsAndHoldsWhatItsSkillsSearchFor()
    {
        List<CardModel> teachers = Deck(1);
        Assert.True(Play.Gm.search_card_in_deck("エナジードリンク", new player_class { deck = teachers }).isSpell);
        // Distinct because the deck may hold several copies, so only ids 9 and 10 are expected to
        // match "エナジー".
        Assert.Equal(new[] { 9, 10 }, Find(false, false, true, "エナジー", teachers).Select(c => c.cardID).Distinct().OrderBy(id => id));
        Assert.NotEmpty(Find(true, false, false, null, teachers));

        List<CardModel> students = Deck(2);
        Assert.NotEmpty(Find(false, true, false, "高専病", students));
        Assert.NotEmpty(Find(false, true, false, null, students));
        Assert.NotEmpty(Find(true, true, true, "A科", students));
        Assert.NotEmpty(Find(true, false, false, "学生", students));

        Deck(3);
        Deck(4);
        Assert.Equal("一般E科学生", Find(true, false, false, null, new List<CardModel> { new CardModel(22) })[0].name);
        Assert.Equal("一般M科学生", Find(true, false, false, null, new List<CardModel> { new CardModel(23) })[0].name);
        // Both names contain "点", and the result keeps the list's order.
        Assert.Equal(new[] { "黒点", "赤点" }, Find(true, false, false, "点", new List<CardModel> { new CardModel(45), new CardModel(46) }).ConvertAll(c => c.name));
        // Ids 4, 39 and 48 must all count as items.
        Assert.Equal(3, Find(false, true, false, null, new List<CardModel> { new CardModel(4), new CardModel(39), new CardModel(48) }).Count);
        Assert.Contains("カフェイン", new CardModel(39).name);
    }
}
