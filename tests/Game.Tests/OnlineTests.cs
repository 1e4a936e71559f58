// Online play (match, no opponent, lobby room), then Photon's rules: a full room's join
// fails and the next index is tried, buffered RPCs reach a late joiner, a leaver's objects go. Each
// test starts the server stand-in on a free loopback port; this process is one player (its frames
// stepped in about real time while it waits), host processes (Host.dll) the others; Dispose stops all.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

public class OnlineTests
{
    const string Prefs = "gold int 200\nownedt0 int 1\n";
    static bool stepping;

    /// <summary>Lets time pass: this process's game runs a frame, if a scene was started here.</summary>
    static void Idle()
    {
        if (stepping) Play.Wait(1 / 60f);
        Thread.Sleep(10);
    }

    static void Until(Func<bool> done, float seconds, string what)
    {
        for (var clock = Stopwatch.StartNew(); !done() && clock.Elapsed.TotalSeconds < seconds;) Idle();
        Assert.True(done(), "timed out waiting for " + what);
    }

    /// <summary>`dotnet NAME.dll ARG` from beside the tests: lines to its input, its output kept.</summary>
    sealed class Proc : IDisposable
    {
        readonly Process p;
        readonly StringBuilder output = new StringBuilder(), errors = new StringBuilder();

