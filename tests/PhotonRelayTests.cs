using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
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

    class Peer
    {
        readonly StreamReader reader;
        readonly StreamWriter writer;

        public Peer(int port)
        {
            TcpClient tcp = new TcpClient("127.0.0.1", port);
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
    }

    [Fact]
    public void RelayKeepsRoomsAndPassesMessages()
    {
        Peer a = new Peer(relay.Port), b = new Peer(relay.Port), c = new Peer(relay.Port);
        Assert.Equal("ROOMS", b.Ask("LOBBY"));
        Assert.Equal("JOINED 1 R 2 1 1  1 Ana", a.Ask("CREATE R 2 1 Ana"));
        Assert.Equal("ROOMS R 1 2", b.Next());
        a.Ask("RPC B 3 S SetP1Name sAna", false);
        Assert.Equal("JOINED 0 R 2 2 1  1 Ana 2 Bob", b.Ask("RANDOM Bob"));
        Assert.Equal("RPC 1 3 S SetP1Name sAna", b.Next());
        Assert.Equal("ENTER 2 Bob", a.Next());
        Assert.Equal("RPC 1 4 S Hi i1 f0.5 b1", a.Ask("RPC O 4 S Hi i1 f0.5 b1", false) ?? b.Next());
        Assert.Equal("FAILED random ", c.Ask("RANDOM Cy"));
        Assert.Null(a.Ask("LEAVE", false));
        Assert.Equal("LEFT 1 2", b.Next());
        Assert.Equal("PONG 7", b.Ask("PING 7"));
        b.Ask("LEAVE", false);
    }

    [Fact]
    public void PlayersMeetInCharSelectAndLeavingEndsIt()
    {
        Start("TitleScreen", "Ana");
        Do("Space", "Return", "until scene NetVsLobby 5", "wait 1", "Return", "until scene NetVsCharSelect 10");

        string script = Path.GetTempFileName();
        File.WriteAllLines(script, new[] { "wait 0.3", "type Bob", "Space", "Return", "until scene NetVsLobby 5", "wait 1",
            "DownArrow", "wait 0.3", "Return", "wait 0.3", "Return", "until scene NetVsCharSelect 10", "wait 2", "quit" });
        ProcessStartInfo start = new ProcessStartInfo("dotnet");
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "host.dll"));
        start.ArgumentList.Add(script);
        start.Environment["PLAYERPREFS_PATH"] = script + ".prefs";
        start.RedirectStandardOutput = true;
        Process bob = Process.Start(start);

        List<string> lines = Do("until log p2_name: Bob 20", "until scene TitleScreen 20");
        string bobLines = bob.StandardOutput.ReadToEnd();
        bob.WaitForExit();
        PhotonNetwork.Disconnect();
        Assert.Contains("[text] p1_name: Ana", bobLines);
        Assert.True(Has(lines, "[text] p2_name: Bob"));
        Assert.Equal("TitleScreen", Engine.SceneName);
    }
}
