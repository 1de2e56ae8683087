/*
 * Tests for the end of a Board-scene level: the win screen and its star chests, the duel summary
 * and rematch votes, surrender, the bread animation and chest rewards. Board sets GameManager
 * fields, optionally joins a simulated Photon room, then builds the scene objects inside
 * Host.Build. Wire fills their public widget fields, so methods that touch labels, sprites or
 * animators find objects to act on. Tests open a window, send clicks or Photon events, advance
 * host time and reload PersistenceData to check what was saved.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Issue 5: the win screen and its star chests, the duel summary with rematch votes, surrender, the
/// bread animation and the chest tap, on the Board-scene objects they touch.
/// </summary>
public class WinAndDuelTests : GameTest
{
	/// <summary>
	/// These fields are filled by Board and shared by the test that called it; every test builds
	/// its own scene.
	/// </summary>
	GameManager gm;
	WinGameScreen win;
	LevelSelectContainer levels;
	TutorialBase tutorial;
	MainGUI gui;
	BackpackLogic backpack;
	ChestRewardWindow window;
	NoMovesLoafsPopup popup;
	ContainerPvPSummary summary;
	MenuPvP menu;
	NetworkGameLogic net;

	/// <summary>
	/// The Board scene at the end of a level of dungeon `dungeon`; a duel when `master` is given.
	/// GameLogic is kept disabled: its Start built the board long before the win.
	/// </summary>
	void Board(int dungeon = 0, bool? master = null)
	{
		// When master is given, a Photon room is simulated with this client as master or not, and
		// a NetworkGameLogic is created; otherwise the level is offline.
		if (master != null)
			PhotonNetwork.SimulateJoinedRoom(master.Value);
		// The dungeon manager, chest logic and level number are set on the singleton before the
		// scene is built, so components created inside Build see them.
		gm = ASingleton<GameManager>.Instance;
		gm.dungeonsManager = Resources.Load<DungeonsManager>("DungeonsManager");
		gm.chestRewardLogic = Resources.Load<ChestRewardLogic>("ChestRewardLogic");
		gm.currentDungeonLevelNumber = dungeon;
		Host.Build(() => {
			Make<PersistenceData>();
			Wire(Make<SndManager>());
			Make<InputController>();
			GameLogic logic = Make<GameLogic>();
			logic.enabled = false;
			logic.dungeon = gm.dungeonsManager.dungeons[dungeon];
			logic.menuPvP = menu = Wire(Make<MenuPvP>());
			summary = Wire(Hidden<ContainerPvPSummary>());
			if (master != null) {
				logic.networkGame = net = Make<NetworkGameLogic>();
				net.pvpSummary = summary;
			}
			gui = Make<MainGUI>();
			gui.levelupContainer = Make<LevelupContainer>();
			levels = Wire(Hidden<LevelSelectContainer>());
			tutorial = Wire(Hidden<TutorialBase>());
			tutorial.tutorialId = 7;
			// The chest window gets six of each array field, not three. The chest tap test reads
			// rewardIcons at index 5 (one past five rewards), which exists only because of this.
			window = Wire(Hidden<ChestRewardWindow>(), 6);
			popup = Hidden<NoMovesLoafsPopup>();
			popup.breadUseAnim = Hidden<BreadUseAnim>();

			backpack = Wire(Make<BackpackLogic>());
			backpack.ItemPrefab = Host.CreatePrefab("Item");
			backpack.ItemPrefab.AddComponent<UI2DSprite>();
			backpack.ItemPrefab.AddComponent<GameItem>();
			// Thirteen slots: the first five go under the inventory container, the other eight
			// under the backpack object itself.
			for (int i = 0; i < 13; i++) {
				GameObject slot = new GameObject("Slot" + i);
				slot.transform.parent = (i < 5 ? backpack.inventoryContainer : backpack.gameObject).transform;
				slot.AddComponent<BackpackDragAndDropContainer>();
			}

			Holder holder = Make<Holder>();
			holder.tutorials = new[] { tutorial };
			holder.backpackLogic = backpack;
			holder.chestRewardWindow = window;
			holder.noMovesLoafsPopup = popup;

			win = Wire(Hidden<WinGameScreen>());
			win.levelSelectContainer = levels;
			win.pvpSummary = summary;
		});
	}

	/// <summary>
	/// Creates a component and deactivates its object, so tests can see opening turn it on.
	/// </summary>
	static T Hidden<T>() where T : Component
	{
		T c = Make<T>();
		c.gameObject.SetActive(false);
		return c;
	}

	/// <summary>
	/// Gives every object, widget, sprite, animator and sound field (arrays: n of them) its own
	/// object, as the editor wires a window to its children.
	/// </summary>
	static T Wire<T>(T c, int n = 3) where T : Component
	{
		// Only fields of these six types are filled; any other field type, and any array of
		// another type, keeps its value.
		Type[] kinds = { typeof(GameObject), typeof(Sprite), typeof(UILabel), typeof(UI2DSprite), typeof(Animator), typeof(AudioSource) };
		// GetFields without flags returns public fields only, and they are read from T, the static
		// type passed in.
		foreach (FieldInfo f in typeof(T).GetFields()) {
			Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			if (!kinds.Contains(t))
				continue;
			if (!f.FieldType.IsArray) {
				f.SetValue(c, New(t, f.Name));
				continue;
			}
			// Array elements are named after the field plus an index: a chestsOpen field with n =
			// 3 gets chestsOpen0, chestsOpen1 and chestsOpen2.
			Array a = Array.CreateInstance(t, n);
			for (int i = 0; i < n; i++)
				a.SetValue(New(t, f.Name + i), i);
			f.SetValue(c, a);
		}
		return c;
	}

	/// <summary>
	/// Sprites come from the host. A GameObject is returned as is. Any other type is added as a
	/// component to a fresh object with the given name.
	/// </summary>
	static object New(Type t, string name)
	{
		if (t == typeof(Sprite))
			return Host.CreateSprite(name);
		GameObject go = new GameObject(name);
		return t == typeof(GameObject) ? go : go.AddComponent(t);
	}

	/// <summary>
	/// Reads through the current instance each time, so after Load it returns the reloaded stats.
	/// </summary>
	static PlyStats Stats { get { return PersistenceData.Instance.SaveData.PlyStats; } }

	[Fact]
	public void OfflineWinStartsTutorial7AndOpensTheLevelWindowAfterHalfASecond()
	{
		Board();
		levels.buttonsContainer.SetActive(false);
		win.Open();

		Assert.True(SndManager.Instance.gameWin.isPlaying);
		Assert.Equal("summary_win", win.anim.lastPlayedState);
		Assert.True(tutorial.IsWorking());
		Assert.Equal(1, gm.lastDungeonState);
		Assert.Equal(Localization.Get("quest_0_1"), levels.questLabels[0].text);
		// At 0.4 seconds the level window is still closed and nothing has been sent to the cloud.
		// By 0.6 seconds it is open and the cloud send has been logged.
		Host.Run(0.4f);
		Assert.False(levels.gameObject.activeSelf);
		Assert.DoesNotContain(Host.Logs, l => l.StartsWith("Cloud send"));

		Host.Run(0.2f);
		Assert.True(levels.gameObject.activeSelf && levels.buttonsContainer.activeSelf);
		Assert.All(levels.closeButtons, b => Assert.False(b.activeSelf));
		Assert.False(gui.levelupContainer.gameObject.activeSelf);
		Assert.False(backpack.gameObject.activeSelf);
		Assert.False(InputController.Instance.enabled);
		Assert.Contains(Host.Logs, l => l.StartsWith("Cloud send"));
		Assert.Empty(Host.Exceptions);
	}

	[Theory]
	[InlineData(1, false)]
	[InlineData(0, true)]
	public void Tutorial7StaysOffOutsideDungeon0AndOnceDone(int dungeon, bool done)
	{
		Board(dungeon);
		// Marking tutorial 7 done beforehand keeps it off even in dungeon 0; dungeon 1 keeps it
		// off regardless.
		if (done)
			PersistenceData.Instance.SetTutorial(7, false);
		win.Open();
		Assert.False(tutorial.IsWorking());
	}

	[Fact]
	public void OnlineWinOpensTheDuelSummaryOnlyAndNoTutorial()
	{
		Board(0, true);
		win.Open();

		Assert.True(summary.gameObject.activeSelf);
		Assert.False(tutorial.IsWorking());
		Assert.Equal(1, gm.lastDungeonState);
		Host.Run(1f);
		Assert.False(levels.gameObject.activeSelf);
		// An online win adds one point to this player's score and opens the duel summary instead
		// of the level window.
		Assert.Equal((1, 0), (net.ScoreMe, net.ScoreOpponent));
	}

	[Fact]
	public void StarChestOpensItsChestOnceAndStaysCollectedAfterReload()
	{
		Board(2);
		// The first star chest of dungeon 2 is reward index 0, so only IsRewardCollected(2, 0)
		// becomes true.
		win.OnCollectReward1();

		Assert.True(window.IsOpen());
		Assert.False(win.chestRewardIcons[0].activeSelf);
		Assert.True(win.chestsOpen[0].activeSelf);
		Assert.False(win.chestsClose[0].activeSelf);
		window.AfterTap();
		Assert.Equal(3, window.rewards.Count); // chest 70001 holds 3 rewards
		Host.Step();
		// Reloading proves the collected flag was written to disk, not only set in memory.
		PersistenceData.Instance.Load();
		Assert.True(PersistenceData.Instance.IsRewardCollected(2, 0));
		Assert.False(PersistenceData.Instance.IsRewardCollected(2, 1));

		window.OnClose();
		// A second collection of the same chest neither reopens the window nor succeeds; it logs
		// "Cant collect yet".
		win.OnCollectReward1();
		Assert.False(window.IsOpen());
		Assert.Contains("Cant collect yet", Host.Logs);
	}

	[Fact]
	public void ContinueLoadsTown()
	{
		WinGameScreen screen = Make<WinGameScreen>();
		screen.OnContinue();
		Assert.Equal("Town", SceneManager.GetActiveScene().name);
		// Unity's overloaded == reports a destroyed object as null; loading Town destroys the
		// screen.
		Assert.True(screen == null);
	}

	[Theory]
	[InlineData(true, true)]
	[InlineData(false, false)]
	public void SummaryPutsTheMasterLeftWithPortraitsScoresAndMarks(bool master, bool won)
	{
		Board(0, master);
		PersistenceData.Instance.SaveData.PlayerPortraitId = 1;
		// The opponent's info arrives as a name and portrait id 4 from player 2; this player's own
		// portrait id is 1. The resulting sprites are hero_1_big and hero_4_big.
		PhotonNetwork.DeliverEvent(NetworkGameLogic.EV_PLAYER_INFO, new object[] { "Rival", 4 }, 2);
		menu.myTour.SetActive(true);
		summary.OpenWindow(won);

		ContainerPvPSummary s = summary;
		// The master sits on the left and the other player on the right, so me and op swap sides
		// by role before the same assertions apply.
		var me = master ? (s.SprLeftAvatar, s.LeftWin, s.LeftLose, s.LeftShine, s.LeftScore) : (s.SprRightAvatar, s.RightWin, s.RightLose, s.RightShine, s.RightScore);
		var op = master ? (s.SprRightAvatar, s.RightWin, s.RightLose, s.RightShine, s.RightScore) : (s.SprLeftAvatar, s.LeftWin, s.LeftLose, s.LeftShine, s.LeftScore);
		Assert.Equal(("hero_1_big", "hero_4_big"), (me.Item1.sprite2D.name, op.Item1.sprite2D.name));
		Assert.Equal((won, !won, won), (me.Item2.activeSelf, me.Item3.activeSelf, me.Item4.activeSelf));
		Assert.Equal((!won, won, !won), (op.Item2.activeSelf, op.Item3.activeSelf, op.Item4.activeSelf));
		Assert.Equal((won ? "1" : "0", won ? "0" : "1"), (me.Item5.text, op.Item5.text));
		Assert.False(menu.myTour.activeSelf || menu.opponentTour.activeSelf);
	}

	[Fact]
	public void PlayAgainShowsMyVoteAndSendsItThroughPhoton()
	{
		Board(0, true);
		summary.OpenWindow(false);
		summary.ClickPlayAgain();

		// Clicking Play Again records a vote of 1, sends it as EV_PLAY_AGAIN, and shows the tick
		// on the left, the master's side. The opponent's marks stay hidden.
		Assert.Equal(1, net.MePlayAgain);
		PhotonNetwork.SentEvent sent = PhotonNetwork.SentEvents.Last();
		Assert.Equal((NetworkGameLogic.EV_PLAY_AGAIN, (object)1), (sent.Code, sent.Content));
		Assert.True(summary.LeftOk.activeSelf);
		Assert.False(summary.RightOk.activeSelf || summary.RightNot.activeSelf);
	}

	[Theory]
	[InlineData(true, 1, true, false)]
	[InlineData(true, -1, false, true)]
	[InlineData(true, 2, false, false)]
	[InlineData(false, 1, true, false)]
	public void OpponentsVoteFromPhotonShowsOnTheOpponentsSide(bool master, int vote, bool ok, bool not)
	{
		Board(0, master);
		summary.OpenWindow(true);
		// The opponent's vote shows on the side opposite this player: 1 shows the tick, -1 shows
		// the cross, and 2 shows neither. This player's own tick stays off.
		PhotonNetwork.DeliverEvent(NetworkGameLogic.EV_PLAY_AGAIN, vote, 2);

		Assert.Equal(vote, net.OpponentPlayAgain);
		Assert.Equal(ok, (master ? summary.RightOk : summary.LeftOk).activeSelf);
		Assert.Equal(not, (master ? summary.RightNot : summary.LeftNot).activeSelf);
		Assert.False((master ? summary.LeftOk : summary.RightOk).activeSelf);
	}

	[Fact]
	public void BackToTownLeavesTheRoom()
	{
		Board(0, true);
		summary.OpenWindow(true);
		Assert.True(PhotonNetwork.inRoom);
		summary.ClickBackToTown();
		Host.Step();
		Assert.False(PhotonNetwork.inRoom);
	}

	[Fact]
	public void SurrenderYesEndsTheDuelAsMyLossTellsTheOpponentAndCannotReopen()
	{
		Board(0, true);
		ContainerPvPSurrender dialog = Hidden<ContainerPvPSurrender>();
		dialog.OpenWindow();
		Assert.True(dialog.gameObject.activeSelf);
		// Yes ends the game as a 0 to 1 loss, sends EV_SURRENDER, shows the left loss mark and
		// disables input. After that the dialog no longer opens.
		dialog.ClickYes();

		Assert.False(dialog.gameObject.activeSelf);
		Assert.Equal(GameLogic.STATE.ST_GAMEOVER, GameLogic.Instance.State);
		Assert.Equal(NetworkGameLogic.STATE_GAME.S_GAMEOVER, net.State);
		Assert.Equal(NetworkGameLogic.EV_SURRENDER, PhotonNetwork.SentEvents.Last().Code);
		Assert.Equal((0, 1), (net.ScoreMe, net.ScoreOpponent));
		Assert.True(summary.LeftLose.activeSelf);
		Assert.False(InputController.Instance.enabled);
		dialog.OpenWindow();
		Assert.False(dialog.gameObject.activeSelf);
	}

	[Fact]
	public void SurrenderNoClosesTheDialogAndTheDuelGoesOn()
	{
		Board(0, true);
		ContainerPvPSurrender dialog = Hidden<ContainerPvPSurrender>();
		dialog.OpenWindow();
		dialog.ClickNo();

		Assert.False(dialog.gameObject.activeSelf);
		Assert.Equal(NetworkGameLogic.STATE_GAME.S_PLAYING, net.State);
		// No closes the dialog, leaves the network state playing and sends no surrender event.
		Assert.DoesNotContain(PhotonNetwork.SentEvents, e => e.Code == NetworkGameLogic.EV_SURRENDER);
	}

	[Fact]
	public void BreadAnimationEndSpendsTheLoafAndHandsTheBoardBack()
	{
		Board();
		// Input and game state are set as at game over, so the animation end must turn input back
		// on and move the state to ST_DONOTHING.
		InputController.Instance.enabled = false;
		GameLogic.Instance.State = GameLogic.STATE.ST_GAMEOVER;
		bool accepted = false;
		popup.Open(() => accepted = true);
		popup.OnUseBread();
		Assert.True(popup.breadUseAnim.gameObject.activeSelf);

		// The animation's end is sent as a message to its object, and that message runs the accept
		// callback and closes both objects.
		popup.breadUseAnim.gameObject.SendMessage("OnBreadUseAnimEnd");
		Assert.True(accepted);
		Assert.False(popup.gameObject.activeSelf || popup.breadUseAnim.gameObject.activeSelf);
		Assert.True(InputController.Instance.enabled);
		Assert.Equal(GameLogic.STATE.ST_DONOTHING, GameLogic.Instance.State);
		Host.Step();
		PersistenceData.Instance.Load();
		Assert.Equal(4, Stats.Bread);
	}

	[Fact]
	public void ChestTapRollsGrantsShowsAndSavesTheOpenedChestsRewards()
	{
		Board();
		// Level 2 limits the rolled items: each item's preset must have a level requirement of 2
		// or less.
		Stats.Level = 2;
		window.OpenWindow(70003);
		window.OnChestTap();
		Assert.Equal("chest_open", window.anim.lastPlayedState);
		AnimConector chest = Make<AnimConector>();
		// The connector object forwards RewardAfterTap to the window, as the chest animation
		// would.
		chest.Reward = window;
		chest.gameObject.SendMessage("RewardAfterTap");

		var rewards = window.rewards;
		var items = rewards.Where(r => !r.IsMoney() && !r.IsDiamond()).Select(r => r.itemId).ToArray();
		// Chest 70003 yields five rewards, three of them items; the rest are money or diamonds.
		Assert.Equal((5, 3), (rewards.Count, items.Length));
		Assert.All(items, id => Assert.True(ItemsLogic.Instance.PresetsManager.GetPreset(id).levelReq <= 2));
		Assert.Equal(rewards[0].itemCount.ToString(), window.rewardLabels[0].text);
		Assert.False(window.rewardIcons[rewards.Count].gameObject.activeSelf);
		Assert.True(window.btnClose.activeSelf);

		PersistenceData.Instance.Load();
		// The saved money, diamonds and backpack items equal the sums and ids rolled. The
		// opened-chests count becomes 1.
		Assert.Equal(rewards.Where(r => r.IsMoney()).Sum(r => r.itemCount), Stats.StatsMoney);
		Assert.Equal(rewards.Where(r => r.IsDiamond()).Sum(r => r.itemCount), Stats.StatsDiamonds);
		Assert.Equal(items.OrderBy(i => i), PersistenceData.Instance.SaveData.PlyPack.Backpack.Where(i => i > 0).OrderBy(i => i));
		Assert.Equal(1, PersistenceData.Instance.GetStatisticValue(GameStatsType.ChestsOpened));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheHundredthOpenedChestUnlocksItsAchievement()
	{
		Board();
		UM_GameServiceManager service = SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance;
		service.ConnectForTest("Ranger");
		// Starting the count at 98, the first opening reaches 99 and unlocks nothing; the second
		// reaches 100 and unlocks Open100Chests.
		PersistenceData.Instance.SaveData.Statistics[(int)GameStatsType.ChestsOpened] = 98;
		window.OpenWindow(70001);
		window.AfterTap();
		Assert.Empty(service.UnlockedAchievements);

		window.OpenWindow(70001);
		window.AfterTap();
		PersistenceData.Instance.Load();
		Assert.Equal(100, PersistenceData.Instance.GetStatisticValue(GameStatsType.ChestsOpened));
		Assert.Equal(new[] { "Open100Chests" }, service.UnlockedAchievements);
	}

	[Fact]
	public void BackToTownAfterADuelLeavesTheRoomAndLoadsTown()
	{
		Board(0, true);
		summary.OpenWindow(true);
		summary.ClickBackToTown();
		// One Step lets the room be left and the Town scene become active before they are checked.
		Host.Step();
		Assert.False(PhotonNetwork.inRoom);
		Assert.Equal("Town", SceneManager.GetActiveScene().name);
	}
}
