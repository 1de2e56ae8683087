/*
 * Unlocks game-service achievements when game code reports an event. TriggerAchievement is the
 * entry point. On first use it runs Initialize, which connects to the game service manager,
 * subscribes to connection events and fills a static map from each achievement type to its
 * handler; it then looks up and invokes that handler. Handlers either unlock at once or first
 * check saved progress, and they pass the enum name as the achievement ID. On connection, the
 * player's service name is copied into the save data.
 */
using UnityEngine;
using SA.IOSNative.GameKit;
using SA.iOS.GameKit;
using SA.Common.Models;
using SA.Common.Pattern;
using SA.Android.GMS;
using SA.Android.GMS.Games;
using SA.Android.GMS.Common;
using System.Collections.Generic;

public class AchievementsManager  : ASingleton<AchievementsManager>{
	/// <summary>
	/// Guards TriggerAchievement so that Initialize, with its event subscriptions, runs only once
	/// through that path.
	/// </summary>
	private bool wasInit = false;
	/// <summary>
	/// Static and keyed by type, so running Initialize again overwrites entries instead of adding
	/// duplicates.
	/// </summary>
	public static Dictionary<AchivementType, AchievementAction> acheiementsMap = new Dictionary<AchivementType, AchievementAction>();
	public delegate void AchievementAction();

	public void Initialize()
	{
		Singleton<UM_GameServiceManager>.Instance.Connect ();
		UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
		UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
		// Handles a manager that already reports CONNECTED at this point by copying the player
		// name straight away.
		if (Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) 
		{
			OnPlayerConnected ();
		}
		acheiementsMap[AchivementType.CollectAllStars] = OnCollectAllStars;
		acheiementsMap[AchivementType.Open100Chests] = OnOpen100Chests;
		acheiementsMap[AchivementType.EquipFullSet] = OnEquipFullSet;
		acheiementsMap[AchivementType.FindFirstSecret] = OnFindFirstSecret;
		acheiementsMap[AchivementType.CollectAllNotes] = OnCollectAllNotes;
		acheiementsMap[AchivementType.UnlockHero] = OnUnlockHero;
		acheiementsMap[AchivementType.TryMultiplayer] = OnTryMultiplayer;
		acheiementsMap[AchivementType.KillFirstBoss] = OnKillFirstBoss;
		acheiementsMap[AchivementType.StartJourney] = OnStartJourney;
		acheiementsMap[AchivementType.UpgradeItemToLvl3] = OnUpgradeItemToLvl3;
		acheiementsMap[AchivementType.UnlockAllMagicSpells] = OnUnlockAllMagicSpells;
		acheiementsMap[AchivementType.KillFinalDiablo] = OnKillFinalDiablo;
		wasInit = true;
	}
    protected override void Awake()
    {
        base.Awake();
	}

	/// <summary>
	/// Types with no entry, or with a null handler, do nothing.
	/// </summary>
	public static void TriggerAchievement(AchivementType achievementType)
	{
		if(!Instance.wasInit)
		{
			Instance.Initialize ();
		}
		AchievementAction action = null;
		if(acheiementsMap.TryGetValue(achievementType, out action))
		{
			if (action != null)
				action ();
		}
	}

	void OnCollectAllStars()
	{
		// Unlocks only when the completed-quest count equals 321 exactly, so the trigger has to
		// run while the count holds that value.
		if (PersistenceData.Instance.GetCompletedQuestsCount () == 321) 
		{
			Singleton<UM_GameServiceManager>.Instance.UnlockAchievement (AchivementType.CollectAllStars.ToString ());
			Helpers.Log ("Achievement unlocked: " + AchivementType.CollectAllStars,Color.green);
		}
	}

	void OnOpen100Chests()
	{
		// Same exact-match rule: this unlocks only when the stored chest count is exactly 100 at
		// the moment of the call.
		if (PersistenceData.Instance.GetStatisticValue (GameStatsType.ChestsOpened) == 100) 
		{
			Singleton<UM_GameServiceManager>.Instance.UnlockAchievement (AchivementType.Open100Chests.ToString ());
			Helpers.Log ("Achievement unlocked: " + AchivementType.Open100Chests,Color.green);
		}
	}

