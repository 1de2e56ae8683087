/*
 * Persistent singleton holding game-wide presets, dungeon lookups and session counters, and
 * running services that outlive a single scene. Awake, on the singleton instance only, resets the
 * session bread count, loads missing enemy presets, decides whether the intro plays, requests
 * Android audio focus and sets up the language. Each scene load reapplies the visibility of cheat
 * objects. Two coroutines wait for the intro, tutorials and any open chest window before showing a
 * chest reward. FixedUpdate pauses all audio whenever the focus listener reports lost focus.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Xml.Serialization;

using System.Collections.Generic;

using UnityEngine.SceneManagement;


public class GameManager : ASingleton<GameManager> {
	public PlayerSkillsPresets playerSkillsPresets;
    public EnemySkillsPresets enemySkillsPresets;
    public BossSkillsPresets bossSkillsPresets;
    public ItemsPresetsManager itemsPresetsManager;
    public ChestRewardLogic chestRewardLogic;
    public DungeonsManager dungeonsManager;
	public DungeonSO currentDungeon;

    [NonSerialized]
    public int lastStarsCount;

    [NonSerialized]
    public int lastDungeonState; 				// 0 - dungeon is locked, 1 - dungeon is unlocked, 2 - dungeon is just unlocked

    [NonSerialized]
    public int lastDungeonId = -1;
    [NonSerialized]
    public int lastMapUnlocked = -1;            // mapa która została odblokowana po otwarciu kolegnego dungeona i za którą odblokowany został worldmap (0-5)
    [NonSerialized]
	public int currentDungeonLevelNumber = -1;

    /// <summary>
    /// When set, the language field below is used as it is and saved, skipping the stored and
    /// system-language lookup.
    /// </summary>
    public bool forceLanguage;
    public string language = "English [EN]";

	public bool disableTutorials;
	public bool disableIntro;

	[NonSerialized]
	public bool playIntro;

	[NonSerialized]
	public bool isFirstTimeTownScene = true;
	[NonSerialized]
	public bool isFirstTimeMapOpen = true;

	[NonSerialized]
	public int breadsUsedOnLevel;

	[NonSerialized]
	public int breadsUsedInOneSession;

    [NonSerialized]
    public int watchRewardAdsCount;

	[Header("CHEATS")]
	public bool cheatsEnabled;


    bool m_ListenerRegistered = false;
    AudioFocusListener m_FocusListener;

    /// <summary>
    /// The proxy implements the Java audio-focus listener interface, so Android calls
    /// onAudioFocusChange on it once Awake registers it.
    /// </summary>
    class AudioFocusListener : AndroidJavaProxy
    {
        /// <summary>
        /// Starts true so audio plays until Android reports a change.
        /// </summary>
        public bool m_HasAudioFocus = true;

        public AudioFocusListener()
            : base("android.media.AudioManager$OnAudioFocusChangeListener")
        {
        }

        public bool HasAudioFocus
        {
            get { return m_HasAudioFocus; }
        }

        public void onAudioFocusChange(int focus)
        {
            // Android sends positive values for focus gains and negative ones for losses. Any gain
            // unpauses audio and any loss, even a short one, pauses it through FixedUpdate.
            m_HasAudioFocus = (focus > 0);

            Debug.Log("m_HasAudioFocus " + m_HasAudioFocus + "focus " + focus);
        }

        public string toString()
        {
            return "MyAwesomeAudioListener";
        }
    }

	protected override void Awake ()
	{
		base.Awake();

		// Only the object that is the singleton instance runs this setup.
		if (this == Instance)
		{
			breadsUsedInOneSession = 0;
			
            if (enemySkillsPresets == null)
            {
                enemySkillsPresets = Resources.Load<EnemySkillsPresets>("EnemySkillsPresets");
            }

			// disableIntro also marks the town as already visited. Otherwise the intro plays only
			// while isFirstTimeTownScene is still true, which it is at start.
			if (disableIntro)
			{
				playIntro = false;
				isFirstTimeTownScene = false;
			}
			else if (isFirstTimeTownScene)
			{
				playIntro = true;
			}

            // focus change listener
            if (m_FocusListener == null)
            {
                m_FocusListener = new AudioFocusListener();
            }

            // Reaches the Android AudioManager through the current Unity activity so the listener
            // can be registered.
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject audio = currentActivity.Call<AndroidJavaObject>("getSystemService", "audio");

            audio.Call<int>("requestAudioFocus", m_FocusListener, 3 /*STREAM_MUSIC*/, 1 /*request focus*/);

			LanguageSetup();
		}
	}

	void Start()
	{
        Screen.fullScreen = true;
        // Only portrait autorotation is turned off; landscape orientations are left as they are.
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
	}

	void LanguageSetup()
	{
		if (!forceLanguage)
		{
			// A saved choice wins over the device language; an empty result means nothing was
			// saved.
			string lang = PlayerPrefs.GetString("Language", string.Empty);
			if (string.IsNullOrEmpty(lang))
			{
				// System languages not listed here leave lang empty, which fails the check below
				// and ends up as English.
				switch (Application.systemLanguage)
				{
				case SystemLanguage.English:    lang = "English [EN]";      break;
				case SystemLanguage.French:     lang = "French [FR]";       break;
				case SystemLanguage.German:     lang = "German [GR]";       break;
				case SystemLanguage.Polish:     lang = "Polish [PL]";       break;
				case SystemLanguage.Russian:    lang = "Russian [RU]";      break;
				case SystemLanguage.Spanish:    lang = "Spanish [SP]";      break;
				}
			}

			bool find = false;
			// Accepts only names present in the localization table, so a stale or unmapped value
			// falls back to English.
			foreach (string test in Localization.knownLanguages)
			{
				if (test == lang)
				{
					find = true;
					break;
				}
			}

			if (!find)
			{
				lang = "English [EN]";
				Debug.Log("Cant find Language key: " + lang + " - set english");
			}

			language = lang;
		}

        Localization.language = language;

		// Saving the result lets later launches reuse it instead of reading the system language
		// again.
		PlayerPrefs.SetString("Language", language);
		Debug.Log("Current Language: " + language);
	}


	public static void SetSound(bool value)
	{
        Debug.Log("TODO:: Set Sounds");
	}

	public static void SetMusic(bool value)
	{
        Debug.Log("TODO:: Set Music");
	}

	public int GetDungeonId(DungeonSO dungeon)
	{
		// Loads the dungeon list from Resources on first use, so these lookups work even when no
		// manager was assigned in the inspector.
		if (dungeonsManager == null) {
			dungeonsManager = Resources.Load<DungeonsManager> ("DungeonsManager");
		}
		
        int dungeonId = dungeonsManager.dungeons.IndexOf(dungeon);
        // An unknown dungeon returns -1 after the error log; GetWorldId(DungeonSO) passes that
        // value on unchanged.
        if (dungeonId < 0)
        {
            Debug.LogError("No dungeon in dumgeon manager!!! " + dungeon);
        }

        return dungeonId;
	}

	public int GetWorldId(int dungeonId)
	{
		if (dungeonsManager == null) {
			dungeonsManager = Resources.Load<DungeonsManager> ("DungeonsManager");
		}

        int worldId = dungeonsManager.GetWorldId(dungeonId);

        return worldId;
	}

	public int GetWorldId(DungeonSO dungeon)
	{
		int dungeonId = GetDungeonId(dungeon);

        return GetWorldId(dungeonId);
    }

    void OnEnable()
    {
        //Tell our 'OnLevelFinishedLoading' function to start listening for a scene change as soon as this script is enabled.
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void OnDisable()
    {
        //Tell our 'OnLevelFinishedLoading' function to stop listening for a scene change as soon as this script is disabled. Remember to always have an unsubscription for every delegate you subscribe to!
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        // Skips loads outside play mode. During play, cheat controls are reapplied because each
        // loaded scene brings fresh copies of these objects.
        if (!Application.isPlaying)
        {
            return;
        }

        if (GameManager.Instance)
        {
            SetCheats(cheatsEnabled);
        }
	}


    public void SetCheats(bool value)
    {
        // Only the Board and Town scenes have cheat controls. Each path is looked up under the
        // Holder and skipped if it is absent.
        if (SceneManager.GetActiveScene().name.Equals("Board"))
        {
            Transform tempHack = Holder.Instance.transform.FindChild("SettingsContainer/HackAddExp");
            if (tempHack)
            {
                tempHack.gameObject.SetActive(value);
            }

            tempHack = Holder.Instance.transform.FindChild("SettingsContainer/HackAddChest");
            if (tempHack)
            {
                tempHack.gameObject.SetActive(value);
            }

            tempHack = Holder.Instance.transform.FindChild("SettingsContainer/ButtonsContainer/ToggleImmortal");
            if (tempHack)
            {
                tempHack.gameObject.SetActive(value);
            }
        }
        else if (SceneManager.GetActiveScene().name.Equals("Town"))
        {
            Transform tempHack = Holder.Instance.transform.FindChild("HAX_DisableTutorial");
            if (tempHack)
            {
                tempHack.gameObject.SetActive(value);
            }

            tempHack = Holder.Instance.transform.FindChild("MapMenuContainer/MapContainer/Scroll View/MapPage1/HAX_Unlock");
            if (tempHack)
            {
                tempHack.gameObject.SetActive(value);
            }

            tempHack = Holder.Instance.transform.FindChild("MapMenuContainer/MapContainer/Scroll View/MapPage2/HAX_Unlock (1)");
            if (tempHack)
            {
                tempHack.gameObject.SetActive(value);
            }

            tempHack = Holder.Instance.transform.FindChild("MapMenuContainer/MapContainer/Scroll View/MapPage3/HAX_Unlock (2)");
            if (tempHack)
            {
                tempHack.gameObject.SetActive(value);
            }

            tempHack = Holder.Instance.transform.FindChild("MapMenuContainer/MapContainer/Scroll View/MapPage4/HAX_Unlock (3)");
            if (tempHack)
            {
                tempHack.gameObject.SetActive(value);
            }

            tempHack = Holder.Instance.transform.FindChild("MapMenuContainer/MapContainer/Scroll View/MapPage5/HAX_Unlock (4)");
            if (tempHack)
            {
                tempHack.gameObject.SetActive(value);
            }
        }
    }

	public bool IsTutorialActive()
	{
		TutorialBase[] tutorialArray = Holder.Instance.tutorials;

		// True as soon as any assigned tutorial is running and not yet completed; empty array
		// slots are ignored.
		bool result = false;
		for (int i = 0; i < tutorialArray.Length; i++)
		{
			if (tutorialArray[i] && tutorialArray[i].IsWorking() && !tutorialArray[i].IsCompleted())
			{
				result = true;
				break;
			}
		}

		return result;
	}

    public void AddFreeChestFromPush(int chestId)
    {
        // While a tutorial is active no coroutine starts, so this push chest is dropped rather
        // than queued.
        if (!IsTutorialActive())
        {
            StartCoroutine("FreeChest_Corutine", chestId);
        }
    }

    IEnumerator FreeChest_Corutine(int chestId)
    {
        // Waits a second, then in turn for the intro, any active tutorial and an open chest
        // window, with single-frame pauses between, before opening the reward window for chestId.
        yield return new WaitForSeconds(1.0f);

        if (!SceneManager.GetActiveScene().name.Equals("Town"))
        {
            yield return null;
        }

        // Ids that Helpers.IsChest rejects end the coroutine without opening a window.
        bool isFreeChest = Helpers.IsChest(chestId);
        if (!isFreeChest)
        {
            yield break;
        }

        while (IntroScenesManager.Instance.isIntroOpen)
        {
            yield return null;
        }

        yield return null;
        while (IsTutorialActive())
        {
            yield return null;
        }

        yield return null;

        while (Holder.Instance.chestRewardWindow.IsOpen())
        {
            yield return null;
        }

		Holder.Instance.chestRewardWindow.OpenWindow (chestId);
    }

    public void StartChestCorutine()
    {
        CancelInvoke("Chest_Corutine");

        if (!IsTutorialActive())
        {
            StartCoroutine("Chest_Corutine");
        }
    }

    /// <summary>
    /// Uses the same waiting chain as the free-chest coroutine. It then offers a daily chest at
    /// most once per day number and finally starts a new run of itself, so the check is repeated
    /// after each pass.
    /// </summary>
    IEnumerator Chest_Corutine()
    {
        yield return new WaitForSeconds(1.0f);

        if (!SceneManager.GetActiveScene().name.Equals("Town"))
        {
            yield return null;
        }

        while (IntroScenesManager.Instance.isIntroOpen)
        {
            yield return null;
        }

        yield return null;
        while (IsTutorialActive())
        {
            yield return null;
        }

        yield return null;

        while ((Holder.Instance.chestRewardWindow != null) && Holder.Instance.chestRewardWindow.IsOpen())
        {
            yield return null;
        }

        // The year is part of the day number, so the first day of a new year is greater than
        // any day of the year before.
        int day = DateTime.Now.Year * 1000 + DateTime.Now.DayOfYear;
        // LastDayReward is written only when the popup actually opens. If the scene or the
        // tutorial 2 and 3 conditions are not met, the chest stays due for a later pass.
        if (day > PersistenceData.Instance.SaveData.PlyStats.LastDayReward)
        {
            if (SceneManager.GetActiveScene().name.Equals("Town") && PersistenceData.Instance.GetTutorial(3) && PersistenceData.Instance.GetTutorial(2))
            {
                PersistenceData.Instance.SaveData.PlyStats.LastDayReward = day;
                PersistenceData.Instance.Save();

                PushChestPopup pushChest = Holder.Instance.transform.FindChild("OpenChestPushPopup").gameObject.GetComponent<PushChestPopup>();
                pushChest.Open();
                
                // Replaces any scheduled free-chest notification with a new one once the daily
                // popup has opened.
                LocalPushNotify.Instance.CancelFreeChest();
                LocalPushNotify.Instance.ScheduleFreeChest();
            }
        }

        StartCoroutine("Chest_Corutine");
    }

    void OnApplicationPause(bool pause)
    {
        Debug.Log("OnApplicationPause");

        // Bread session statistics are logged both when the app goes to the background and when it
        // quits.
        if (pause)
        {
            FlurryLogic.Instance.LogBreadEndSession();
        }
    }

    void OnApplicationQuit()
    {
        Debug.Log("OnApplicationQuit");

        FlurryLogic.Instance.LogBreadEndSession();
    }

    void FixedUpdate()
    {
        // Runs every physics step, so audio pauses shortly after focus is lost and resumes when
        // focus returns.
        AudioListener.pause = !m_FocusListener.HasAudioFocus;
    }
}
