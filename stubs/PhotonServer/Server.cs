// Stand-in for the Photon game server: lobbies' room lists, rooms, buffered and passed-on events, on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PhotonWire;

/// <summary>`dotnet run --project stubs/PhotonServer [-- PORT]` (default 5055; 0 picks a free port).
/// Each player is a connection with its own id; all state is behind one lock.</summary>
static class Server
{
    class Client
    {
        public int id;
        public NetworkStream stream;
        public string lobby;
        public Room room;
    }

    class Room
    {
        public string name, lobby;
        public int maxPlayers;
        public bool open, visible;
        public readonly List<Client> players = new List<Client>();
        public readonly List<(int sender, int[] views, byte[] body)> buffer = new List<(int, int[], byte[])>();
    }

    static readonly object gate = new object();
    static readonly List<Room> rooms = new List<Room>();
    static readonly List<Client> clients = new List<Client>();
    static int lastId, lastRoom;

    static void Main(string[] args)
    {
        // The server listens over TCP on the loopback address only, while a Photon server takes
        // UDP on port 5055 by default.
        var listener = new TcpListener(IPAddress.Loopback, args.Length > 0 ? int.Parse(args[0]) : 5055);
        listener.Start();
        Console.WriteLine("Game server listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        while (true)
        {
            var tcp = listener.AcceptTcpClient();
            tcp.NoDelay = true;
            new Thread(() => Serve(tcp)) { IsBackground = true }.Start();
        }
    }

    static void Serve(TcpClient tcp)
    {
        var c = new Client { stream = tcp.GetStream() };
        // Ids count connections across the whole server, so a player keeps one id in every room,
        // unlike Photon's actor numbers, which start at 1 in each room.
        lock (gate) { c.id = ++lastId; clients.Add(c); Send(c, "hello", c.id); }
        Console.WriteLine("Player " + c.id + " connected");
        try
        {
            object[] message;
            while ((message = Wire.Receive(c.stream)) != null) lock (gate) Handle(c, message);
        }
        catch (Exception e) { Console.WriteLine("Player " + c.id + ": " + e.Message); }
        lock (gate) { Leave(c); clients.Remove(c); }
        tcp.Close();
        Console.WriteLine("Player " + c.id + " disconnected");
    }

    static void Send(Client c, params object[] values)
    {
        try { Wire.Send(c.stream, values); } catch (Exception) { }
    }

    static void Others(Client c, params object[] values)
    {
        foreach (var p in c.room.players.Where(p => p != c)) Send(p, values);
    }

    static int[] Ints(object list) => ((object[])list).Cast<int>().ToArray();

    static void Handle(Client c, object[] m)
    {
        switch ((string)m[0])
        {
            case "lobby":
                c.lobby = (string)m[1];
                Send(c, "lobby", c.lobby, RoomList(c.lobby));
                break;
            case "room":
                Enter(c, (string)m[1], (string)m[2], (int)m[3], (bool)m[4], (bool)m[5], (string)m[6]);
                break;
            case "visible":
                if (c.room == null) break;
                c.room.visible = (bool)m[1];
                UpdateLobbies();
                break;
            case "ev":
                if (c.room == null) break;
                if ((bool)m[1]) c.room.buffer.Add((c.id, Ints(m[2]), (byte[])m[3]));
                Others(c, "ev", c.id, m[3]);
                break;
            case "destroy":
                if (c.room == null) break;
                int[] ids = Ints(m[1]);
                c.room.buffer.RemoveAll(b => b.views.Intersect(ids).Any());
                Others(c, "ev", c.id, m[2]);
                break;
        }
    }

    /// <summary>Create or join-or-create; a full or closed room fails a join, an existing name a create.</summary>
    static void Enter(Client c, string op, string name, int maxPlayers, bool open, bool visible, string lobby)
    {
        string kind = op == "create" ? "create" : "join";
        var room = rooms.FirstOrDefault(r => r.name == name);
        if (c.room != null) { Send(c, "failed", kind, 32767, "Already in a room"); return; }
        if (room != null && op == "create") { Send(c, "failed", kind, 32766, "A game with the specified id already exist."); return; }
        if (room != null && !room.open) { Send(c, "failed", kind, 32764, "Game closed"); return; }
        if (room != null && room.maxPlayers > 0 && room.players.Count >= room.maxPlayers) { Send(c, "failed", kind, 32765, "Game full"); return; }
        bool created = room == null;
        // An unnamed room is called room1, room2 and so on, unlike Photon, which makes up a unique
        // GUID-style name.
        if (created)
        {
            while (name == null || rooms.Any(r => r.name == name)) name = "room" + ++lastRoom;
            room = new Room { name = name, lobby = lobby, maxPlayers = maxPlayers, open = open, visible = visible };
            rooms.Add(room);
        }
        room.players.Add(c);
        c.room = room;
        c.lobby = null;
        Console.WriteLine("Player " + c.id + (created ? " created " : " joined ") + room.name);
        Send(c, "joined", room.name, created, room.players[0].id, room.players.Count, room.visible);
        foreach (var b in room.buffer) Send(c, "ev", b.sender, b.body);
        Others(c, "players", room.players.Count, room.players[0].id);
        UpdateLobbies();
    }

    /// <summary>A player who left or dropped: its buffered events go, the others hear of it, an empty room is removed.</summary>
    static void Leave(Client c)
    {
        var room = c.room;
        if (room == null) return;
        c.room = null;
        room.players.Remove(c);
        room.buffer.RemoveAll(b => b.sender == c.id);
        if (room.players.Count == 0) rooms.Remove(room);
        foreach (var p in room.players) Send(p, "left", c.id, room.players.Count, room.players[0].id);
        UpdateLobbies();
    }

    static object[] RoomList(string lobby) =>
        rooms.Where(r => r.lobby == lobby && r.visible).Select(r => (object)new object[] { r.name, r.players.Count }).ToArray();

    static void UpdateLobbies()
    {
        foreach (var c in clients.Where(c => c.lobby != null && c.room == null)) Send(c, "lobby", c.lobby, RoomList(c.lobby));
    }
}
