// Stand-in for PUN's PhotonNetwork: a TCP client of the server stand-in (stubs/PhotonServer) at PHOTON_SERVER.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using PhotonWire;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>Messages arrive on a background thread and are handled on the main thread each frame by
/// a hidden kept object; callbacks go by name to the scripts. Disconnect clears all state.</summary>
public static class PhotonNetwork
{
    class Connection
    {
        public TcpClient tcp;
        public NetworkStream stream;
        public readonly ConcurrentQueue<object[]> inbox = new ConcurrentQueue<object[]>();
    }

    /// <summary>An object made by Instantiate here or elsewhere: its owner and view ids.</summary>
    class Spawned
    {
        public int owner;
        public int[] ids;
        public GameObject go;
    }

    static Connection conn;
    static PhotonHandler handler;
    static Room currentRoom;
    static RoomInfo[] roomList = new RoomInfo[0];
    static readonly List<Spawned> spawned = new List<Spawned>();
    static bool ready, pending, lobbyPending, warned;
    static string lobbyName;
    static int masterId, lastView;
    static float serializeTimer;
    internal static int localId = -1;

    public static bool autoJoinLobby = true;
    /// <summary>
    /// Nothing in this class sends playerName to the server, so other clients never learn it,
    /// unlike PUN, which passes it on to the room.
    /// </summary>
    public static string playerName = "";

    public static bool connected { get { Ensure(); return conn != null; } }
    public static bool connectedAndReady => connected && ready;
    public static Room room { get { Ensure(); return currentRoom; } }
    public static bool inRoom => room != null;
    public static bool insideLobby { get; private set; }
    public static bool isMasterClient => inRoom && masterId == localId;
    public static RoomInfo[] GetRoomList() => roomList.ToArray();

