/*
 * Drives town screens on scenes built by TownScene.Build, each with its own component added: the
 * tavern hero shop, the trophy hall with Photon matchmaking, the bestiary, notes, level select,
 * set and stat widgets, and the timed item shop. Wire does the field wiring a scene file would, so
 * each screen helper sets only what Wire cannot make, such as prefabs, loaded assets and widgets
 * under other parents. The helpers store the built Town in town, and the timed shop also stores
 * its row data in data. Stats and the tests read these fields afterwards, so a helper must run
 * before either is used.
 */
using System;
using System.Linq;
using SA.Common.Pattern;
using UnityEngine;
using Xunit;
using static TownScene;

public class TownShopTests : GameTest
{
	/// <summary>
	/// These are the component types Wire creates for unset fields. Fields of any other type are
	/// left alone.
	/// </summary>
	static readonly Type[] Widgets = { typeof(UILabel), typeof(UI2DSprite), typeof(UIScrollView), typeof(UIButton), typeof(UIGrid), typeof(UISlider), typeof(BoxCollider), typeof(TalkCloud), typeof(TweenPosition) };

	/// <summary>
	/// Each screen helper sets this field, and Stats reads the save through it.
	/// </summary>
	Town town;
	/// <summary>
	/// Holds the row data from the last Shop call, so tests can check boughtCount.
	/// </summary>
	ItemShopTimeData data;

	/// <summary>
	/// A shortcut to the live save's stats, valid only after a helper has set town.
	/// </summary>
	PlyStats Stats { get { return town.data.SaveData.PlyStats; } }

	// As the scene would: each unset GameObject/widget field (or null array entry) gets a child object of its
	// own; a tween comes disabled on a widget, a talk cloud with its label.
	static T Wire<T>(T c) where T : Component
	{
		foreach (var f in c.GetType().GetFields())
		{
			// Array fields are matched by element type, so GameObject[] and widget[] fields are
			// filled as well.
			Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			if (type != typeof(GameObject) && Array.IndexOf(Widgets, type) < 0) continue;
			// Each child is named after the field plus an index, 0 for a plain field, so every
			// child name on the component is distinct.
			Func<int, object> make = i => {
				GameObject go = Child(c.gameObject, f.Name + i);
				if (type == typeof(GameObject)) return go;
				Component w = go.AddComponent(type);
				// A talk cloud is wired in turn, so it gets a label of its own.
				if (w is TalkCloud) Wire(w);
				// A tween starts disabled, so it does not play until the code under test enables
				// it.
				if (w is TweenPosition) { go.AddComponent<UIWidget>(); ((TweenPosition)w).enabled = false; }
				return w;
			};
			// An array keeps its size and any entries already set, and only null entries are
			// filled. A caller must therefore allocate each array it wants filled, as the level
			// and set tests do. A plain field that is already set is kept.
			if (f.GetValue(c) is Array a)
				for (int i = 0; i < a.Length; i++) a.SetValue(a.GetValue(i) ?? make(i), i);
			else if (f.GetValue(c) == null)
				f.SetValue(c, make(0));
		}
		return c;
	}

	static T Add<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	// TAVERN

	TavernContainer Tavern()
	{
		TavernContainer tav = null;
		town = Build(more: t => {
			tav = Wire(Add<TavernContainer>(t.root, "Tavern"));
			// The tavern's stats asset is loaded from Resources; Wire does not create it.
			tav.playerStatsSO = Resources.Load<PlayerStatsSO>("PlayerStatsSO");
			// Six hero items with ids 0 to 5 go under the character container, matching the six
			// prices the shop lists.
			for (int i = 0; i < 6; i++)
				Wire(Add<SelectHeroTavern>(tav.characterItemsContainer, "Hero" + i)).heroID = i;
			t.menu.containerTavern = tav;
			// The diamond shop exists but starts closed, so a buy without enough diamonds has a
			// shop to open.
			t.holder.shopDiamondsPopup = Wire(Add<ShopDiamondsPopup>(t.root, "ShopDiamonds"));
			t.holder.shopDiamondsPopup.gameObject.SetActive(false);
		});
		Host.Step();
		return tav;
	}

