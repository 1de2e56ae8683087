/*
 * Checks GameManager and the chest rewards: the language it picks, dungeon and world ids, which
 * scene's cheat controls it switches, pausing audio on focus loss, and the daily chest popup with
 * its free-chest push, plus how ChestRewardLogic turns a chest id and player level into rewards.
 * The Scene helper builds the Holder, push popup, reward window and save first and makes
 * GameManager last, so the manager sees a ready scene; the fields it sets let each test check the
 * popup and window afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameManagerTests : GameTest
{
	/// <summary>
	/// Walks a slash-separated path under root, creating each missing child, and returns the last
	/// one, so objects land where the game looks them up by path.
	/// </summary>
	static GameObject Node(Transform root, string path)
	{
		foreach (string part in path.Split('/'))
		{
			Transform t = root.FindChild(part);
			if (t == null)
			{
				t = new GameObject(part).transform;
				t.SetParent(root);
			}
			root = t;
		}
		return root.gameObject;
	}

	PushChestPopup popup;
	ChestRewardWindow window;
	Holder holder;

	/// <summary>The scene the daily chest needs: Holder with its push popup and reward window, intro manager, save
	/// with tutorials 2 and 3 done and pushes allowed; GameManager made after the load.</summary>
	GameManager Scene(string name = "Town", bool tutorialsDone = true)
	{
		// Loads the scene first so GameManager sees its name; tutorials 2 and 3 and PushQuestion 1
		// are set before GameManager is made.
		SceneManager.LoadScene(name);
		Host.Build(() => {
			Make<PersistenceData>();
			Make<IntroScenesManager>();
			holder = Make<Holder>();
			popup = Node(holder.transform, "OpenChestPushPopup").AddComponent<PushChestPopup>();
			popup.gameObject.SetActive(false);
			holder.chestRewardWindow = window = Make<ChestRewardWindow>();
			window.anim = window.gameObject.AddComponent<Animator>();
			window.btnClose = new GameObject("Close");
			window.gameObject.SetActive(false);
		});
		SaveData save = PersistenceData.Instance.SaveData;
		if (tutorialsDone)
			save.Tutorials.AddRange(new[] { 2, 3 });
		save.PlyStats.PushQuestion = 1;
		return Make<GameManager>();
	}

	[Theory]
	[InlineData("German [GR]", SystemLanguage.French, "German [GR]")]
	[InlineData("", SystemLanguage.Spanish, "Spanish [SP]")]
	[InlineData("", SystemLanguage.Italian, "English [EN]")]
	public void LanguageIsTheSavedChoiceElseTheSystemsElseEnglish(string saved, SystemLanguage system, string expected)
	{
		// A different language is set first, so the assertions show GameManager chose and stored
		// the expected one: the saved choice, else the system language when it has an entry
		// (Spanish), else English (Italian).
		Localization.language = "Russian [RU]";
		if (saved.Length > 0)
			PlayerPrefs.SetString("Language", saved);
		Host.SetSystemLanguage(system);
		Make<GameManager>();

		Assert.Equal(expected, Localization.language);
		Assert.Equal(expected, PlayerPrefs.GetString("Language"));
	}

	[Fact]
	public void DungeonIdIsItsIndexInTheLoadedManagerAndGivesItsWorld()
	{
		GameManager gm = Make<GameManager>();
		// Dungeon 8 belongs to world 1, and looking up that same asset gives back its index 8.
		Assert.Equal(1, gm.GetWorldId(8));
		DungeonSO dungeon = gm.dungeonsManager.dungeons[8];

		Assert.Equal(8, gm.GetDungeonId(dungeon));
		Assert.Equal(1, gm.GetWorldId(dungeon));
	}

	[Fact]
	public void MissingDungeonGivesMinusOneWithAnError()
	{
		GameManager gm = Make<GameManager>();

		// A DungeonSO that is not in the manager's list gives -1 and logs an error.
		Assert.Equal(-1, gm.GetWorldId(ScriptableObject.CreateInstance<DungeonSO>()));
		Assert.Contains(Host.Logs, l => l.StartsWith("Error: No dungeon in dumgeon manager"));
	}

	[Theory]
	[InlineData("Board", true)]
	[InlineData("Town", false)]
	[InlineData("Outro", true)]
	public void SceneLoadSetsTheCheatControlsOfBoardOrTownOnly(string scene, bool cheats)
	{
		// Paths of one cheat control in each scene's Holder.
		const string boardHack = "SettingsContainer/ButtonsContainer/ToggleImmortal";
		const string townHack = "MapMenuContainer/MapContainer/Scroll View/MapPage3/HAX_Unlock (2)";
		GameObject board = null, town = null;
		Make<GameManager>().cheatsEnabled = cheats;
		Host.RegisterScene(scene, () => {
			Holder h = Make<Holder>();
			board = Node(h.transform, boardHack);
			town = Node(h.transform, townHack);
			// Both controls start in the opposite of the cheat setting, so any control the load
			// leaves alone keeps !cheats: Board sets only the board control, Town only the town
			// one, Outro neither.
			board.SetActive(!cheats);
			town.SetActive(!cheats);
		});
		SceneManager.LoadScene(scene);

		Assert.Equal(scene == "Board" ? cheats : !cheats, board.activeSelf);
		Assert.Equal(scene == "Town" ? cheats : !cheats, town.activeSelf);
	}

	[Fact]
	public void AudioPausesOnFocusLossAndResumesOnGain()
	{
		Make<GameManager>();

		// Focus change -1 pauses the audio listener and 1 resumes it, each taking effect within
		// 0.05 s.
		Host.DeliverAudioFocusChange(-1);
		Host.Step(0.05f);
		Assert.True(AudioListener.pause);

		Host.DeliverAudioFocusChange(1);
		Host.Step(0.05f);
		Assert.False(AudioListener.pause);
	}

	[Fact]
	public void DailyChestPopupOnceADayReschedulesTheFreeChestPushAndItsButtonOpensTheFreeChest()
	{
		GameManager gm = Scene();
		// Last claimed on the last day of last year.
		PersistenceData.Instance.SaveData.PlyStats.LastDayReward = (DateTime.Now.Year - 1) * 1000 + 365;
		LocalPushNotify.Instance.ScheduleFreeChest();
		// The free-chest push registered before the popup, to check that it gets rescheduled.
		int oldPush = PersistenceData.Instance.SaveData.RegisteredPushes.Single().PushID;

		gm.StartChestCorutine();
		// After 1.2 s the popup is shown and the single "FC" push has a new id that matches the
		// one scheduled notification.
		Host.Run(1.2f);

		Assert.True(popup.gameObject.activeSelf);
		PushNotificationEntry push = PersistenceData.Instance.SaveData.RegisteredPushes.Single();
		Assert.Equal("FC", push.ID);
		Assert.NotEqual(oldPush, push.PushID);
		Assert.Equal(push.PushID, UM_NotificationController.Instance.Scheduled.Single().Id);
		// Reloading from disk shows that today's value was saved, not just set in memory.
		PersistenceData.Instance.Load();
		Assert.Equal(DateTime.Now.Year * 1000 + DateTime.Now.DayOfYear, PersistenceData.Instance.SaveData.PlyStats.LastDayReward);

		// The button hides the popup at once, opens the reward window within 3 s, and leaves
		// exactly one notification scheduled.
		popup.OnOpenChest();
		Assert.False(popup.gameObject.activeSelf);
		Host.Run(3f);
		Assert.False(popup.gameObject.activeSelf);
		Assert.True(window.IsOpen());
		Assert.Single(UM_NotificationController.Instance.Scheduled);
		Assert.Empty(Host.Exceptions);
	}

	[Theory]
	[InlineData("Board", true)]
	[InlineData("Town", false)]
	public void DailyChestNeedsTownAndTutorialsTwoAndThree(string scene, bool tutorialsDone)
	{
		// The Board scene with tutorials done and the Town without them both block the chest, so
		// neither shows the popup nor stamps LastDayReward.
		Scene(scene, tutorialsDone).StartChestCorutine();
		Host.Run(2f);

		Assert.False(popup.gameObject.activeSelf);
		Assert.Equal(0, PersistenceData.Instance.SaveData.PlyStats.LastDayReward);
	}

	[Theory]
	[InlineData("intro")]
	[InlineData("tutorial")]
	[InlineData("window")]
	public void DailyChestWaitsFor(string blocker)
	{
		// Each blocker is an open intro, an active reward window or a started tutorial 5 in the
		// Holder; the popup waits 3 s while it holds and shows within 0.2 s of its release.
		Scene().StartChestCorutine();
		TutorialBase tutorial = Make<TutorialBase>();
		tutorial.tutorialId = 5;
		holder.tutorials = new[] { tutorial };
		Action<bool> block = blocker == "intro" ? on => IntroScenesManager.Instance.isIntroOpen = on
			: blocker == "window" ? on => window.gameObject.SetActive(on)
			: on => { if (on) tutorial.StartTutorial(); else tutorial.CompleteTutorial(); };

		block(true);
		Host.Run(3f);
		Assert.False(popup.gameObject.activeSelf);

		block(false);
		Host.Run(0.2f);
		Assert.True(popup.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(70006, true)]
	[InlineData(70007, false)]
	public void ChestFromPushOpensTheRewardWindowForAChestIdOnly(int chestId, bool opens)
	{
		// 70006 opens the reward window and 70007 does not.
		Scene().AddFreeChestFromPush(chestId);
		Host.Run(1.2f);

		Assert.Equal(opens, window.gameObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	static ChestItemGroup Group(RewardType type, int count)
	{
		// maxCount is exclusive, so the drawn count is always exactly count.
		return new ChestItemGroup { rewardType = type, minCount = count, maxCount = count + 1 };
	}

	[Fact]
	public void ChestRewardsFollowTheChestsGroupsFromTheAsset()
	{
		Make<PersistenceData>();
		// 70003 uses itemGroupsChest_4, so each reward must match the group at the same index.
		ChestRewardLogic logic = Resources.Load<ChestRewardLogic>("ChestRewardLogic");
		List<ItemReward> rewards = logic.GetRewardsFromChest(70003, 1);

		List<ChestItemGroup> groups = logic.itemGroupsChest_4;
		Assert.Equal(groups.Count, rewards.Count);
		for (int i = 0; i < groups.Count; i++)
		{
			// Item rewards must need level 1 or less for a level 1 player; other types carry their
			// reward type as itemId, and no itemId repeats.
			Assert.InRange(rewards[i].itemCount, groups[i].minCount, groups[i].maxCount - 1);
			if (groups[i].rewardType == RewardType.Item)
				Assert.True(logic.itemPresetManager.GetPreset(rewards[i].itemId).levelReq <= 1);
			else
				Assert.Equal((int)groups[i].rewardType, rewards[i].itemId);
		}
		Assert.Equal(rewards.Count, rewards.Select(r => r.itemId).Distinct().Count());
	}

	[Theory]
	[InlineData(70000, 1)]
	[InlineData(70001, 2)]
	[InlineData(70002, 3)]
	[InlineData(70003, 4)]
	[InlineData(70004, 6)]
	[InlineData(70005, 7)]
	[InlineData(70006, 5)]
	[InlineData(70007, 1)]
	[InlineData(69999, 0)]
	public void ChestIdPicksTheGroupList(int chestId, int list)
	{
		Make<PersistenceData>();
		ChestRewardLogic logic = ScriptableObject.CreateInstance<ChestRewardLogic>();
		// Each list gets one Money group worth its position plus one, so the summed count names
		// the list: 70004 gives 6 (Gold), 70005 gives 7 (Diamonds), 70006 gives 5, 70007 gives 1
		// and 69999 matches none.
		List<ChestItemGroup>[] lists = { logic.itemGroupsChest_1, logic.itemGroupsChest_2, logic.itemGroupsChest_3,
			logic.itemGroupsChest_4, logic.itemGroupsChest_5, logic.itemGroupsChest_Gold, logic.itemGroupsChest_Diamonds };
		for (int i = 0; i < lists.Length; i++)
			lists[i].Add(Group(RewardType.Money, i + 1));

		Assert.Equal(list, logic.GetRewardsFromChest(chestId, 1).Sum(r => r.itemCount));
	}

	[Theory]
	[InlineData(0, 2, 2)]
	[InlineData(12, 1, 4)]
	public void ItemGroupsDrawEachPresetUpToTheAllowedLevelOnce(int chestsOpened, int playerLevel, int maxLevel)
	{
		// Chests opened and player level set the highest item level allowed: 0 chests at level 2
		// allow 2, 12 chests at level 1 allow 4.
		Make<PersistenceData>().SaveData.Statistics[(int)GameStatsType.ChestsOpened] = chestsOpened;
		ChestRewardLogic logic = ScriptableObject.CreateInstance<ChestRewardLogic>();
		for (int i = 0; i < 30; i++)
			logic.itemGroupsChest_1.Add(Group(RewardType.Item, 1));

		List<ItemReward> rewards = logic.GetRewardsFromChest(70000, playerLevel);

		ItemsPresetsManager presets = logic.itemPresetManager;
		IEnumerable<int> pool = presets.weaponPresets.Concat(presets.armorPresets)
			.Where(p => p.groupId >= 0 && p.levelReq <= maxLevel).Select(p => p.id);
		// The drawn ids equal, as a sorted list, every weapon and armour preset with groupId of 0
		// or more up to that level, each once.
		Assert.Equal(pool.OrderBy(id => id), rewards.Select(r => r.itemId).OrderBy(id => id));
	}

	[Fact]
	public void LastItemGroupOfChest70006GivesASetItem()
	{
		Make<PersistenceData>();
		ChestRewardLogic logic = ScriptableObject.CreateInstance<ChestRewardLogic>();
		// 70006 uses itemGroupsChest_5: its first item group gives a level 1 item outside any set,
		// its last a set item.
		logic.itemGroupsChest_5.AddRange(new[] { Group(RewardType.Item, 1), Group(RewardType.Item, 1) });

		List<ItemReward> rewards = logic.GetRewardsFromChest(70006, 1);

		ItemPreset first = logic.itemPresetManager.GetPreset(rewards[0].itemId);
		Assert.Equal((0, 1), (first.setId, first.levelReq));
		Assert.True(logic.itemPresetManager.GetPreset(rewards[1].itemId).setId > 0);
	}

	[Fact]
	public void MoneyAndDiamondsAreDrawnBetweenBothBounds()
	{
		MoneyDiamondsReward reward = new MoneyDiamondsReward { moneyMin = 2, moneyMax = 3, diamondsMin = 5, diamondsMax = 6 };
		// Encodes each draw as money * 10 + diamonds; all four combinations appear, so both bounds
		// are inclusive.
		IEnumerable<int> draws = Enumerable.Range(0, 100).Select(i => reward.GetMoney() * 10 + reward.GetDiamonds());

		Assert.Equal(new[] { 25, 26, 35, 36 }, draws.Distinct().OrderBy(d => d));
	}
}
