using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The relay (stubs/PhotonServer), started on a free loopback port for these tests.
public class RelayFixture : IDisposable
{
    public readonly int Port;
    readonly Process relay;

    public RelayFixture()
    {
        string root = Path.GetDirectoryName(Path.GetDirectoryName(ThisFile()));
        ProcessStartInfo start = new ProcessStartInfo("dotnet");
        foreach (string arg in new[] { "run", "--project", Path.Combine(root, "stubs", "PhotonServer"),
            "--artifacts-path", Path.Combine(Path.GetTempPath(), "arena-relay"), "--", "--port", "0" })
        {
            start.ArgumentList.Add(arg);
        }
        start.RedirectStandardOutput = true;
        relay = Process.Start(start);
        string line;
        while ((line = relay.StandardOutput.ReadLine()) != null && !line.StartsWith("relay listening on"))
        {
        }
        Port = int.Parse(line.Substring(line.LastIndexOf(':') + 1));
    }

    static string ThisFile([CallerFilePath] string path = null)
    {
        return path;
    }

    public void Dispose()
    {
        relay.Kill(true);
    }
}

// Issue 7: the relay and the online side of the Photon stand-in.
public class PhotonRelayTests : Game, IClassFixture<RelayFixture>
{
    readonly RelayFixture relay;

    public PhotonRelayTests(RelayFixture relay)
    {
        this.relay = relay;
        Environment.SetEnvironmentVariable("PHOTON_SERVER", "127.0.0.1:" + relay.Port);
    }

    class Peer : IDisposable
    {
        readonly TcpClient tcp;
        readonly StreamReader reader;
        readonly StreamWriter writer;

        public Peer(int port)
        {
            tcp = new TcpClient("127.0.0.1", port);
            reader = new StreamReader(tcp.GetStream());
            writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true, NewLine = "\n" };
        }

        public string Ask(string line, bool answered = true)
        {
            writer.WriteLine(line.Replace(' ', '\t'));
            return answered ? reader.ReadLine().Replace('\t', ' ') : null;
        }

        public string Next()
        {
            return reader.ReadLine().Replace('\t', ' ');
        }

        // Reads until a line starting with that text comes.
        public string NextStarting(string start)
        {
            string line;
            while (!(line = Next()).StartsWith(start))
            {
            }
            return line;
        }