	[Fact]
	public void ShowShopPairsItemsWithHeroInfosAndShowsThePickedHero()
	{
		var tav = Tavern();
		// With hero 1 unlocked and picked, heroes 0 and 1 are expected unlocked and heroes 2 to 5
		// locked.
		town.data.SaveData.UnlockedHeroes.Add(1);
		town.data.SaveData.PlayerPortraitId = 1;

		tav.TavernShowShop();

		Assert.Equal(new[] { 0, 0, 50, 100, 150, 250 }, tav.characterItems.Select(i => i.price));
		Assert.Equal("hero_3_medium", tav.characterItems[3].face.sprite2D.name);
		Assert.Equal("hero_1_big", tav.playerFace.sprite2D.name);
		// The hero name and description keys are one above the hero id. Hero 1 uses key 2 here,
		// and hero 2's buy log uses hero_name_3.
		Assert.Equal(Localization.Get("hero_name_2"), tav.labelHeroName.text);
		Assert.Equal(Localization.Get("hero_desc_2"), tav.labelHeroInfo.text);
		Assert.True(tav.pickedGo.activeSelf);
		Assert.False(tav.btnBuyGo.activeSelf || tav.btnChooseGo.activeSelf || tav.buttonsContainer.activeSelf);
		Assert.True(tav.characterItems[1].pickedGo.activeSelf && tav.characterItems[1].selectedGo.activeSelf);
		Assert.Equal(new[] { false, false, true, true, true, true }, tav.characterItems.Select(i => i.lockedGo.activeSelf));
	}

	[Theory]
	[InlineData(4, false, "")]
	[InlineData(1, true, "free")]
	[InlineData(2, true, "50")]
	public void AHeroShowsChooseWhenUnlockedElseBuyWithPriceOrFree(int hero, bool buy, string price)
	{
		var tav = Tavern();
		town.data.SaveData.UnlockedHeroes.Add(4);
		tav.TavernShowShop();

		tav.characterItems[hero].gameObject.SendMessage("OnClick");

		Assert.Equal(buy, tav.btnBuyGo.activeSelf);
		Assert.Equal(!buy, tav.btnChooseGo.activeSelf);
		Assert.Equal(Localization.Get(price), tav.labelPrice.text);
		Assert.True(tav.characterItems[hero].selectedGo.activeSelf);
		Assert.False(tav.characterItems[0].selectedGo.activeSelf);
	}

	[Fact]
	public void BuyAtExactPriceSpendsUnlocksPicksSavesAndLogs()
	{
		var tav = Tavern();
		// A signed-in game service lets the UnlockHero achievement go through.
		Singleton<UM_GameServiceManager>.Instance.ConnectForTest("Player");
		// This is exactly hero 2's price, so the balance ends at 0 and the spent total at 50.
		Stats.StatsDiamonds = 50;
		tav.TavernShowShop();
		tav.characterItems[2].gameObject.SendMessage("OnClick");

		tav.OnClickBuy();

		Assert.Equal(0, Stats.StatsDiamonds);
		Assert.Equal(50, Stats.DiamondsSpentTotal);
		Assert.True(tav.pickedGo.activeSelf);
		Assert.False(tav.characterItems[2].lockedGo.activeSelf);
		Assert.Contains("UnlockHero", Singleton<UM_GameServiceManager>.Instance.UnlockedAchievements);
		Assert.Contains(Host.Logs, l => l.Contains("BuyHero hero=" + Localization.Get("hero_name_3") + " unlocked=2"));
		// Reloading from disk proves that both the pick and the unlock were saved.
		town.data.Load();
		Assert.Equal(2, town.data.SaveData.PlayerPortraitId);
		Assert.True(town.data.IsHeroUnlocked(2));
	}

	[Fact]
	public void ShortOfDiamondsOpensTheDiamondShopWhoseRetryBuys()
	{
		var tav = Tavern();
		// The balance is one diamond short of hero 2's price of 50, so nothing is spent and the
		// diamond shop opens.
		Stats.StatsDiamonds = 49;
		tav.TavernShowShop();
		tav.characterItems[2].gameObject.SendMessage("OnClick");

		tav.OnClickBuy();

		ShopDiamondsPopup shop = town.holder.shopDiamondsPopup;
		Assert.True(shop.gameObject.activeSelf);
		Assert.Equal(49, Stats.StatsDiamonds);
		Assert.False(town.data.IsHeroUnlocked(2));

		// onCompletedAction retries the buy: 60 minus 50 leaves 10, and hero 2 is picked.
		Stats.StatsDiamonds = 60;
		shop.onCompletedAction();
		Assert.Equal(10, Stats.StatsDiamonds);
		Assert.Equal(2, town.data.SaveData.PlayerPortraitId);
	}