        public Proc(string dll, string arg, params (string, string)[] env)
        {
            string dotnet = Environment.ProcessPath;
            if (Path.GetFileNameWithoutExtension(dotnet) != "dotnet") dotnet = Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet";
            var info = new ProcessStartInfo(dotnet) { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = AppContext.BaseDirectory };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, dll));
            info.ArgumentList.Add(arg);
            foreach (var (k, v) in env) info.Environment[k] = v;
            p = Process.Start(info);
            p.OutputDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
            p.ErrorDataReceived += (_, e) => { lock (errors) errors.AppendLine(e.Data); };
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
        }

        public string Output { get { lock (output) return output.ToString(); } }
        string Log { get { lock (errors) return errors.ToString(); } }
        public void Send(string line) { try { p.StandardInput.WriteLine(line); } catch (IOException) { } }

        public string Expect(string pattern)
        {
            for (var clock = Stopwatch.StartNew(); !Regex.IsMatch(Output, pattern) && clock.Elapsed.TotalSeconds < 15;) Idle();
            var m = Regex.Match(Output, pattern);
            Assert.True(m.Success, "no '" + pattern + "' in\n" + Output + Log);
            return m.Value;
        }

        /// <summary>The host's screen (`show`), asked again until it is as wanted.</summary>
        public string Screen(Func<string, bool> wanted, float seconds = 15)
        {
            string s = "";
            for (var clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < seconds;)
            {
                int from = Output.Length, seen = from;
                Send("show");
                for (var t = Stopwatch.StartNew(); t.ElapsedMilliseconds < 3000 && (Output.Length == from || Output.Length != seen);) { seen = Output.Length; Idle(); Idle(); }
                if (wanted(s = Output.Substring(from))) return s;
            }
            throw new Xunit.Sdk.XunitException("the host's screen is not as wanted:\n" + s + Log);
        }

        public void Dispose()
        {
            try { if (!p.HasExited) p.Kill(true); p.WaitForExit(5000); } catch (Exception) { }
            p.Dispose();
        }
    }

    /// <summary>The server (or, without one, a loopback port nobody listens on) and the hosts.</summary>
    sealed class Online : IDisposable
    {
        public readonly Proc server;
        readonly string address;
        readonly List<Proc> hosts = new List<Proc>();
        readonly List<string> files = new List<string>();

        public Online(bool withServer = true)
        {
            stepping = false;
            try
            {
                if (withServer)
                {
                    server = new Proc("PhotonServer.dll", "0");
                    address = server.Expect(@"127\.0\.0\.1:\d+");
                }
                else
                {
                    var free = new TcpListener(IPAddress.Loopback, 0);
                    free.Start();
                    address = free.LocalEndpoint.ToString();
                    free.Stop();
                }
            }
            catch { Dispose(); throw; }
        }

        /// <summary>A host process at the scene, on its own prefs file.</summary>
        public Proc Host(string scene)
        {
            string prefs = Path.GetTempFileName();
            files.Add(prefs);
            File.WriteAllText(prefs, Prefs);
            var host = new Proc("Host.dll", scene, ("PLAYERPREFS", prefs), ("PHOTON_SERVER", address));
            hosts.Add(host);
            return host;
        }

        /// <summary>The scene in this process, on a fresh start.</summary>
        public void Start(string scene)
        {
            Environment.SetEnvironmentVariable("PHOTON_SERVER", address);
            Play.Fresh(scene, f => File.WriteAllText(f, Prefs));
            stepping = true;
        }

        public void Dispose()
        {
            stepping = false;
            PhotonNetwork.Disconnect();
            Environment.SetEnvironmentVariable("PHOTON_SERVER", null);
            foreach (var h in hosts) h.Dispose();
            server?.Dispose();
            foreach (var f in files) File.Delete(f);
        }
    }

    static string Terrain(string screen) => Regex.Match(screen, @"^Terrain\d ", RegexOptions.Multiline).Value;
    static float X(string screen, string path)
    {
        var m = Regex.Match(screen, "^" + Regex.Escape(path) + @" \((-?[\d.]+),", RegexOptions.Multiline);
        return m.Success ? float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) : float.NaN;
    }
    static GameObject[] Players() => Engine.ActiveObjects().Where(g => g.name == "player(Clone)").ToArray();

    /// <summary>From the tank on turn (the left one) pulls down and left at 45°, as far as makes the
    /// rocket's path come down on the target, and lets go.</summary>
    static void Shoot(Tank target)
    {
        var muzzle = Tank.tankOnTurn.GetComponentInChildren<FireUpRocket>().transform;
        Play.Do("mouse 640 360", "down ControlArea");
        float Miss(float d)
        {
            Play.Do(FormattableString.Invariant($"mouse {640 - d} {360 - d}"));
            Vector2 from = muzzle.position + (muzzle.position - muzzle.parent.position).normalized * 0.5f;
            var path = muzzle.GetComponent<FireUpRocket>().GetProjectionPoints().Select(p => from + p).ToList();
            int i = path.FindIndex(p => p.x > target.transform.position.x);
            return i < 0 ? float.MaxValue : Math.Abs(path[i].y - target.transform.position.y);
        }
        float pull = Enumerable.Range(20, 70).Select(i => i * 2f).OrderBy(Miss).First();
        Miss(pull);
        Play.Do("up ControlArea");
    }

    [Fact]
    public void TwoPlayersMeetTradeAShotAndTheOneWhoStaysWinsTwiceTheStake()
    {
        using var o = new Online();
        var other = o.Host("Multiplayer");
        o.server.Expect("created");
        o.Start("Multiplayer");
        Assert.Contains("Search/Searching", Play.Screen);
        // The first in is the master: its tank is player 2's, on the right; player 1 starts.
        Until(() => Tank.tankOnTurn, 15, "the first turn");
        Tank me = Tank.tanks[0], him = Tank.tanks[1];
        Assert.True(me.GetComponent<PhotonView>().isMine && !him.GetComponent<PhotonView>().isMine);
        Assert.Equal(me, Tank.tankOnTurn);
        Assert.Equal(175, Player.gold);
        string terrain = Terrain(Play.Screen);
        var screen = other.Screen(s => s.Contains("\"Player 1 turn.\""));
        Assert.Equal(terrain, Terrain(screen));
        Assert.Single(Regex.Matches(screen, @"^Terrain\d ", RegexOptions.Multiline));

        Shoot(him);
        Until(() => him.hp < him.maxhp && Tank.tankOnTurn == him, 10, "the hit");
        Assert.Null(Play.Find("Weapon4")); // off turn, the weapon list is hidden
        PlayerPrefs.SetInt("ownedw2", 1); // nor is the other's tank aimed, whatever weapon it holds
        him.weaponindex = 2;
        Play.Do("down ControlArea");
        Assert.False(Control.instance.draging);
        other.Screen(s => s.Contains("\"Player 2 turn.\"") && X(s, "UI/Player2/HpBar") > 420);

        other.Send("quit");
        Until(() => Play.Find("Player1Wins"), 10, "the victory");
        Assert.Contains("Player1Wins/Title (0,60) text \"You win!\"", Play.Screen);
        Assert.Equal(225, Player.gold);
        Play.Wait(4.5f);
        Assert.False(PhotonNetwork.connected);
        Assert.Contains("Interstitial ad shown", MatchTests.MenuTaps("Player1Wins"));
    }

    [Fact]
    public void AloneForFifteenSecondsTheBotMatchStarts()
    {
        using var o = new Online();
        o.Start("Multiplayer");
        Until(() => PhotonNetwork.inRoom, 10, "the room");
        Play.Wait(13);
        Assert.Equal("Multiplayer", Engine.sceneName);
        Play.Wait(2.5f);
        Assert.Equal("PlayWithBot", Engine.sceneName);
    }

    [Fact]
    public void WithoutAServerTheSearchScreenStays()
    {
        using var o = new Online(withServer: false);
        o.Start("Multiplayer");
        Play.Wait(20);
        Assert.False(PhotonNetwork.connected);
        Assert.Contains("Search/Searching (0,60) text \"Searching for an opponent\\nplease wait\"", Play.Screen);
        Assert.DoesNotContain("ControlArea", Play.Screen);
        Play.Do("click Cancel");
        Assert.Equal("Menu", Engine.sceneName);
    }

    /// <summary>A host in the Lobby first, then this process.</summary>
    static Proc LobbyOfTwo(Online o)
    {
        var other = o.Host("Lobby");
        o.server.Expect("created Lobby");
        o.Start("Lobby");
        Until(() => Players().Length == 2, 10, "both players");
        return other;
    }

    [Fact]
    public void TheLobbyJoinsTheSharedRoomAndMakesItsPlayer()
    {
        using var o = new Online();
        LobbyOfTwo(o);
        Assert.Equal("Lobby", PhotonNetwork.room.name);
        Assert.Equal(2, PhotonNetwork.room.playerCount);
        Assert.Single(Players(), p => p.GetComponent<PhotonView>().isMine);
        Assert.False(PhotonNetwork.isMasterClient);
    }

    [Fact]
    public void ALeaversObjectsGoAndTheMasterPassesOn()
    {
        using var o = new Online();
        LobbyOfTwo(o).Send("quit");
        Until(() => Players().Length == 1 && PhotonNetwork.room.playerCount == 1, 10, "the leave");
        Assert.True(Players()[0].GetComponent<PhotonView>().isMine);
        Assert.True(PhotonNetwork.isMasterClient);
    }

    [Fact]
    public void AFullRoomsJoinFailsAndTheNextRoomIndexIsTried()
    {
        using var o = new Online();
        var first = o.Host("Multiplayer");
        o.server.Expect("created");
        o.Host("Multiplayer");
        // Once the match is on, the master hides room 0 from the lobby: only the join finds it full.
        first.Screen(s => s.Contains("\"Player 1 turn.\""));
        o.Start("Multiplayer");
        Until(() => PhotonNetwork.inRoom, 10, "a room");
        Assert.Empty(PhotonNetwork.GetRoomList());
        Assert.Equal("com.garsanor.clashoftanks.RoomIndex:1", PhotonNetwork.room.name);
        Assert.Equal(1, Play.Find("GameManager").GetComponent<PhotonMatchmaking>().roomIndex);
    }

    [Fact]
    public void BufferedRpcsReachALateJoiner()
    {
        using var o = new Online();
        o.Start("Multiplayer");
        Login.avatar = new Texture2D(128, 128);
        Until(() => PhotonNetwork.inRoom, 10, "the room");
        Play.Wait(0.5f);
        // Sent while alone in the room: the map (SetMap, AllBuffered) and the picture (SendId,
        // OthersBuffered) of the tank made then.
        string terrain = Terrain(Play.Screen);
        var screen = o.Host("Multiplayer").Screen(s => Regex.IsMatch(s, @"UI/Player2/Picture \S+ picture .*128x128"));
        Assert.Equal(terrain, Terrain(screen));
    }
}