	void OnEquipFullSet()
	{
		// Unconditional; the caller decides when this is earned. The ID sent is the enum name,
		// here "EquipFullSet".
		Singleton<UM_GameServiceManager>.Instance.UnlockAchievement (AchivementType.EquipFullSet.ToString ());
		Helpers.Log ("Achievement unlocked: " + AchivementType.EquipFullSet,Color.green);
	}

	void OnFindFirstSecret()
	{
		Singleton<UM_GameServiceManager>.Instance.UnlockAchievement (AchivementType.FindFirstSecret.ToString ());
		Helpers.Log ("Achievement unlocked: " + AchivementType.FindFirstSecret,Color.green);
	}


	void OnCollectAllNotes()
	{
		// Uses >= here, so any count from 15 upward unlocks.
		if (PersistenceData.Instance.GetNotesUnlockedCount () >= 15) 
		{
			Singleton<UM_GameServiceManager>.Instance.UnlockAchievement (AchivementType.CollectAllNotes.ToString ());
			Helpers.Log ("Achievement unlocked: " + AchivementType.CollectAllNotes,Color.green);
		}
	}

	void OnUnlockHero()
	{
		// Unlocks only when the unlocked-hero count is exactly 2.
		if(PersistenceData.Instance.GetHeroUnlockedCount() == 2)
		{
			Singleton<UM_GameServiceManager>.Instance.UnlockAchievement (AchivementType.UnlockHero.ToString ());
			Helpers.Log ("Achievement unlocked: " + AchivementType.UnlockHero,Color.green);
		}
	}

	void OnTryMultiplayer()
	{
		Singleton<UM_GameServiceManager>.Instance.UnlockAchievement (AchivementType.TryMultiplayer.ToString ());
		Helpers.Log ("Achievement unlocked: " + AchivementType.TryMultiplayer,Color.green);
	}

	void OnKillFirstBoss()
	{
		Singleton<UM_GameServiceManager>.Instance.UnlockAchievement (AchivementType.KillFirstBoss.ToString ());
		Helpers.Log ("Achievement unlocked: " + AchivementType.KillFirstBoss,Color.green);
	}

	void OnStartJourney()
	{
		Singleton<UM_GameServiceManager>.Instance.UnlockAchievement (AchivementType.StartJourney.ToString ());
		Helpers.Log ("Achievement unlocked: " + AchivementType.StartJourney,Color.green);
	}

	void OnUpgradeItemToLvl3()
	{
		Singleton<UM_GameServiceManager>.Instance.UnlockAchievement (AchivementType.UpgradeItemToLvl3.ToString ());
		Helpers.Log ("Achievement unlocked: " + AchivementType.UpgradeItemToLvl3,Color.green);
	}

	void OnUnlockAllMagicSpells()
	{
		Singleton<UM_GameServiceManager>.Instance.UnlockAchievement (AchivementType.UnlockAllMagicSpells.ToString ());
		Helpers.Log ("Achievement unlocked: " + AchivementType.UnlockAllMagicSpells,Color.green);
	}
	void OnKillFinalDiablo()
	{
		Singleton<UM_GameServiceManager>.Instance.UnlockAchievement (AchivementType.KillFinalDiablo.ToString ());
		Helpers.Log ("Achievement unlocked: " + AchivementType.KillFinalDiablo,Color.green);
	}

    void OnPlayerConnected()
    {
		// Stores the connected player's service name in the save data.
		PersistenceData.Instance.SaveData.PlayerName = Singleton<UM_GameServiceManager>.Instance.Player.Name;
    }

    void OnPlayerDisconnected() {}



    public void ResetAll(){

        // Resets through GameCenterManager directly instead of the cross-platform manager used by
        // the other methods.
        GameCenterManager.ResetAchievements();
    }

    public void Open(){
		Singleton<UM_GameServiceManager>.Instance.ShowAchievementsUI ();
    }
}
