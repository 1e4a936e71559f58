using UnityEngine;
using ExitGames.Client.Photon;


/// <summary>
/// Online state and current room of a friend.
/// </summary>
public class FriendInfo
{
	/// <summary>The name of the user.</summary>
	public string Name { get; protected internal set; }
	/// <summary>If this user is currently online.</summary>
	public bool IsOnline { get; protected internal set; }
	/// <summary>The room this user currently plays in. May be null.</summary>
	public string Room { get; protected internal set; }

	/// <summary>If this user is currently in a room (which is not "offline" and has a room to show).</summary>
	public bool IsInRoom
	{
		// A null or empty room name counts as not in a room, even when the user is online.
		get { return IsOnline && !string.IsNullOrEmpty(this.Room); }
	}

	public override string ToString()
	{
		// Prints the name, a tab, then "offline", "playing" (online with a room) or "on master"
		// (online without one).
		return string.Format("{0}\t is: {1}", Name, (!IsOnline) ? "offline" : ((IsInRoom) ? "playing" : "on master"));
	}
}
