using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Duel matchmaking through Photon: connects, looks for a random open room (creating one for two
/// when none is open) and, once the room is full, starts the duel on the Board scene. Stopping
/// the search leaves the room.
/// </summary>
public class NetworkManager : MonoBehaviour {
	public string gameVersion = "1.0";
	public byte maxPlayers = 2;

	[System.NonSerialized]
	public bool isSearching;

	public void Connect() {
		PhotonNetwork.ConnectUsingSettings(gameVersion);
	}

	public void StartFindRoom() {
		isSearching = true;
		PhotonNetwork.JoinRandomRoom();
	}

	public void StopFindRoom() {
		isSearching = false;
		if (PhotonNetwork.inRoom) {
			PhotonNetwork.LeaveRoom();
		}
	}

	// Photon callbacks.

	public void OnPhotonRandomJoinFailed() {
		if (isSearching) {
			PhotonNetwork.CreateRoom(null, new RoomOptions { MaxPlayers = maxPlayers }, null);
		}
	}

	/// <summary>
	/// A room created for a search that was stopped meanwhile is left.
	/// </summary>
	public void OnJoinedRoom() {
		if (!isSearching) {
			PhotonNetwork.LeaveRoom();
		} else {
			startDuelIfFull();
		}
	}

	public void OnPhotonPlayerConnected(PhotonPlayer newPlayer) {
		if (isSearching) {
			startDuelIfFull();
		}
	}

	public void OnLeftRoom() {
		isSearching = false;
	}

	void startDuelIfFull() {
		if (PhotonNetwork.room.PlayerCount >= maxPlayers) {
			isSearching = false;
			AchievementsManager.TriggerAchievement(AchivementType.TryMultiplayer);
			SceneManager.LoadScene("Board");
		}
	}
}
