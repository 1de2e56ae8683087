// Stands in for Photon PUN's PhotonNetwork: no server is rebuilt; a local simulation answers, driven by the Simulate... test hooks.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Client side of the duel service. The game's operations are answered one frame later (a server
/// round trip) by calling PUN's callbacks (OnConnectedToMaster, then OnJoinedLobby, OnFailedToConnectToPhoton,
/// OnPhotonRandomJoinFailed, OnCreatedRoom, OnJoinedRoom, OnLeftRoom, ...) by name on every script of an
/// active object, as PUN's SendMessage does. Connecting fails unless a test calls SimulateServer(true); the opponent exists only
/// through SimulateJoinedRoom or SimulatePlayerJoined, which act at once.
/// </summary>
public static class PhotonNetwork
{
	public delegate void EventCallback(byte eventCode, object content, int senderId);

	/// <summary>An event this client sent, kept in SentEvents.</summary>
	public class SentEvent
	{
		public byte Code;
		public object Content;
	}

	/// <summary>Called for each event from another player (and for one's own sent to All).</summary>
	public static EventCallback OnEventCall;
	public static readonly List<SentEvent> SentEvents = new List<SentEvent>();

	static ClientState mState = ClientState.PeerCreated;
	static bool mServerOnline;
	static readonly PhotonPlayer mLocal = new PhotonPlayer(-1);
	static readonly List<Action> mPending = new List<Action>();
	static PhotonHandler mHandler;

	public static ClientState connectionStateDetailed { get { return mState; } }
	public static bool connected { get { return mState >= ClientState.ConnectedToMaster; } }
	public static bool connectedAndReady { get { return mState == ClientState.ConnectedToMaster || mState == ClientState.JoinedLobby || mState == ClientState.Joined; } }
	public static bool inRoom { get { return mState == ClientState.Joined; } }
	public static TypedLobby lobby { get; private set; }
	public static Room room { get; private set; }
	public static bool isMasterClient { get { return room != null && room.MasterClientId == mLocal.ID; } }

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (mState >= ClientState.ConnectingToMasterserver) return false;
		mState = ClientState.ConnectingToMasterserver;
		Later(() =>
		{
			if (!mServerOnline)
			{
				mState = ClientState.Disconnected;
				Engine.Broadcast("OnFailedToConnectToPhoton", null);
				return;
			}
			mState = ClientState.ConnectedToMaster;
			Engine.Broadcast("OnConnectedToMaster", null);
			EnterLobby();
		});
		return true;
	}

	/// <summary>No opponent has a room open here: always OnPhotonRandomJoinFailed.</summary>
	public static bool JoinRandomRoom()
	{
		if (!connectedAndReady || inRoom) return false;
		ClientState before = mState;
		mState = ClientState.Joining;
		Later(() =>
		{
			mState = before;
			Engine.Broadcast("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" });
		});
		return true;
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!connectedAndReady || inRoom) return false;
		mState = ClientState.Joining;
		Later(() =>
		{
			EnterRoom(new Room());
			Engine.Broadcast("OnCreatedRoom", null);
			Engine.Broadcast("OnJoinedRoom", null);
		});
		return true;
	}

	/// <summary>Back to the lobby (or master server); false when not in a room.</summary>
	public static bool LeaveRoom()
	{
		if (!inRoom)
		{
			Debug.LogWarning("PhotonNetwork.LeaveRoom: not in a room (" + mState + ")");
			return false;
		}
		mState = ClientState.Leaving;
		Later(() =>
		{
			room = null;
			mState = lobby != null ? ClientState.JoinedLobby : ClientState.ConnectedToMaster;
			Engine.Broadcast("OnLeftRoom", null);
		});
		return true;
	}

	/// <summary>Sends an event to the room and records it; false when not in a room.</summary>
	public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
	{
		if (!inRoom) return false;
		SentEvents.Add(new SentEvent { Code = eventCode, Content = eventContent });
		byte receivers = options != null && options.Receivers != null ? Convert.ToByte(options.Receivers) : (byte)0;
		int me = mLocal.ID;
		if (receivers == 1 || (receivers == 2 && isMasterClient)) Later(() => DeliverEvent(eventCode, eventContent, me));
		return true;
	}

	/// <summary>Test hook: whether a later ConnectUsingSettings reaches a server (false at start).</summary>
	public static void SimulateServer(bool online) { mServerOnline = online; }

	/// <summary>Test hook: straight into a two-player room, without callbacks.</summary>
	public static void SimulateJoinedRoom(bool asMaster)
	{
		mServerOnline = true;
		lobby = TypedLobby.Default;
		Room r = new Room();
		if (!asMaster)
		{
			r.Players.Add(new PhotonPlayer(1));
			r.MasterClientId = 1;
		}
		EnterRoom(r);
		if (asMaster) r.Players.Add(new PhotonPlayer(2));
	}

	/// <summary>Test hook: an opponent joins the current room (OnPhotonPlayerConnected at once).</summary>
	public static void SimulatePlayerJoined()
	{
		PhotonPlayer player = new PhotonPlayer(NextId(room));
		room.Players.Add(player);
		Engine.Broadcast("OnPhotonPlayerConnected", player);
	}

	/// <summary>Test hook: an event from player senderId arrives (OnEventCall at once).</summary>
	public static void DeliverEvent(byte eventCode, object content, int senderId)
	{
		if (OnEventCall != null) OnEventCall(eventCode, content, senderId);
	}

	/// <summary>Test hook: no server, disconnected, nothing sent or pending.</summary>
	public static void SimulateReset()
	{
		mPending.Clear();
		SentEvents.Clear();
		mServerOnline = false;
		room = null;
		lobby = null;
		mLocal.ID = -1;
		mState = ClientState.PeerCreated;
	}

	static void EnterLobby()
	{
		lobby = TypedLobby.Default;
		mState = ClientState.JoinedLobby;
		Engine.Broadcast("OnJoinedLobby", null);
	}

	static void EnterRoom(Room r)
	{
		mLocal.ID = NextId(r);
		r.Players.Add(mLocal);
		if (r.Players.Count == 1) r.MasterClientId = mLocal.ID;
		room = r;
		mState = ClientState.Joined;
	}

	static int NextId(Room r)
	{
		int id = 1;
		foreach (PhotonPlayer p in r.Players) id = Math.Max(id, p.ID + 1);
		return id;
	}

	static void Later(Action action)
	{
		mPending.Add(action);
		if (mHandler == null)
		{
			GameObject go = new GameObject("PhotonMono");
			UnityEngine.Object.DontDestroyOnLoad(go);
			mHandler = go.AddComponent<PhotonHandler>();
		}
	}

	/// <summary>Runs the answers queued before this frame.</summary>
	internal static void RunPending()
	{
		Action[] now = mPending.ToArray();
		mPending.Clear();
		foreach (Action a in now) a();
	}
}

/// <summary>Hidden object that lets the simulated server answer once per frame.</summary>
internal class PhotonHandler : MonoBehaviour
{
	void Update()
	{
		PhotonNetwork.RunPending();
	}
}
