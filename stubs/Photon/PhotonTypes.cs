// Stands in for Photon PUN's client state, player, room, lobby, option and stream types.
using System.Collections.Generic;

/// <summary>
/// Client states, ordered: from JoinedLobby on the client is in the lobby or further on.
/// </summary>
public enum ClientState
{
	PeerCreated,
	Disconnected,
	ConnectingToMasterserver,
	ConnectedToMaster,
	JoinedLobby,
	Joining,
	Joined,
	Leaving
}

/// <summary>A player of a room: actor number ID (1 for the room's creator, then 2, ...).</summary>
public class PhotonPlayer
{
	public int ID;

	public PhotonPlayer(int id)
	{
		ID = id;
	}
}

/// <summary>A room with its players and the actor number of its master client.</summary>
public class Room
{
	public int MasterClientId;
	public readonly List<PhotonPlayer> Players = new List<PhotonPlayer>();

	public int PlayerCount { get { return Players.Count; } }
}

public class RoomOptions
{
	public byte MaxPlayers;
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}

/// <summary>
/// Receivers takes a ReceiverGroup value (Others 0, All 1, MasterClient 2); unset means Others.
/// </summary>
public class RaiseEventOptions
{
	public System.Enum Receivers;
}

/// <summary>
/// Values the owner of a synchronised object writes for the others (no members: only IPunObservable names the type).
/// </summary>
public class PhotonStream { }

/// <summary>Who sent a message and when (no fields: only IPunObservable names the type).</summary>
public struct PhotonMessageInfo { }
