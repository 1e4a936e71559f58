// Stand-in for PUN's room and lobby types: RoomOptions, TypedLobby, LobbyType, RoomInfo, Room, DisconnectCause.
using ExitGames.Client.Photon;

public class RoomOptions
{
    public bool isOpen = true;
    public bool isVisible = true;
    /// <summary>0 means no limit.</summary>
    public int maxPlayers;
    public Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby;
}

public enum LobbyType { Default, SqlLobby }

public class TypedLobby
{
    internal readonly string name;
    internal readonly LobbyType type;
    public TypedLobby(string name, LobbyType type) { this.name = name ?? ""; this.type = type; }
}

/// <summary>A room as the lobby lists it.</summary>
public class RoomInfo
{
    public string name { get; internal set; }
    public int playerCount { get; internal set; }
}

/// <summary>The room this client is in.</summary>
public class Room : RoomInfo
{
    internal bool isVisible = true;
    /// <summary>Whether the lobby lists the room; setting it tells the server.</summary>
    public bool visible
    {
        get => isVisible;
        set { isVisible = value; PhotonNetwork.SendVisible(value); }
    }
}

/// <summary>Why a connection ended (only named by the callback interface).</summary>
public enum DisconnectCause { }
