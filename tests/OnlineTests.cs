using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using Photon.Pun;
using UnityEngine;
using Xunit;

/// <summary>Online play over the Photon stand-in; the test plays the other copy of the game.</summary>
public class OnlineTests : IDisposable
{
    TcpClient peer;
    StreamReader reader;
    StreamWriter writer;
    readonly int port;

    public OnlineTests()
    {
        // Port 0 lets the OS pick a free port. The probe is stopped so the game or the test can
        // bind that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        PhotonNetwork.PhotonServerSettings.AppSettings.Port = port;
    }

    public void Dispose()
    {
        peer?.Close();
        PhotonNetwork.Disconnect();
    }

    void Link(TcpClient client)
    {
        peer = client;
        reader = new StreamReader(client.GetStream(), Encoding.UTF8);
        writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
        // A read then throws after 5 seconds instead of hanging when the game never sends.
        client.ReceiveTimeout = 5000;
    }

    void Send(string method, params object[] args) => writer.WriteLine(JsonSerializer.Serialize(new object[] { method, args }));

    JsonElement Receive(string method)
    {
        // Skips every other RPC until the named one and returns its argument array.
        while (true)
        {
            JsonElement message = JsonDocument.Parse(reader.ReadLine()).RootElement;
            if (message[0].GetString() == method) return message[1];
        }
    }

    static void Until(Func<bool> done)
    {
        var clock = Stopwatch.StartNew();
        // The game only handles incoming messages while frames run, so each poll pumps the host.
        // The final assert reports a timeout after 10 seconds.
        while (!done() && clock.ElapsedMilliseconds < 10000)
        {
            Thread.Sleep(10);
            Host.RunUntilIdle();
        }
        Assert.True(done());
    }

    /// <summary>The game joins the room that the test made; the test plays Carol (avatar 1).</summary>
    GameManager JoinCarolsRoom()
    {
        // The listener must exist before Start is clicked, so the game's JoinRandomRoom finds it
        // and joins as the non-master.
        var room = new TcpListener(IPAddress.Loopback, port);
        room.Start();
        Host.Errors.Clear();
        Play.Do("load choiceScene_multi", "type Name Bob", "click Deck3", "click Avatar2", "click Start");
        Assert.Equal("matching", Play.Scene);
        Link(room.AcceptTcpClient());
        room.Stop();
        JsonElement profile = Receive("receive_profile");
        Assert.Equal("Bob", profile[0].GetString());
        // Avatar 2 comes from the "click Avatar2" above.
        Assert.Equal(2, profile[1].GetInt32());
        // Until this reply arrives, the game stays in the matching scene.
        Send("receive_profile", "Carol", 1);
        Until(() => Play.Scene == "maingame");
        return Play.Gm;
    }