        // Closing the connection is leaving.
        public void Dispose()
        {
            tcp.Close();
        }
    }

    // Runs frames until the condition holds (false if it doesn't within that game time).
    static bool Until(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !condition(); i++)
        {
            Engine.Step();
        }
        return condition();
    }

    // Online from the title screen (name Ana saved): the lobby with Create room / Find room.
    List<string> ToLobby()
    {
        Start("TitleScreen", "Ana");
        return Do("Space", "Return", "until scene NetVsLobby 5", "until log CreateRoom.isOn = true 5");
    }

    // Job 1: connecting text, then Create room / Find room; Back returns to the title screen.
    [Fact]
    public void LobbyConnectsThenOffersCreateAndFind()
    {
        PhotonNetwork.Disconnect();
        Start("TitleScreen", "Ana");
        Do("Space", "Return");
        Assert.Equal("NetVsLobby", Engine.SceneName);
        Assert.True(PhotonNetwork.connecting);
        Assert.Contains("Canvas/connecting", Shown());
        // The lobby's frame before the relay's answer is handled (here the answer can come within a frame).
        GameObject.FindObjectOfType<LobbyScript>().Update();
        Assert.Contains("[text] connecting: ESTABLISHING CONNECTION TO SERVER", Lines);

        List<string> lines = Do("until log CreateRoom.isOn = true 5");
        Assert.True(PhotonNetwork.connected);
        Assert.Contains("[anim] JoinRoom.isOn = true", lines);
        Assert.DoesNotContain("Canvas/connecting", Shown());
        Do("Backspace", "wait 0.1");
        Assert.Equal("TitleScreen", Engine.SceneName);
        PhotonNetwork.Disconnect();
    }

    // Job 3: open rooms in one grid, full ones in the other, the "no rooms" text when there are
    // none; R refreshes, Up/Down select, Return joins as player 2. The creator leaving then sends
    // the joiner to the title screen (job 7).
    [Fact]
    public void FindRoomListsRefreshesSelectsAndJoins()
    {
        PhotonNetwork.Disconnect();
        ToLobby();
        Do("DownArrow", "wait 0.2", "Return", "wait 2.2");
        Assert.Contains("Canvas/roomAvailableTxt", Shown());

        using Peer xena = new Peer(relay.Port), yan = new Peer(relay.Port), zed = new Peer(relay.Port), wren = new Peer(relay.Port);
        xena.Ask("CREATE Xena 2 1 Xena");
        xena.Ask("SCENE NetVsCharSelect", false);
        yan.Ask("CREATE Full 2 1 Yan");
        zed.Ask("JOIN Full Zed");
        List<string> lines = Do("wait 2.2");
        Assert.True(Has(lines, "[text] RoomName: Xena") && Has(lines, "[text] RoomName: Full"));
        List<string> shown = Shown();
        Assert.Equal(1, shown.FindAll(p => p == "Canvas/RoomGrid/RoomButton(Clone)").Count);
        Assert.Equal(1, shown.FindAll(p => p == "Canvas/RoomGridFull/RoomButtonFull(Clone)").Count);
        Assert.DoesNotContain("Canvas/roomAvailableTxt", shown);

        wren.Ask("CREATE Wren 2 1 Wren");
        Assert.True(Has(Do("wait 0.2", "R", "wait 0.2"), "[text] RoomName: Wren"));
        Assert.Equal(2, Shown().FindAll(p => p == "Canvas/RoomGrid/RoomButton(Clone)").Count);

        LobbyScript lobby = GameObject.FindObjectOfType<LobbyScript>();
        Do("DownArrow", "wait 0.2", "DownArrow", "wait 0.2");
        Assert.Equal(2, lobby.roomSelected);
        Do("UpArrow", "wait 0.2");
        Assert.Equal(1, lobby.roomSelected);
        Assert.Equal("Xena", lobby.curSelected.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text);

        Do("Return", "until scene NetVsCharSelect 5", "wait 0.2");
        Assert.StartsWith("ENTER 2 ", xena.NextStarting("ENTER"));
        Assert.Equal("Xena", PhotonNetwork.room.name);
        Assert.True(GameplayController.instance.IsPlayer2());
        Assert.False(PhotonNetwork.isMasterClient);

        xena.Dispose();
        Do("until scene TitleScreen 5");
        Assert.Equal("TitleScreen", Engine.SceneName);
        PhotonNetwork.Disconnect();
    }

    // Job 3's random entry (and job 2): with no open room it creates one named after the player,
    // who is player 1 and waits; with an open room it joins it as player 2.
    [Fact]
    public void RandomEntryCreatesOrJoins()
    {
        PhotonNetwork.Disconnect();
        ToLobby();
        using Peer watcher = new Peer(relay.Port);
        watcher.Ask("LOBBY");
        Do("DownArrow", "wait 0.2", "Return", "wait 0.2", "Return", "until scene NetVsCharSelect 5", "wait 0.2");
        Assert.Equal("ROOMS Ana 1 2", watcher.NextStarting("ROOMS Ana"));
        Assert.True(GameplayController.instance.IsPlayer1());
        Assert.True(PhotonNetwork.isMasterClient);
        Assert.Contains("Canvas/waiting", Shown());

        Do("Backspace", "until scene NetVsLobby 5", "wait 0.2");
        using Peer xena = new Peer(relay.Port);
        xena.Ask("CREATE Xena 2 1 Xena");
        xena.Ask("SCENE NetVsCharSelect", false);
        Do("DownArrow", "wait 0.2", "Return", "wait 0.2", "Return", "until scene NetVsCharSelect 5", "wait 0.2");
        Assert.StartsWith("ENTER 2 ", xena.NextStarting("ENTER"));
        Assert.True(GameplayController.instance.IsPlayer2());
        PhotonNetwork.Disconnect();
    }

    // Ana (here) creates her room; a raw peer joins it as player 2 and the results scene loads.
    Peer ToResultsWithPeer(out int viewId)
    {
        ToLobby();
        Do("Return", "until scene NetVsCharSelect 5");
        Peer pete = new Peer(relay.Port);
        pete.Ask("JOIN Ana Pete");
        Do("wait 0.2");
        PhotonNetwork.LoadLevel("WinScreen");
        Do("wait 0.1");
        viewId = GameObject.FindObjectOfType<WinScreen>().GetComponent<PhotonView>().viewID;
        pete.Ask("RPC O " + viewId + " WinScreen connected", false);
        Do("wait 0.3");
        return pete;
    }

    // Job 6's rule: quit wins over character select, which wins over rematch; the master loads the
    // outcome (0 rematch, 1 character select, 2 quit).
    [Theory]
    [InlineData(0, 1, "NetVsCharSelect")]
    [InlineData(1, 2, "TitleScreen")]
    [InlineData(0, 0, "Level")]
    public void VotesFollowTheirPrecedence(int anaVote, int peteVote, string scene)
    {
        PhotonNetwork.Disconnect();
        int viewId;
        using Peer pete = ToResultsWithPeer(out viewId);
        for (int i = 0; i < anaVote; i++)
        {
            Do("DownArrow", "wait 0.2");
        }
        Do("Return", "wait 0.2");
        pete.Ask("RPC O " + viewId + " WinScreen EnterSelection i2 i" + peteVote, false);
        Do("until scene " + scene + " 5");
        Assert.Equal(scene, Engine.SceneName);
        PhotonNetwork.Disconnect();
    }

    // Job 7 during the fight: the other player leaving sends this one to the title screen.
    [Fact]
    public void LeavingMidMatchSendsTheOtherToTitle()
    {
        PhotonNetwork.Disconnect();
        ToLobby();
        Do("Return", "until scene NetVsCharSelect 5");
        using (Peer pete = new Peer(relay.Port))
        {
            pete.Ask("JOIN Ana Pete");
            PhotonNetwork.LoadLevel("Level");
            Do("wait 1");
            Assert.Equal("Level", Engine.SceneName);
        }
        Do("until scene TitleScreen 5");
        Assert.Equal("TitleScreen", Engine.SceneName);
        Assert.False(PhotonNetwork.inRoom);
        PhotonNetwork.Disconnect();
    }

    // A second game process running that command script, with its own PlayerPrefs; its output is
    // collected as it comes.
    static Process Client(List<string> output, params string[] script)
    {
        string file = Path.GetTempFileName();
        File.WriteAllLines(file, script);
        ProcessStartInfo start = new ProcessStartInfo("dotnet");
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "host.dll"));
        start.ArgumentList.Add(file);
        start.Environment["PLAYERPREFS_PATH"] = file + ".prefs";
        start.RedirectStandardOutput = true;
        Process p = Process.Start(start);
        p.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.Add(e.Data); };
        p.BeginOutputReadLine();
        return p;
    }

    static Vector3 ShownAt(List<string> lines, string path)
    {
        string line = lines.FindLast(l => l.StartsWith("[show] " + path + " ("));
        string[] v = line.Substring(line.LastIndexOf('(') + 1).TrimEnd(')').Split(", ");
        return new Vector3(float.Parse(v[0], System.Globalization.CultureInfo.InvariantCulture),
            float.Parse(v[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(v[2], System.Globalization.CultureInfo.InvariantCulture));
    }

    static bool ActiveNamed(string name, ColorID type)
    {
        foreach (GameObject go in Engine.Objects)
        {
            if (go.name == name && go.activeInHierarchy && go.GetComponent<Projectile>().type == type)
            {
                return true;
            }
        }
        return false;
    }

    // Jobs 2, 4 and 5 between this process (Ana, player 1) and a second game process (Bob,
    // player 2) through the relay: create and join, character select, the fight and its end.
    [Fact]
    public void TwoClientsSelectAndFight()
    {
        PhotonNetwork.Disconnect();
        ToLobby();
        Do("Return", "until scene NetVsCharSelect 5", "wait 0.2");
        Assert.Equal("Ana", PhotonNetwork.room.name);
        Assert.True(GameplayController.instance.IsPlayer1() && PhotonNetwork.isMasterClient);
        Assert.Contains("Canvas/waiting", Shown());

        List<string> bob = new List<string>();
        Process bobProcess = Client(bob, "wait 0.3", "type Bob", "Return", "Return", "until scene NetVsLobby 5",
            "until log CreateRoom.isOn = true 10", "DownArrow", "wait 0.3", "Return", "until log RoomName: Ana 5",
            "DownArrow", "wait 0.3", "Return", "until scene NetVsCharSelect 10",
            "until log p1_name: Ana 10", "wait 1.5", "show", "until log unchain.isRed = true 10",
            "DownArrow", "wait 0.3", "Return", "wait 0.3", "show", "until scene Level 20",
            "wait 1.6", "show", "hold 1 LeftArrow", "hold 0.5 A", "until log Tug balance: - 20", "wait 0.6", "show",
            "until scene WinScreen 30", "wait 0.5", "quit");
        try
        {
            // Job 4: each moves its own cursor and sees the other's; ready badges; P1 picks the map.
            List<string> select = Do("until log p2_name: Bob 30", "wait 0.1");
            NetVsCharSelect cs = GameObject.FindObjectOfType<NetVsCharSelect>();
            Assert.True(Has(select, "[anim] kseth.isBlue = true"));
            Do("Return", "wait 0.1");
            Assert.True(cs.p1Rdy.activeSelf);
            Do("wait 2.5", "Backspace", "wait 0.3", "RightArrow");
            Assert.True(Until(() => cs.p2Rdy.activeSelf, 10));
            Assert.True(Has(Lines, "[anim] kseth.isBlue = false"));
            Do("wait 1", "Return", "wait 0.3");
            Assert.True(cs.mapSelect.activeSelf);
            List<string> doors = Do("DownArrow", "wait 0.3", "Return", "until scene Level 20");
            Assert.True(Has(doors, "[sound] door_close"));

            // Job 5: each controls its own fighter; the other's moves, shots, bursts, hits and
            // coins, the enemies and the tug show on both.
            _Player ana = GameplayController.instance.GetP1(), bobs = GameplayController.instance.GetP2();
            Vector3 bobStart = bobs.transform.position;
            Do("hold 1 RightArrow", "hold 1 D");
            ana.AddExp(30);
            ana.AdjustLevel();
            Do("S", "wait 0.3");
            Assert.True(Until(() => ActiveNamed("XernokProj(Clone)", ColorID.BLUE), 5));
            Assert.True(Until(() => (bobs.transform.position - bobStart).magnitude > 1f, 5));
            // Enemies steer by the fighters' angles: Bob's fighter here keeps the angle of where he moved it.
            Assert.True((Math.anglePosition(bobs.angle, bobs.transform.position.y) - bobs.transform.position).magnitude < 0.01f);
            Assert.True(Until(() => GameObject.FindObjectOfType<_Enemy>() != null, 8));
            Do("wait 1");
            ana.RPCPlayerHit();
            Do("wait 1.5");
            Vector3 anaAt = ana.transform.position, bobAt = bobs.transform.position;
            GameplayController.instance.EndMatch();

            // Both load the results.
            Do("until scene WinScreen 10");
            Assert.Equal("WinScreen", Engine.SceneName);
            Assert.True(bobProcess.WaitForExit(20000));
            bobProcess.WaitForExit();

            List<string> level = bob.GetRange(bob.IndexOf("[scene] Level"), bob.IndexOf("[scene] WinScreen") - bob.IndexOf("[scene] Level"));
            Assert.Contains("[text] RoomName: Ana", bob);
            Assert.Contains("[text] p1_name: Ana", bob);
            Assert.Contains("[anim] unchain.isRed = true", bob);
            Assert.Contains("[show] Canvas/p1Rdy (0, 0, 0)", bob);
            Assert.Contains("[show] Canvas/p2Rdy (0, 0, 0)", bob);
            Assert.Contains("[sound] door_close", bob);
            Assert.Contains("[sound] level_cave", level);
            Assert.Contains(level, l => l.StartsWith("[show] UnchainedProj(Clone) "));
            Assert.Contains("[clip] body: Burst", level);
            Assert.Contains(level, l => l.StartsWith("[show] hLamp(Clone) ") || l.StartsWith("[show] sinLamp(Clone) "));
            Assert.Contains(level, l => l.StartsWith("[log] Tug weight: "));
            List<string> afterHit = level.Skip(level.FindLastIndex(l => l.StartsWith("[log] Tug balance: -"))).ToList();
            Assert.Contains(afterHit, l => l.StartsWith("[show] coin(Clone) "));
            Assert.DoesNotContain(afterHit, l => l.StartsWith("[show] Unchained(Clone)/body "));
            Assert.True((ShownAt(level, "Unchained(Clone)") - anaAt).magnitude < 0.01f);
            Assert.True((ShownAt(level, "Xernok(Clone)") - bobAt).magnitude < 0.01f);
            Assert.Contains("[scene] WinScreen", bob);
            Assert.DoesNotContain(bob, l => l.StartsWith("[error]") || l.StartsWith("[until]"));
            Assert.DoesNotContain(Lines, l => l.StartsWith("[error]") || l.StartsWith("[until]"));
        }
        finally
        {
            if (!bobProcess.HasExited)
            {
                bobProcess.Kill();
            }
            PhotonNetwork.Disconnect();
        }
    }
}