	[Fact]
	public void ChoosePicksAndTheBackKeyLeavesTheShopThroughTheMapMenu()
	{
		var tav = Tavern();
		town.data.SaveData.UnlockedHeroes.Add(4);
		// Entering the tavern through the map menu first gives the back key a path back through
		// that menu.
		town.menu.OnTownTawernBtnClick();
		tav.TavernShowShop();
		tav.characterItems[4].gameObject.SendMessage("OnClick");

		tav.OnClickChoose();

		Assert.Equal(4, town.data.SaveData.PlayerPortraitId);
		Assert.True(tav.pickedGo.activeSelf && tav.characterItems[4].pickedGo.activeSelf);

		// Back leaves the character list and returns to the tavern buttons, while the town
		// container stays hidden.
		Host.SetKey(KeyCode.Escape, true);
		Host.Step();
		Assert.True(tav.gameObject.activeSelf && tav.buttonsContainer.activeSelf);
		Assert.False(tav.containerCharacters.activeSelf || town.menu.containerTown.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	// TROPHY HALL

	TrophyContainer Trophy(int magicItem = 0)
	{
		TrophyContainer tr = null;
		town = Build(more: t => {
			tr = Wire(Add<TrophyContainer>(t.root, "Trophy"));
			foreach (GameObject panel in new[] { tr.containerFriends, tr.containerAchivs, tr.containerQuests, tr.containerMultiplayer })
			{
				// A width of 200 at x 100 puts each panel's left edge at 0, which the slide test's
				// expected position depends on.
				panel.AddComponent<UIWidget>().width = 200;
				panel.transform.localPosition = new Vector3(100, 0, 0);
			}
			t.menu.containerTrophy = tr;
			// Matchmaking looks for a NetworkManager. The message popup starts closed, so an
			// opened error is visible.
			Add<NetworkManager>(t.root, "NetworkManager");
			t.holder.containerPopupMsg = Wire(Add<ContainerPopupMsg>(t.root, "PopupMsg"));
			t.holder.containerPopupMsg.gameObject.SetActive(false);
		});
		// The caller's value goes into inventory slot 2 before the step. The multiplayer tests
		// pass different values to choose their route.
		town.data.SaveData.PlyPack.Inventory[2] = magicItem;
		Host.Step();
		return tr;
	}

	[Theory]
	[InlineData(Declarations.MULTI_MIN_LVL - 1, true, "cloud_king_0")]
	[InlineData(Declarations.MULTI_MIN_LVL, false, "cloud_king_1")]
	public void TrophyHallShowsThePortraitGatesMultiplayerByLevelAndConnects(int level, bool blocked, string cloud)
	{
		var tr = Trophy();
		Stats.Level = level;
		town.data.SaveData.PlayerPortraitId = 3;

		town.menu.OnTownTrophyBtnClick();

		Assert.Equal("hero_3_big", tr.PlayerPhoto.sprite2D.name);
		Assert.Equal(blocked, tr.BtnBlock.activeSelf);
		Assert.Equal(!blocked, tr.BtnMultiCollider.enabled);
		Assert.Equal(Localization.Get(cloud), tr.talkCloud.label.text);
		// Opening the hall starts the Photon connection.
		Assert.Equal(ClientState.ConnectingToMasterserver, PhotonNetwork.connectionStateDetailed);
	}

	[Theory]
	[InlineData("Friends", "containerFriends")]
	[InlineData("Achiev", "containerAchivs")]
	[InlineData("Quests", "containerQuests")]
	public void APanelSlidesTheCharacterAsideAndHidingSlidesItBack(string panel, string field)
	{
		var tr = Trophy();
		// A starting point away from the panels shows that hiding returns the tween to the exact
		// saved position.
		tr.tweenPos.transform.localPosition = new Vector3(-100, 36, 0);
		town.menu.OnTownTrophyBtnClick();
		var container = (GameObject)typeof(TrophyContainer).GetField(field).GetValue(tr);

		// The Show and Hide methods are chosen by name, so one theory covers three panels.
		tr.SendMessage("Show" + panel);
		Host.Run(1.2f);
		// Halfway between the root's left edge (-360) and the panel's (0), 30 further left.
		Assert.Equal(-210f, tr.tweenPos.transform.localPosition.x, 3);
		Assert.True(container.activeSelf);
		Assert.False(tr.buttonsContainer.activeSelf);

		tr.SendMessage("Hide" + panel);
		Host.Run(1.2f);
		Assert.Equal(new Vector3(-100, 36, 0), tr.tweenPos.transform.localPosition);
		Assert.True(tr.buttonsContainer.activeSelf);
	}

	[Fact]
	public void ASkillNotForMultiplayerRoutesToTheInfoPanel()
	{
		var tr = Trophy(300000003);
		town.menu.OnTownTrophyBtnClick();

		tr.ShowMultiPlayer();

		Assert.True(tr.containerPvPInfo.activeSelf);
		Assert.False(tr.containerMultiplayer.activeSelf);
	}

	/// <summary>The trophy hall in the lobby, a search just started.</summary>
	TrophyContainer Search(out NetworkManager net)
	{
		var tr = Trophy(300000001);
		// With the simulated server, the connection reaches the lobby within the 0.1 s run.
		PhotonNetwork.SimulateServer(true);
		town.menu.OnTownTrophyBtnClick();
		Host.Run(0.1f);
		net = UnityEngine.Object.FindObjectOfType<NetworkManager>();
		tr.ShowMultiPlayer();
		return tr;
	}

	[Fact]
	public void InTheLobbyMatchmakingSearchesAndStopLeavesTheRoom()
	{
		var tr = Search(out NetworkManager net);
		Assert.True(net.isSearching && tr.containerMultiplayer.activeSelf);
		// Another 0.1 s lets the search create or join a room.
		Host.Run(0.1f);
		Assert.True(PhotonNetwork.inRoom);

		tr.ClickStopSearching();
		Host.Run(0.1f);
		Assert.False(net.isSearching || PhotonNetwork.inRoom || tr.containerMultiplayer.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void StoppingWhileTheRoomIsBeingCreatedLeavesItSoTheNextSearchGoesOn()
	{
		var tr = Search(out NetworkManager net);
		// A single step leaves the room still being created when Stop is clicked.
		Host.Step();
		tr.ClickStopSearching();
		Host.Run(0.1f);
		Assert.False(PhotonNetwork.inRoom);

		// The room left behind must not block the next search.
		tr.ShowMultiPlayer();
		Host.Run(0.1f);
		Assert.True(net.isSearching && PhotonNetwork.inRoom);
	}

	[Fact]
	public void TheRoomsCreatorGoesToTheDuelWhenTheOpponentJoins()
	{
		Search(out NetworkManager net);
		Host.Run(0.1f);
		Assert.True(net.isSearching && PhotonNetwork.inRoom);

		// The room's creator loads the Board scene as soon as a second player joins.
		PhotonNetwork.SimulatePlayerJoined();
		Assert.Equal("Board", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void WithoutTheLobbyMatchmakingShowsMultiErrorAndCloses()
	{
		// There is no simulated server here, so the connection never reaches the lobby and
		// matchmaking reports MultiError.
		var tr = Trophy();
		town.menu.OnTownTrophyBtnClick();
		Host.Run(0.1f);

		tr.ShowMultiPlayer();

		ContainerPopupMsg popup = town.holder.containerPopupMsg;
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal(Localization.Get("MultiError"), popup.labelMsg.text);
		Assert.False(tr.containerMultiplayer.activeSelf || UnityEngine.Object.FindObjectOfType<NetworkManager>().isSearching);
		Assert.True(tr.buttonsContainer.activeSelf);

		// The closed matchmaking panel no longer answers the back key.
		Escape();
		Assert.False(popup.gameObject.activeSelf);
		tr.ShowFriends();
		Escape();
		Assert.True(tr.containerFriends.activeSelf);
		Assert.False(tr.buttonsContainer.activeSelf);
	}

	// BESTIARY

	MonstersListContainer Bestiary(params int[] unlocked)
	{
		// The unlocked monsters are saved before the list is built, so they are in place when the
		// list fills its grids.
		town = Build();
		town.data.SaveData.UnlockedMonsters.AddRange(unlocked);
		MonstersListContainer list = null;
		Host.Build(() => {
			town.holder.enemyStatsContainer = Wire(Add<EnemyStatsContainer>(town.root, "EnemyStats"));
			town.holder.enemyStatsContainer.gameObject.SetActive(false);
			Add<GemSpriteManager>(town.root, "GemSprites");
			// Each grid entry is cloned from this prefab, which carries a sprite, button, toggle
			// and select menu that all share the holder's stats container.
			GameObject prefab = Host.CreatePrefab("Enemy");
			prefab.AddComponent<UI2DSprite>();
			prefab.AddComponent<UIButton>();
			prefab.AddComponent<UIToggle>();
			prefab.AddComponent<MonsterSelectMenu>().enemyStatsContainer = town.holder.enemyStatsContainer;
			list = Add<MonstersListContainer>(town.root, "Monsters");
			list.EnemyPrefab = prefab;
			// The scroll view gets a vertical bar, so the test can read where the list scrolled
			// to.
			Wire(list).scrollViewMonsters.verticalScrollBar = Add<UIProgressBar>(list.gameObject, "Bar");
		});
		Host.Step();
		return list;
	}

	static MonsterSelectMenu[] Monsters(GameObject grid)
	{
		return grid.GetComponentsInChildren<MonsterSelectMenu>(true);
	}

	[Fact]
	public void BestiaryGridsLeaveOutListedIdsAndSelectTheFirstUnlockedGrassMonster()
	{
		var list = Bestiary(1, 2, 6);

		var grids = new[] { list.Grid1, list.Grid2, list.Grid3, list.Grid4, list.Grid5 };
		// Grid 1 is expected to hold ids 1 to 5 and 62, with the listed id 6 in no grid. Grids 2
		// to 5 hold 11–15, 21–25, 31–35 and 41–45.
		Assert.Equal(new[] { "1 2 3 4 5 62", "11 12 13 14 15", "21 22 23 24 25", "31 32 33 34 35", "41 42 43 44 45" },
			grids.Select(g => string.Join(" ", Monsters(g).Select(m => m.monsterId))));
		MonsterSelectMenu[] grass = Monsters(list.Grid1);
		Assert.Equal("enemy_questionmark", grass[0].GetComponent<UIButton>().normalSprite2D.name);
		Assert.Equal("enemy_spider", grass[1].GetComponent<UIButton>().normalSprite2D.name);
		// Only the second grass entry is toggled on, and the stats panel opens on it with health
		// 14.
		Assert.Equal(new[] { false, true, false }, grass.Take(3).Select(m => m.GetComponent<UIToggle>().value));
		EnemyStatsContainer stats = town.holder.enemyStatsContainer;
		Assert.True(stats.gameObject.activeSelf);
		Assert.Equal(Localization.Get("enemy_name_2"), stats.labelName.text);
		Assert.Equal("14", stats.labelHealth.text);
		// After one more step, the scroll bar sits at 0.
		Host.Step();
		Assert.Equal(0f, list.scrollViewMonsters.verticalScrollBar.value);
	}

	[Fact]
	public void AnUnlockedMonsterShowsItsStatsALockedOneClosesThem()
	{
		var list = Bestiary(6);
		EnemyStatsContainer stats = town.holder.enemyStatsContainer;
		Assert.False(stats.gameObject.activeSelf);

		// The first grid-2 entry opens the stats with health 20. The second entry closes them, yet
		// it is still recorded as the last one clicked.
		Monsters(list.Grid2)[0].MonstrerClick();
		Assert.True(stats.gameObject.activeSelf);
		Assert.Equal("20", stats.labelHealth.text);

		Monsters(list.Grid2)[1].MonstrerClick();
		Assert.False(stats.gameObject.activeSelf);
		Assert.Same(Monsters(list.Grid2)[1], list.lastMonsterClicked);
	}

	// NOTES

	NotesListContainer Notes(params int[] unlocked)
	{
		town = Build();
		town.data.SaveData.UnlockedNotes.AddRange(unlocked);
		NotesListContainer notes = null;
		Host.Build(() => {
			PopupNote popup = Wire(Add<PopupNote>(town.root, "PopupNote"));
			popup.gameObject.SetActive(false);
			GameObject prefab = Host.CreatePrefab("Note");
			// The note prefab carries a toggle, collider, button and title label, plus the sprites
			// for locked and unlocked notes.
			prefab.AddComponent<UIToggle>();
			prefab.AddComponent<BoxCollider>();
			NotesSelectMenu menu = prefab.AddComponent<NotesSelectMenu>();
			menu.button = prefab.AddComponent<UIButton>();
			menu.popupNote = popup;
			menu.NoteTitleLabel = Add<UILabel>(prefab, "Title");
			menu.spUnlocked = Host.CreateSprite("unlocked");
			menu.spLocked = Host.CreateSprite("locked");
			notes = Add<NotesListContainer>(town.root, "Notes");
			notes.notePrefab = prefab;
			notes.popupNote = popup;
			Wire(notes).scrollView.verticalScrollBar = Add<UIProgressBar>(notes.gameObject, "Bar");
			// A cellWidth of 50 puts the fifteenth note at 14 × 50 = 700.
			notes.gridParrent.AddComponent<UIGrid>().cellWidth = 50;
		});
		Host.Step();
		return notes;
	}

	[Fact]
	public void NotesListFifteenTitlesLockMissingOnesOpenTheLastUnlocked()
	{
		var notes = Notes(2, 8);

		NotesSelectMenu[] menus = notes.gridParrent.GetComponentsInChildren<NotesSelectMenu>(true);
		Assert.Equal(Enumerable.Range(1, 15), menus.Select(m => m.noteId));
		Assert.Equal(Localization.Get("note_title_15"), menus[14].NoteTitleLabel.text);
		Assert.Equal(700f, menus[14].transform.localPosition.x);
		// Note 1 is not unlocked, so its collider and button are off and it shows the locked
		// sprite.
		Assert.False(menus[0].GetComponent<Collider>().enabled || menus[0].button.enabled);
		Assert.Equal("locked", menus[0].button.normalSprite2D.name);
		// Note 8, the last unlocked note, is toggled on and its text opens in the popup. The
		// scroll bar sits at 0.5.
		Assert.True(menus[7].GetComponent<UIToggle>().value);
		Assert.Equal(Localization.Get("note_text_8"), notes.popupNote.labelText.text);
		Assert.Equal(0.5f, notes.scrollView.verticalScrollBar.value);

		// After the popup is closed and the list is disabled and enabled again, the popup reopens
		// on note 8.
		notes.popupNote.ClosePopup();
		notes.gameObject.SetActive(false);
		notes.gameObject.SetActive(true);
		Assert.True(notes.popupNote.gameObject.activeSelf);
		Assert.Equal(Localization.Get("note_title_8"), notes.popupNote.labelTitle.text);
	}

	[Fact]
	public void NoNoteSelectedOpensThePopupEmptyALockedNoteClosesIt()
	{
		var notes = Notes();
		PopupNote popup = notes.popupNote;
		Assert.True(popup.gameObject.activeSelf);
		// With nothing unlocked, the popup opens with an empty title and text. Clicking locked
		// note 4 closes it.
		Assert.Equal("", popup.labelTitle.text + popup.labelText.text);

		notes.gridParrent.GetComponentsInChildren<NotesSelectMenu>(true)[3].NoteClick();
		Assert.False(popup.gameObject.activeSelf);
	}

	// LEVEL SELECT

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ALevelOpensItsWindowWithQuestsUnlessTheEquipmentTutorialRuns(bool tutorialRunning)
	{
		town = Build();
		// Dungeon 4 has only its second quest done, so only done mark 1 should show.
		town.data.SaveData.Dungeons.Add(new DungeonProgress { id = 4, quests = new[] { false, true, false } });
		LevelSelectContainer window = null;
		LevelSelect level = null;
		TutorialBase tutorial = null;
		Host.Build(() => {
			window = Wire(town.menu.containerLevelSelect.AddComponent<LevelSelectContainer>());
			// All done marks start hidden, so an active mark can only have been set by the window.
			Array.ForEach(window.questDoneMarks, m => m.SetActive(false));
			tutorial = Add<TutorialBase>(town.root, "Tutorial_Equipment");
			town.holder.tutorials = new[] { tutorial };
			level = Wire(Add<LevelSelect>(town.root, "Level"));
		});
		// The window starts closed, so the test can see whether the click opened it.
		town.menu.containerLevelSelect.SetActive(false);
		if (tutorialRunning)
			tutorial.StartTutorial();
		level.SetLevelNumber(4);

		level.OnLevelSelectClicked();

		Assert.Equal(!tutorialRunning, window.gameObject.activeSelf);
		Assert.Equal(tutorialRunning ? "" : Localization.Get("quest_4_2"), window.questLabels[1].text);
		Assert.Equal(!tutorialRunning, window.questDoneMarks[1].activeSelf);
		Assert.False(window.questDoneMarks[0].activeSelf);
		// While the equipment tutorial runs, the click is ignored entirely: the window stays
		// closed, its labels stay empty, and the current level stays at -1.
		Assert.Equal(tutorialRunning ? -1 : 4, ASingleton<GameManager>.Instance.currentDungeonLevelNumber);
	}

	[Fact]
	public void StarsChestsAndFlagsFollowStarsAndSavedRewards()
	{
		town = Build();
		// Records a saved reward for level 7. RefreshChests is expected to show chest 0 open, the
		// other chests closed, and only reward icon 1 shown.
		town.data.CollectStarReward(7, 0, true);
		LevelSelect level = null;
		Host.Build(() => {
			level = Add<LevelSelect>(town.root, "Level");
			level.starsGrid = Add<UIGrid>(level.gameObject, "Stars");
			// Six star objects are made, each under its own slot in the star grid.
			level.stars = Enumerable.Range(0, 6).Select(i => Child(Child(level.starsGrid.gameObject, "Slot" + i), "Star")).ToArray();
			level.chests = new UI2DSprite[3];
			level.chestRewardIcons = new GameObject[3];
			level.chestsOpen = new[] { "open0", "open1", "open2" }.Select(Host.CreateSprite).ToArray();
			level.chestsClose = new[] { "closed0", "closed1", "closed2" }.Select(Host.CreateSprite).ToArray();
			Wire(level);
		});
		level.SetLevelNumber(7);

		// Six of six gives a cell width of 6. Then two of three gives 14, trims the grid to three
		// slots and shows two stars.
		level.SetStarsCount(6, 6);
		Assert.Equal(6f, level.starsGrid.cellWidth);
		level.SetStarsCount(2, 3);
		level.RefreshChests();
		level.SetLock(true, true);
		Host.Step();

		Assert.Equal("7", level.LevelNumberLabel.text);
		Assert.Equal(14f, level.starsGrid.cellWidth);
		Assert.Equal(3, level.starsGrid.transform.childCount);
		Assert.Equal(new[] { true, true, false }, level.stars.Take(3).Select(s => s.activeSelf));
		Assert.Equal(new[] { "open0", "closed1", "closed2" }, level.chests.Select(c => c.sprite2D.name));
		Assert.Equal(new[] { false, true, false }, level.chestRewardIcons.Select(i => i.activeSelf));
		Assert.True(level.lockGo.activeSelf && level.bossGo.activeSelf && level.lockBossFlag.activeSelf);
		Assert.False(level.unlockGo.activeSelf);
	}

	[Fact]
	public void SetPointsAndLabelsShowProgressAndBonus()
	{
		FrameSets sets = Make<FrameSets>();
		sets.points = new GameObject[4];
		sets.activePoints = new GameObject[4];
		Wire(sets);

		// Three of the four points are shown, and only the first of them is active.
		sets.SetPoints(3, 1);
		// A bonus of "0" adds nothing to the name, while "+5" is appended in parentheses.
		sets.SetLabels("Hero", "0");
		Assert.Equal(new[] { true, true, true, false }, sets.points.Select(p => p.activeSelf));
		Assert.Equal(new[] { true, false, false, false }, sets.activePoints.Select(p => p.activeSelf));
		Assert.Equal(Localization.Get("set") + " Hero", sets.labelSetName.text);

		sets.SetLabels("Hero", "+5");
		Assert.Equal(Localization.Get("set") + " Hero (+5)", sets.labelSetName.text);
	}

	[Theory]
	[InlineData(3, false, "+3")]
	[InlineData(-3, false, "-3")]
	[InlineData(0, false, "")]
	[InlineData(3, true, "-3")]
	public void StatDiffsAreSignedGreenOrRedZeroHidden(int diff, bool invert, string text)
	{
		UILabel label = Make<UILabel>();
		CompareStatsElem elem = label.gameObject.AddComponent<CompareStatsElem>();
		elem.colorRed = Color.red;
		elem.coloerGreen = Color.green;

		// A positive difference shows with "+" in green, and a negative one shows with its sign in
		// red. Inverting flips the sign, so 3 becomes red "-3". Zero hides the label and leaves it
		// white.
		elem.SetStats(diff, invert);

		Assert.Equal(text, label.text);
		Assert.Equal(text != "", label.gameObject.activeSelf);
		Assert.Equal(text == "" ? Color.white : text[0] == '+' ? Color.green : Color.red, label.color);
	}

	// TIMED ITEM SHOP

	ItemShopTime Shop(int gold, int itemId = 102050016, int bought = 3)
	{
		// Gold is set after the build and before the step. LoadItem then runs on row data kept in
		// the data field for later checks.
		town = Build();
		ItemShopTime row = null;
		Host.Build(() => {
			town.menu.popupItem = Wire(Add<PopupItem>(town.root, "PopupItem"));
			town.menu.popupItem.gameObject.SetActive(false);
			town.holder.noMoneyPopup = Wire(Add<NoMoneyPopup>(town.root, "NoMoney"));
			town.holder.noMoneyPopup.gameObject.SetActive(false);
			row = Add<ItemShopTime>(town.root, "Row");
			row.btnBuyOne = Add<UIButton>(row.gameObject, "BtnBuyOne");
			row.btnBuyAll = Add<UIButton>(row.gameObject, "BtnBuyAll");
			// The stock and buy value labels are all named LabelValue under their slider and
			// buttons. The popup test finds its copy of the stock label by that name.
			row.inStoreSlider = Child(row.gameObject, "InStore");
			row.labelBuyOneValue = Add<UILabel>(row.btnBuyOne.gameObject, "LabelValue");
			row.labelBuyAllValue = Add<UILabel>(row.btnBuyAll.gameObject, "LabelValue");
			row.labelInStoreValue = Add<UILabel>(row.inStoreSlider, "LabelValue");
			Wire(row);
		});
		Stats.StatsMoney = gold;
		Host.Step();
		row.LoadItem(data = new ItemShopTimeData(0, itemId) { boughtCount = bought });
		return row;
	}

	[Theory]
	[InlineData(100010001, 11, "89", "24 GOLD", "9968 GOLD")]
	[InlineData(101030011, 3, "47", "24 GOLD", "7614 GOLD")]
	[InlineData(102050016, 3, "7", "40 GOLD", "490 GOLD")]
	public void ARowShowsItemRankStockByRarityAndPrices(int itemId, int bought, string stock, string one, string all)
	{
		var row = Shop(0, itemId, bought);
		// Two copies already in the backpack give rank 2/4 and a half-full rank slider. LoadItem
		// runs again to pick them up.
		town.data.SaveData.PlyPack.itemsData.Add(new ItemData(itemId, 0, 1, BackpackDragAndDropContainer.CONTAINER_TYPE.BACKPACK) { itemCount = 2 });

		row.LoadItem(data);

		Assert.Equal(Localization.Get("item_name_" + itemId), row.labelName.text);
		Assert.Equal(ItemsLogic.Instance.PresetsManager.GetPreset(itemId).icon, row.itemSpr.sprite2D);
		Assert.Equal("2/4", row.labelRankValue.text);
		Assert.Equal(0.5f, row.sliderRank.value);
		// For the third row, 3 bought leaves 7 in stock. The BuyOne test shows one more purchase
		// leaving 6.
		Assert.Equal((stock, one, all), (row.labelInStoreValue.text, row.labelBuyOneValue.text, row.labelBuyAllValue.text));
	}

	[Fact]
	public void BuyOnePaysAddsToTheBackpackRecordsAndRefreshes()
	{
		var row = Shop(45);

		// 45 gold pays the 40 price and leaves 5. The next copy then costs 50, and one fewer is in
		// stock.
		row.OnBuyOne();

		Assert.Equal(5, Stats.StatsMoney);
		Assert.Equal(4, data.boughtCount);
		Assert.Equal(("6", "50 GOLD"), (row.labelInStoreValue.text, row.labelBuyOneValue.text));
		Assert.True(row.btnBuyOne.isEnabled);
		Host.Step();
		town.data.Load();
		// After the step, the saved backpack is reloaded to prove the item landed in slot 0.
		Assert.Equal(102050016, town.data.SaveData.PlyPack.Backpack[0]);
	}

	[Fact]
	public void BuyAllTakesTheRestAndSoldOutDisablesAndBuysNothing()
	{
		var row = Shop(1000);

		// 1000 gold pays 490 for the seven copies left, leaving 510 and raising boughtCount to 10.
		row.OnBuyAll();

		Assert.Equal(510, Stats.StatsMoney);
		Assert.Equal(10, data.boughtCount);
		Assert.Equal("0", row.labelInStoreValue.text);
		Assert.False(row.btnBuyOne.isEnabled || row.btnBuyAll.isEnabled);
		// Seven copies: the first takes a slot, six more rank it up twice (2 and 4 copies).
		Assert.Equal(2, town.backpack.GetItemById(102050016).itemData.level);

		// Once sold out, another buy takes no gold and adds no count; the no-money popup is
		// expected instead.
		row.OnBuyOne();
		Assert.Equal(510, Stats.StatsMoney);
		Assert.Equal(10, data.boughtCount);
		Assert.True(town.holder.noMoneyPopup.gameObject.activeSelf);
	}

	[Fact]
	public void ShortOfGoldOpensNoMoneyPopupWhoseAcceptRetries()
	{
		var row = Shop(25);
		// 25 gold is 15 short of the 40 price, and the 5 diamonds are there to cover the
		// difference.
		Stats.StatsDiamonds = 5;

		row.OnBuyOne();

		NoMoneyPopup popup = town.holder.noMoneyPopup;
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("15", popup.labelMissMoney.text);
		Assert.Equal((25, 3), (Stats.StatsMoney, data.boughtCount));

		// Accepting spends 2 diamonds, takes all 25 gold and completes the purchase.
		popup.OnAccept();
		Assert.Equal((3, 0, 4), (Stats.StatsDiamonds, Stats.StatsMoney, data.boughtCount));
	}

	[Fact]
	public void ARowClickShowsThePopupWithCopiesThatFollowTheRow()
	{
		var row = Shop(1000);

		row.OnClickItem();

		PopupItem popup = town.menu.popupItem;
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal(Localization.Get("item_name_102050016"), popup.labelName.text);
		// The popup's buy buttons are copies parented to the popup itself, placed as the row's
		// widgets are.
		Assert.Same(popup.transform, popup.btnBuyOneGo.transform.parent);
		Assert.Equal(new Vector3(0, -86, 0), popup.inStoreSlider.transform.localPosition);

		// Buying all on the row also updates the copied stock label and buttons in the popup.
		row.OnBuyAll();
		Assert.Equal("0", popup.inStoreSlider.transform.FindChild("LabelValue").GetComponent<UILabel>().text);
		Assert.False(popup.btnBuyOneGo.GetComponent<UIButton>().isEnabled || popup.btnBuyAllGo.GetComponent<UIButton>().isEnabled);
	}
}