    /// <summary>Connects to the server; without one it stays disconnected.</summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (conn != null) return false;
        string address = Environment.GetEnvironmentVariable("PHOTON_SERVER");
        if (string.IsNullOrEmpty(address)) address = "127.0.0.1:5055";
        int colon = address.LastIndexOf(':');
        var c = new Connection { tcp = new TcpClient { NoDelay = true } };
        try
        {
            // This blocks the calling thread for up to three seconds, unlike PUN, whose connect
            // returns at once and reports the outcome through callbacks.
            if (!c.tcp.ConnectAsync(address.Substring(0, colon), int.Parse(address.Substring(colon + 1))).Wait(3000))
                throw new TimeoutException("no answer");
            c.stream = c.tcp.GetStream();
        }
        catch (Exception e)
        {
            c.tcp.Dispose();
            if (!warned) Debug.LogWarning("No game server at " + address + ": " + (e.InnerException ?? e).Message);
            warned = true;
            return false;
        }
        conn = c;
        new Thread(() =>
        {
            object[] message;
            try { while ((message = Wire.Receive(c.stream)) != null) c.inbox.Enqueue(message); }
            catch (Exception) { }
            c.inbox.Enqueue(new object[] { "closed" });
        }) { IsBackground = true }.Start();
        Ensure();
        return true;
    }

    public static bool JoinLobby(TypedLobby lobby)
    {
        if (!connectedAndReady || pending || lobbyPending || currentRoom != null) return false;
        lobbyPending = true;
        Send("lobby", lobby?.name ?? "");
        return true;
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions options, TypedLobby lobby) => RoomRequest("joinOrCreate", roomName, options, lobby);
    public static bool CreateRoom(string roomName, RoomOptions options, TypedLobby lobby) => RoomRequest("create", roomName, options, lobby);

    /// <summary>Only one join or create at a time, and none while in a room.</summary>
    static bool RoomRequest(string op, string roomName, RoomOptions options, TypedLobby lobby)
    {
        if (!connectedAndReady || pending || currentRoom != null) return false;
        pending = true;
        options = options ?? new RoomOptions();
        Send("room", op, roomName, options.maxPlayers, options.isOpen, options.isVisible, lobby?.name ?? lobbyName ?? "");
        return true;
    }

    internal static void SendVisible(bool visible)
    {
        if (currentRoom != null) Send("visible", visible);
    }

    /// <summary>Makes the prefab here with new view ids owned by this player; the server hands it on
    /// (buffered) to the other players in the room.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data = null)
    {
        // The group argument is ignored in this stub; PUN uses it for interest groups.
        if (!inRoom) { Debug.LogError("PhotonNetwork.Instantiate of " + prefabName + " needs a room."); return null; }
        int[] ids = null;
        GameObject go = Spawn(prefabName, position, rotation, localId, ref ids, data);
        if (go) SendEvent(true, ids, "I", prefabName, Box(ids), position, rotation, data);
        return go;
    }

    static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, int owner, ref int[] ids, object[] data)
    {
        var prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
        if (!prefab) { Debug.LogError("No prefab named " + prefabName + " to instantiate."); return null; }
        var go = (GameObject)Object.Instantiate(prefab, position, rotation);
        var views = go.GetComponentsInChildren<PhotonView>(true);
        if (ids == null) ids = views.Select(v => owner * 1000 + ++lastView).ToArray();
        for (int i = 0; i < views.Length && i < ids.Length; i++)
        {
            views[i].viewID = ids[i];
            views[i].ownerId = owner;
            views[i].instantiationData = data;
        }
        spawned.Add(new Spawned { owner = owner, ids = ids, go = go });
        var info = new PhotonMessageInfo();
        foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>()) Engine.Send(mb, "OnPhotonInstantiate", info);
        return go;
    }

    /// <summary>Removes an object made by Instantiate here and everywhere else.</summary>
    public static void Destroy(GameObject go)
    {
        // Any client may remove any object here, unlike PUN, which lets only the owner or the
        // master client do so; an object not made by Instantiate is simply destroyed locally,
        // where PUN logs an error instead.
        if (!go) return;
        var entry = spawned.FirstOrDefault(s => s.go == go);
        if (entry != null)
        {
            spawned.Remove(entry);
            if (currentRoom != null) Send("destroy", Box(entry.ids), Wire.Pack(new object[] { "D", Box(entry.ids) }));
        }
        Object.Destroy(go);
    }

    /// <summary>Calls the [PunRPC] method of that name on the view's object: here at once for All,
    /// on the other players' same view through the server.</summary>
    public static void RPC(PhotonView view, string methodName, PhotonTargets target, bool encrypt, params object[] parameters)
    {
        // encrypt is ignored in this stub.
        if (!view) return;
        parameters = parameters ?? new object[0];
        if (currentRoom != null)
            SendEvent(target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered, new[] { view.viewID }, "R", view.viewID, methodName, parameters);
        if (target == PhotonTargets.All || target == PhotonTargets.AllBuffered) CallRpc(view, methodName, parameters);
    }

    static void CallRpc(PhotonView view, string methodName, object[] args)
    {
        bool found = false;
        foreach (var mb in view.gameObject.components.OfType<MonoBehaviour>().Where(m => !m.destroyed).ToList())
            for (var t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == methodName && x.IsDefined(typeof(PunRPC)) && x.GetParameters().Length == args.Length);
                if (m == null) continue;
                found = true;
                try { m.Invoke(mb, args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                catch (ArgumentException e) { Debug.LogException(e); }
                break;
            }
        if (!found) Debug.LogError("No [PunRPC] method " + methodName + " with " + args.Length + " parameters on " + view.name);
    }

    /// <summary>Leaves everything: closes the connection and clears the room, lobby and ids.</summary>
    public static void Disconnect()
    {
        var c = conn;
        conn = null;
        try { c?.tcp.Close(); } catch (Exception) { }
        ready = pending = lobbyPending = insideLobby = false;
        currentRoom = null;
        roomList = new RoomInfo[0];
        lobbyName = null;
        masterId = lastView = 0;
        serializeTimer = 0;
        spawned.Clear();
        if (handler) Object.Destroy(handler.gameObject);
        handler = null;
        // The callback fires inside this call, before Disconnect returns, rather than on a later
        // frame as in PUN.
        if (c != null) Engine.Broadcast("OnDisconnectedFromPhoton");
    }

    static void Ensure()
    {
        if (conn == null || handler) return;
        var go = new GameObject("PhotonHandler");
        handler = go.AddComponent<PhotonHandler>();
        Object.DontDestroyOnLoad(go);
    }

    static void Send(params object[] values)
    {
        var c = conn;
        if (c == null) return;
        try { Wire.Send(c.stream, values); }
        catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException) { }
    }

    static void SendEvent(bool buffered, int[] ids, params object[] body) => Send("ev", buffered, Box(ids), Wire.Pack(body));
    static object[] Box(int[] ids) => ids.Cast<object>().ToArray();
    static int[] Unbox(object ids) => ((object[])ids).Cast<int>().ToArray();

    static IEnumerable<PhotonView> Views() => Engine.SceneObjects().SelectMany(g => g.components).OfType<PhotonView>().Where(v => !v.destroyed);
    static PhotonView FindView(int id) => Views().FirstOrDefault(v => v.viewID == id);

    /// <summary>Handles what has arrived, then writes the owned views' streams ten times a second.</summary>
    internal static void Dispatch()
    {
        var c = conn;
        while (c != null && conn == c && c.inbox.TryDequeue(out var message)) Handle(message);
        if (conn == null || currentRoom == null || (serializeTimer += Time.deltaTime) < 0.1f) return;
        serializeTimer = 0;
        if (currentRoom.playerCount < 2) return;
        // The info object is empty here; PUN's carries the sender and a timestamp.
        var info = new PhotonMessageInfo();
        foreach (var view in Views().Where(v => v.gameObject.activeInHierarchy && v.isMine).ToList())
        {
            if (view.gameObject.GetComponent<PhotonView>() != view) continue;
            var stream = new PhotonStream(true, new List<object>());
            // Every script on the object except the PhotonView gets OnPhotonSerializeView, whereas
            // PUN calls only the view's observed components.
            foreach (var mb in view.gameObject.components.OfType<MonoBehaviour>().Where(m => !m.destroyed && !(m is PhotonView)).ToList())
                Engine.Send(mb, "OnPhotonSerializeView", stream, info);
            if (stream.values.Count > 0) SendEvent(false, new[] { view.viewID }, "S", view.viewID, stream.values.ToArray());
        }
    }

    static void Handle(object[] m)
    {
        switch ((string)m[0])
        {
            case "hello":
                localId = (int)m[1];
                ready = true;
                if (autoJoinLobby) JoinLobby(null);
                else Engine.Broadcast("OnConnectedToMaster");
                break;
            case "lobby":
                // The room list is stored, but no OnReceivedRoomListUpdate is broadcast, unlike
                // PUN.
                roomList = ((object[])m[2]).Select(o => (object[])o).Select(r => new RoomInfo { name = (string)r[0], playerCount = (int)r[1] }).ToArray();
                if (!lobbyPending) break;
                lobbyPending = false;
                lobbyName = (string)m[1];
                insideLobby = currentRoom == null;
                if (insideLobby) Engine.Broadcast("OnJoinedLobby");
                break;
            case "joined":
                pending = false;
                insideLobby = false;
                currentRoom = new Room { name = (string)m[1], playerCount = (int)m[4], isVisible = (bool)m[5] };
                masterId = (int)m[3];
                if ((bool)m[2]) Engine.Broadcast("OnCreatedRoom");
                Engine.Broadcast("OnJoinedRoom");
                break;
            case "failed":
                pending = false;
                Engine.Broadcast((string)m[1] == "create" ? "OnPhotonCreateRoomFailed" : "OnPhotonJoinRoomFailed", (object)new object[] { m[2], m[3] });
                break;
            case "players":
                if (currentRoom == null) break;
                // Player joins, leaves and master changes raise no OnPhotonPlayerConnected,
                // OnPhotonPlayerDisconnected or OnMasterClientSwitched here, unlike PUN; only the
                // count, the master id and, on a leave, that player's objects are updated.
                currentRoom.playerCount = (int)m[1];
                masterId = (int)m[2];
                break;
            case "left":
                if (currentRoom == null) break;
                currentRoom.playerCount = (int)m[2];
                masterId = (int)m[3];
                foreach (var s in spawned.Where(s => s.owner == (int)m[1]).ToList())
                {
                    spawned.Remove(s);
                    if (s.go) Object.Destroy(s.go);
                }
                break;
            case "ev":
                HandleEvent((int)m[1], Wire.Unpack((byte[])m[2]));
                break;
            case "closed":
                Disconnect();
                break;
        }
    }

    static void HandleEvent(int sender, object[] e)
    {
        switch ((string)e[0])
        {
            case "I":
                int[] ids = Unbox(e[2]);
                if (ids.Length > 0 && FindView(ids[0])) break;
                Spawn((string)e[1], (Vector3)e[3], (Quaternion)e[4], sender, ref ids, (object[])e[5]);
                break;
            case "R":
                var view = FindView((int)e[1]);
                if (view) CallRpc(view, (string)e[2], (object[])e[3]);
                else Debug.LogWarning("RPC " + e[2] + " for a missing view " + e[1]);
                break;
            case "S":
                var observed = FindView((int)e[1]);
                if (!observed || !observed.gameObject.activeInHierarchy) break;
                var stream = new PhotonStream(false, ((object[])e[2]).ToList());
                var info = new PhotonMessageInfo();
                foreach (var mb in observed.gameObject.components.OfType<MonoBehaviour>().Where(x => !x.destroyed && !(x is PhotonView)).ToList())
                    Engine.Send(mb, "OnPhotonSerializeView", stream, info);
                break;
            case "D":
                int[] gone = Unbox(e[1]);
                var entry = spawned.FirstOrDefault(s => s.ids.Length > 0 && s.ids[0] == gone[0]);
                if (entry != null) spawned.Remove(entry);
                var target = entry != null ? entry.go : FindView(gone[0])?.gameObject;
                if (target) Object.Destroy(target);
                break;
        }
    }
}

/// <summary>The hidden kept object that runs the network each frame.</summary>
internal class PhotonHandler : MonoBehaviour
{
    void Update() => PhotonNetwork.Dispatch();
}
