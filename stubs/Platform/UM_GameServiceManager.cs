// Stands in for Ultimate Mobile's game service (Google Play Games / Game Center sign-in and achievements); no service is reached.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UM_ConnectionState
{
	CONNECTED,
	DISCONNECTED
}

/// <summary>The signed-in player.</summary>
public class UM_Player
{
	public string Name;

	public UM_Player(string name) { Name = name; }
}

/// <summary>
/// Sign-in and achievements. No service: Connect leaves the player signed out; only a test's
/// ConnectForTest signs one in. Achievements unlocked while signed in are kept, else dropped.
/// </summary>
public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
	public static event Action OnPlayerConnected;
	public static event Action OnPlayerDisconnected;

	public readonly List<string> UnlockedAchievements = new List<string>();
	public int ConnectRequests;
	public int AchievementsUIShown;

	UM_ConnectionState mState = UM_ConnectionState.DISCONNECTED;

	public UM_ConnectionState ConnectionSate { get { return mState; } }
	public UM_Player Player { get; private set; }

	public void Connect()
	{
		ConnectRequests++;
		if (mState == UM_ConnectionState.CONNECTED) return;
		Debug.Log("UM_GameServiceManager: no game service, the player stays signed out");
	}

	public void UnlockAchievement(string id)
	{
		if (mState != UM_ConnectionState.CONNECTED)
		{
			Debug.Log("UM_GameServiceManager: signed out, achievement " + id + " not unlocked");
			return;
		}
		if (!UnlockedAchievements.Contains(id)) UnlockedAchievements.Add(id);
	}

	public void ShowAchievementsUI()
	{
		AchievementsUIShown++;
	}

	/// <summary>A fresh player (Host.Reset): no sign-in listeners.</summary>
	internal static void Reset()
	{
		OnPlayerConnected = OnPlayerDisconnected = null;
	}

	/// <summary>Test hook: signs a player in (OnPlayerConnected).</summary>
	public void ConnectForTest(string playerName)
	{
		Player = new UM_Player(playerName);
		mState = UM_ConnectionState.CONNECTED;
		if (OnPlayerConnected != null) OnPlayerConnected();
	}
}