    [Fact]
    public void TwoPlayersPlayEachOther()
    {
        GameManager gm = JoinCarolsRoom();
        Assert.True(gm.is_online);
        Assert.Equal(40, Receive("receive_enemy_info")[0].GetArrayLength());
        string screen = Play.Show();
        Assert.Contains("EnemyNamePanel/EnemyName: Carol", screen);
        Assert.Contains("EnemyPlayer: [girl]", screen);
        Assert.Contains("WhoTurn: 敵のターン", screen);

        // The joiner starts on the enemy's turn, so the test moves first.
        Send("receive_enemy_info", new[] { 22, 23 }, new[] { 0, 1 });
        Send("receive_field", 22, 7, 1, 2, "playerField", false);
        Until(() => gm.player_1.my_field.Count == 1);
        screen = Play.Show();
        Assert.Contains("EnemyField/1: 一般E科学生 / 1 / 1 / 2", screen);
        Assert.Contains("BattleInfo: 敵が一般E科学生を使用しました", screen);
        Assert.Equal(2, gm.player_1.deck.Count);
        Send("receive_turn_end");
        // After the enemy's turn ends, the game's turn starts with 1 mana.
        Until(() => gm.game_situation.turn_player == 0 && gm.game_situation.Current_mana == 1);

        GameObject card = Play.Give(33);
        Play.Do("drag " + Play.PathOf(card) + " MonsterZone");
        JsonElement summon = Receive("receive_field");
        Assert.Equal(33, summon[0].GetInt32());
        Assert.Equal("playerField", summon[4].GetString());
        Play.Do("drag MonsterZone/1 EnemyPlayer");
        Receive("receive_player_att_anim");
        JsonElement hp = Receive("receive_players_hp");
        Assert.Equal(new[] { 19, 18 }, new[] { hp[0].GetInt32(), hp[1].GetInt32() });
        Play.Do("click TurnEnd");
        Receive("receive_turn_end");
        Assert.Equal(1, gm.game_situation.turn_player);

        // The test declares its loss. The game shows End_win and answers with receive_win_flag.
        Send("receive_lose_flag");
        Until(() => Play.Scene == "End_win");
        Receive("receive_win_flag");
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheCopyThatWaitsCantEndTheTurn()
    {
        GameManager gm = JoinCarolsRoom();
        Play.Do("click TurnEnd");
        // The joiner does not hold the turn, so clicking TurnEnd changes nothing.
        Assert.Equal(1, gm.game_situation.turn_player);
        Assert.Contains("WhoTurn: 敵のターン", Play.Show());
    }

    [Fact]
    public void HittingYourselfAtHpZeroLoses()
    {
        GameManager gm = JoinCarolsRoom();
        Send("receive_turn_end");
        Until(() => gm.game_situation.turn_player == 0);
        gm.player_0.player_hp = 0;
        Play.Mana(3);
        // With HP at 0, this summon makes the game send receive_lose_flag. End_lose follows only
        // after the win flag answers.
        Play.Summon(31);
        Receive("receive_lose_flag");
        Send("receive_win_flag");
        Until(() => Play.Scene == "End_lose");
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheRoomsMakerStartsAndSeesTheOthersMoves()
    {
        // No listener is set up, so the game's join fails and it creates the room as master on the
        // port.
        Play.Do("load choiceScene_multi", "click Deck1", "click Avatar1", "click Start");
        var joiner = new TcpClient();
        // The test joins, and as the joiner it sends its profile first.
        joiner.Connect(IPAddress.Loopback, port);
        Link(joiner);
        Send("receive_profile", "Dan", 2);
        Until(() => Play.Scene == "maingame");
        // No name was typed, so the game sends its default name.
        Assert.Equal("プレイヤー0", Receive("receive_profile")[0].GetString());
        GameManager gm = Play.Gm;
        Assert.Equal(0, gm.game_situation.turn_player);
        Assert.Equal(1, gm.game_situation.Current_mana);

        Send("receive_field", 31, 4, 3, 5, "playerField", false);
        Send("receive_players_hp", 17, 12);
        Until(() => gm.player_1.my_field.Count == 1 && gm.player_0.player_hp == 12);
        string screen = Play.Show();
        Assert.Contains("Player/HP: 12", screen);
        Assert.Contains("EnemyPlayer/HP: 17", screen);

        Send("receive_card_state", 31, 4, true, 6, 2);
        Until(() => gm.player_1.my_field[0].power == 6);
        Assert.Contains("EnemyField/1: 睡眠打破 / 3 / 6 / 2", Play.Show());
        Assert.False(Host.Find("EnemyField/1").GetComponent<Animator>().GetBool("isRotate"));

        Send("receive_field", 31, 4, 3, 5, "playerField", true);
        Until(() => gm.player_1.my_field.Count == 0);
        Play.Do("wait 2");
        Assert.DoesNotContain("EnemyField/1", Play.Show());

        // Zone names are from the sender's side. Its PlayerItemZone shows here as EnemyItemZone,
        // even while this side's own item zone holds five.
        for (int i = 0; i < 5; i++) gm.CreateCard(new CardModel(12) { ally = true, deck_id = 90 + i }, gm.PlayerItemZone);
        Send("receive_field", 12, 8, 0, 0, "PlayerItemZone", false);
        Until(() => gm.player_1.my_field.Count == 1);
        Assert.Contains("EnemyItemZone/1: 高専病", Play.Show());

        // Closing the link makes the stub raise OnPlayerLeftRoom, which should send the game to
        // the title.
        joiner.Close();
        Until(() => Play.Scene == "title");
    }
}
