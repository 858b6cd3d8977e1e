using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scenes by its typed commands, and arranges cards where a test needs them.</summary>
public static class Play
{
    /// <summary>
    /// Counting from 1000 keeps these deck_ids apart from the 90+, 500+, 800, 801 and 900 that
    /// tests assign directly.
    /// </summary>
    static int nextDeckId = 1000;

    public static void Do(params string[] commands)
    {
        // Silences the commands' printed output.
        Host.Out = TextWriter.Null;
        foreach (string command in commands) Host.Run(command);
    }

    public static string Scene => SceneManager.GetActiveScene().name;

    public static GameManager Gm => GameManager.instance;

    /// <summary>A solo game with the deck button n, started from the choice scene.</summary>
    public static GameManager Start(int deck)
    {
        Host.Errors.Clear();
        Do("load choiceScene_solo", "click Deck" + deck, "click Avatar1", "click Start");
        Assert.Equal("maingame", Scene);
        return Gm;
    }

    /// <summary>Draws a card of this id through the game's DrawCard, from the top of the deck.</summary>
    public static GameObject Give(int id)
    {
        var model = new CardModel(id) { ally = true, deck_id = nextDeckId++ };
        // Inserting at the top makes DrawCard take exactly this card. RunUntilIdle lets the draw
        // finish before game_obj is read.
        Gm.player_0.deck.Insert(0, model);
        Gm.DrawCard(Gm.playerHand, Gm.player_0);
        Host.RunUntilIdle();
        return model.game_obj;
    }

    /// <summary>Puts a card of this id on the enemy's field as the CPU's SummonToField does.</summary>
    public static CardModel Enemy(int id)
    {
        var model = new CardModel(id) { ally = false, deck_id = nextDeckId++ };
        // The card is placed first and registered after, in the order the CPU's summon uses.
        Gm.CreateCard(model, Gm.enemyField);
        Gm.add_field_list(model);
        Host.RunUntilIdle();
        return model;
    }

    /// <summary>Draws a card of this id and drags it to the zone.</summary>
    public static GameObject Cast(int id, string zone)
    {
        GameObject card = Give(id);
        Do("drag " + PathOf(card) + " " + zone);
        return card;
    }

    public static CardController Summon(int id) => Cast(id, "MonsterZone").GetComponent<CardController>();

    /// <summary>The CPU's deck made of one card, so that its turn is known.</summary>
    public static void CpuDeck(int id)
    {
        Gm.player_1.deck = new List<CardModel>();
        for (int i = 0; i < 10; i++) Gm.player_1.deck.Add(new CardModel(id) { ally = false, deck_id = 500 + i });
    }

    public static void Mana(int mana)
    {
        Gm.game_situation.Default_mana = mana;
        // Default_mana is set first so the recovery refills to the new amount.
        Gm.RecoveryMana(mana);
    }

    /// <summary>The path of a card in its zone, as the commands name it.</summary>
    public static string PathOf(GameObject card)
    {
        Transform zone = card.transform.parent;
        int n = 0;
        // Counts only card children, 1-based. For example, a card that follows one non-card child
        // and two cards gives "Zone/3".
        foreach (Transform child in zone)
        {
            if (child.GetComponent<CardController>() != null) n++;
            if (child.gameObject == card) break;
        }
        return zone.name + "/" + n;
    }

    public static string Show() => Host.Show();
}
