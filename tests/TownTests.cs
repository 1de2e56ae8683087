using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using CT = BackpackDragAndDropContainer.CONTAINER_TYPE;
using static TownSetup;

public class TownTests : GameTest
{
	const int Sword = 100010001, Dagger = 100010002, Fireball = 300000001;

	/// <summary>The Town core with one room (or other part) made by `make` inside its build.</summary>
	static (Town, T) With<T>(Func<Town, T> make, int backpackSlots = 4) where T : class
	{
		T made = null;
		Town t = Build(backpackSlots, town => made = make(town));
		return (t, made);
	}

	static T Room<T>(Town t, params string[] lines) where T : TownRoomBaseContainer
	{
		T room = Child(t.root, typeof(T).Name).AddComponent<T>();
		room.buttonsContainer = Child(room.gameObject, "Buttons");
		room.characterDialogs = ScriptableObject.CreateInstance<CharacterDialogs>();
		if (lines.Length > 0)
			room.characterDialogs.dialogs.Add(new DialogInfo { dialogElems = lines.Select(l => new DialogElem { text = l }).ToList() });
		return room;
	}

	static TweenPosition Character(GameObject room)
	{
		TweenPosition tween = Child(room, "Character").AddComponent<TweenPosition>();
		tween.gameObject.AddComponent<UIWidget>();
		tween.enabled = false;
		return tween;
	}

	static TalkCloud Cloud(GameObject room)
	{
		TalkCloud cloud = Child(room, "TalkCloud").AddComponent<TalkCloud>();
		cloud.label = Child(cloud.gameObject, "Label").AddComponent<UILabel>();
		cloud.textKey = "free";
		return cloud;
	}

	static BakerContainer Baker(Town t)
	{
		BakerContainer baker = Room<BakerContainer>(t, "Fresh bread!", "Come again.");
		baker.tweenPos = Character(baker.gameObject);
		baker.talkCloud = Cloud(baker.gameObject);
		baker.BtnBake = Child(baker.buttonsContainer, "BtnBake");
		baker.fbTxt = Child(Child(baker.buttonsContainer, "BtnFB"), "Label").AddComponent<UILabel>();
		baker.loafContainer = Child(baker.gameObject, "Loafs").AddComponent<LoafsContainer>();
		baker.loafContainer.displayBread = Child(baker.loafContainer.gameObject, "Bread").AddComponent<DisplayBread>();
		baker.loafContainer.displayBread.label = baker.loafContainer.displayBread.gameObject.AddComponent<UILabel>();
		return baker;
	}

	static BlacksmithContainer Smith(Town t)
	{
		BlacksmithContainer smith = Room<BlacksmithContainer>(t);
		smith.tweenPos = Character(smith.gameObject);
		smith.containerBackpack = t.backpack.gameObject;
		smith.containerInventory = t.backpack.inventoryContainer;
		smith.blacksmithItems = Child(smith.gameObject, "Items");
		smith.blacksmithItems.AddComponent<BlacksmithLogic>().ItemPrefab = t.backpack.ItemPrefab;
		smith.blacksmithUpgrade = Child(smith.gameObject, "Upgrade");
		t.holder.blacksmithUpgradeLogic = smith.blacksmithUpgrade.AddComponent<BlacksmithUpgradeLogic>();
		t.holder.blacksmithUpgradeLogic.ItemPrefab = t.backpack.ItemPrefab;
		for (int i = 0; i < 3; i++)
			Child(i < 2 ? smith.blacksmithUpgrade : smith.blacksmithItems, "Slot" + i).AddComponent<BackpackDragAndDropContainer>();
		Child(smith.blacksmithItems, "Slot3").AddComponent<BackpackDragAndDropContainer>();
		return smith;
	}

	static HeroContainer Hero(Town t)
	{
		Child(t.root, "Player").AddComponent<PlayerLogic>();
		HeroContainer hero = Room<HeroContainer>(t);
		hero.backpackContainer = t.backpack.gameObject;
		hero.inventoryContainer = t.backpack.inventoryContainer;
		hero.realMageSlotsParent = t.backpack.inventoryContainer.transform;
		t.backpack.gameObject.AddComponent<AspectPosition>().position4x3 = new Vector3(-14, 19, 0);
		t.backpack.inventoryContainer.AddComponent<AspectPosition>().position4x3 = new Vector3(-187, 17, 0);
		ContainerPlayer player = Child(hero.gameObject, "ContainerPlayer").AddComponent<ContainerPlayer>();
		player.playerPhoto = player.gameObject.AddComponent<UI2DSprite>();
		player.labelName = Child(player.gameObject, "Name").AddComponent<UILabel>();
		player.labelLevel = Child(player.gameObject, "Level").AddComponent<UILabel>();
		player.labelMoney = Child(player.gameObject, "Money").AddComponent<UILabel>();
		player.labelDiamonds = Child(player.gameObject, "Diamonds").AddComponent<UILabel>();
		return hero;
	}

	static MageContainer Mage(Town t, HeroContainer hero)
	{
		MageContainer mage = Room<MageContainer>(t, "Magic!");
		mage.tweenPos = Character(mage.gameObject);
		mage.talkCloud = Cloud(mage.gameObject);
		mage.containerMageItems = Child(mage.gameObject, "MageItems");
		BackpackMageSlots slots = mage.backpackMageSlots = Child(mage.gameObject, "MageSlots").AddComponent<BackpackMageSlots>();
		slots.heroContainer = hero;
		slots.mageLogic = Child(mage.gameObject, "MageLogic").AddComponent<MageLogic>();
		slots.mageSlotFake_1 = Child(slots.gameObject, "Fake1");
		slots.mageSlotFake_2 = Child(slots.gameObject, "Fake2");
		slots.mageSlotFake_3 = Child(slots.gameObject, "Fake3");
		slots.labelItem_1 = Child(slots.gameObject, "Label1").AddComponent<UILabel>();
		slots.labelItem_2 = Child(slots.gameObject, "Label2").AddComponent<UILabel>();
		slots.labelItem_3 = Child(slots.gameObject, "Label3").AddComponent<UILabel>();
		slots.mageSlotFake_2.transform.localPosition = new Vector3(0, -100, 0);
		slots.mageSlotFake_3.transform.localPosition = new Vector3(0, -200, 0);
		return mage;
	}

	static void Escape()
	{
		Host.SetKey(KeyCode.Escape, true);
		Host.Step();
		Host.SetKey(KeyCode.Escape, false);
		Host.Step();
	}

	static SaveData Saved()
	{
		PersistenceData data = PersistenceData.Instance;
		SaveData live = data.SaveData;
		data.Load();
		SaveData saved = data.SaveData;
		data.SaveData = live;
		return saved;
	}

	[Fact]
	public void TownStartBuildsTheRoomsAndPrintsWhatTheirClicksDid()
	{
		string dir = Host.PersistentDataPath;
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { TownScene.Run(); }
		finally { Console.SetOut(console); Host.PersistentDataPath = dir; }
		string printed = output.ToString();

		Assert.Contains("social page clicked twice: diamonds 20", printed);
		Assert.Contains("upgraded dagger -> backpack slot 1, item 100010002 level 1, bench empty True", printed);
		Assert.Contains("Magic Fireball\", back key -> slot under Inventory", printed);
		Assert.EndsWith("Errors in scripts: 0" + Environment.NewLine, printed);
	}

	[Fact]
	public void RoomOpensAndItsFirstDialogPagesInTheSharedTalkBoxAndClosesOnTheLastElement()
	{
		var (t, room) = With(town => Room<TownRoomBaseContainer>(town, "one", "two"));
		room.gameObject.SetActive(false);
		room.buttonsContainer.SetActive(false);

		room.OpenContainer();
		Assert.True(room.gameObject.activeSelf && room.buttonsContainer.activeSelf);

		room.OnShowTalk();
		Assert.Same(t.talk, room.dialogBox);
		Assert.True(t.talk.gameObject.activeSelf && t.talk.btnDialog.gameObject.activeSelf);
		Assert.Equal("one", t.talk.label.text);
		Assert.False(room.buttonsContainer.activeSelf);

		t.talk.OnBtnDialog();
		Assert.Equal("two", t.talk.label.text);
		t.talk.OnBtnDialog();
		Assert.False(t.talk.gameObject.activeSelf);
		Assert.True(room.buttonsContainer.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void HideWindowCallsBackWhileTheBoxIsStillOpen()
	{
		DialogBox box = Build().talk;
		bool openDuringCallback = false;
		box.Open("plain", () => openDuringCallback = box.gameObject.activeSelf);
		Assert.False(box.btnDialog.gameObject.activeSelf);

		box.HideWindow();
		Assert.True(openDuringCallback);
		Assert.False(box.gameObject.activeSelf);
	}

	[Fact]
	public void RoomWithoutDialogsLogsAndStaysAsItIs()
	{
		var (t, room) = With(town => Room<TownRoomBaseContainer>(town));

		room.OnShowTalk();
		Assert.Contains(Host.Logs, l => l.Contains("No dialogs to show in"));
		Assert.True(room.buttonsContainer.activeSelf);
		Assert.False(t.talk.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(false, false)]
	[InlineData(true, true)]
	public void BakerOpensAtRestWithLoafsClosedBakeButtonForNonSubscribersAndPrizeUntilClaimed(bool subscriber, bool prizeClaimed)
	{
		var (t, baker) = With(Baker);
		t.data.SaveData.PlyStats.IsSubscribe = subscriber;
		t.data.SaveData.PlyStats.FBPrize = prizeClaimed;
		baker.tweenPos.transform.localPosition = new Vector3(-300, 0, 0);

		baker.OpenContainer();
		Assert.Equal(Vector3.zero, baker.tweenPos.transform.localPosition);
		Assert.False(baker.loafContainer.gameObject.activeSelf);
		Assert.Equal("Free", baker.talkCloud.label.text);
		Assert.Equal(!subscriber, baker.BtnBake.activeSelf);
		Assert.Equal("20 Free", baker.fbTxt.text);
		Assert.Equal(!prizeClaimed, baker.fbTxt.transform.parent.gameObject.activeSelf);
	}

	[Fact]
	public void SocialPrizeIsGrantedOnceSavedAndLoggedWhileThePageOpensEachTime()
	{
		var (t, baker) = With(Baker);
		baker.OpenContainer();

		baker.OnFBClick();
		Assert.NotNull(Host.LastOpenedUrl);
		Host.LastOpenedUrl = null;
		baker.OnFBClick();
		Assert.NotNull(Host.LastOpenedUrl);

		Assert.Equal(Declarations.FB_PRICE, t.data.SaveData.PlyStats.StatsDiamonds);
		Assert.Equal(Declarations.FB_PRICE, Saved().PlyStats.DiamondsGetTotal);
		Assert.True(Saved().PlyStats.FBPrize);
		Assert.Single(Host.Logs, l => l.Contains("DiamondsGet") && l.Contains("Facebook"));
		Assert.False(baker.fbTxt.transform.parent.gameObject.activeSelf);
	}

	[Fact]
	public void BakePanelOpensAndTheLastBackListenerClosesItFirst()
	{
		var (t, baker) = With(Baker);
		t.data.SaveData.PlyStats.Bread = 7;
		baker.OpenContainer();

		baker.OnShowBake();
		Assert.True(baker.loafContainer.gameObject.activeSelf);
		Assert.Equal("7", baker.loafContainer.displayBread.label.text);
		Assert.False(baker.buttonsContainer.activeSelf || baker.talkCloud.gameObject.activeSelf);

		int later = 0;
		System.Action laterListener = () => later++;
		HardwareButtonService.AddListener(laterListener);
		Escape();
		Assert.Equal(1, later);
		Assert.True(baker.loafContainer.gameObject.activeSelf);

		HardwareButtonService.RemoveListener(laterListener);
		HardwareButtonService.RemoveListener(() => later += 10);
		Escape();
		Assert.False(baker.loafContainer.gameObject.activeSelf);
		Assert.True(baker.buttonsContainer.activeSelf);
		Escape();
		Assert.Equal(1, later);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void BakerSlidesBetweenTheScreenAndDialogLeftSidesAndBackWhenTheDialogCloses()
	{
		Host.SetScreen(1000, 600);
		var (t, baker) = With(Baker);
		baker.OpenContainer();

		baker.OnShowTalk();
		Assert.False(baker.talkCloud.gameObject.activeSelf);
		Host.Run(1.1f);
		Assert.Equal(-280f, baker.tweenPos.transform.localPosition.x, 3);

		t.talk.OnBtnDialog();
		t.talk.OnBtnDialog();
		Host.Run(1.1f);
		Assert.Equal(0f, baker.tweenPos.transform.localPosition.x, 3);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void BlacksmithOpensPanelsWithBackpackAndInventoryPlacedByAspect()
	{
		var (_, smith) = With(Smith);
		smith.OpenContainer();
		Assert.Equal(new Vector3(-26.7f, 19.2f, 0f), smith.containerBackpack.transform.localPosition);
		Assert.Equal(new Vector3(-206f, 17f, 0f), smith.containerInventory.transform.localPosition);

		smith.OnStoprageOpen();
		Assert.True(smith.blacksmithItems.activeSelf && smith.containerBackpack.activeSelf && smith.containerInventory.activeSelf);
		Assert.False(smith.buttonsContainer.activeSelf);
		smith.OnStoprageHide();
		smith.OnUpgradeOpen();
		Assert.False(smith.blacksmithItems.activeSelf);
		Assert.True(smith.blacksmithUpgrade.activeSelf && smith.containerBackpack.activeSelf);
		smith.OnUpgradeHide();
		Assert.False(smith.blacksmithUpgrade.activeSelf || smith.containerBackpack.activeSelf || smith.containerInventory.activeSelf);
		Assert.True(smith.buttonsContainer.activeSelf);
	}

	[Theory]
	[InlineData(4, true)]
	[InlineData(1, false)]
	public void UpgradeMovesALevelHigherCopyToAFreeBackpackSlotUnlessTheBackpackIsFull(int backpackSlots, bool upgraded)
	{
		var (t, smith) = With(Smith, backpackSlots);
		PlayerBackpack pack = t.data.SaveData.PlyPack;
		pack.Backpack[0] = Sword;
		pack.BlacksmithUpgrade[0] = Dagger;
		pack.itemsData.Add(new ItemData(Dagger, 0, 2, CT.BLACKSMITH_UPGRADE));
		smith.OpenContainer();
		smith.OnUpgradeOpen();
		Host.Step();

		smith.OnUpgrade();
		Host.Step();
		GameItem onBench = t.holder.blacksmithUpgradeLogic.GetGameItem(0);
		if (upgraded)
		{
			Assert.Null(onBench);
			GameItem copy = t.backpack.ItemSlots[1].GetComponentInChildren<GameItem>(true);
			Assert.Equal((Dagger, 3, CT.BACKPACK), (copy.item.Id, copy.itemData.level, copy.itemData.containerType));
			Assert.Equal((Dagger, 0), (Saved().PlyPack.Backpack[1], Saved().PlyPack.BlacksmithUpgrade[0]));
			Assert.DoesNotContain(Saved().PlyPack.itemsData, d => d.containerType == CT.BLACKSMITH_UPGRADE);
		}
		else
		{
			Assert.Equal(2, onBench.itemData.level);
			Assert.Contains("No slot to add item", Host.Logs);
		}
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void BlacksmithSlotsLoadWithTheirItemDataAndSaveBackMovedItemsAndEmptySlots()
	{
		var (t, smith) = With(Smith);
		PlayerBackpack pack = t.data.SaveData.PlyPack;
		pack.Blacksmith[1] = Sword;
		pack.itemsData.Add(new ItemData(Sword, 1, 4, CT.BLACKSMITH));
		BlacksmithLogic logic = smith.blacksmithItems.GetComponent<BlacksmithLogic>();
		Host.Step();

		Transform[] slots = smith.blacksmithItems.GetComponentsInChildren<BackpackDragAndDropContainer>(true).Select(s => s.transform).ToArray();
		GameItem item = slots[1].GetComponentInChildren<GameItem>(true);
		Assert.Equal(4, item.itemData.level);
		Assert.Equal(0, logic.GetEmptySlotId());

		item.transform.SetParent(slots[0]);
		logic.SaveBlacksmith();
		Host.Step();
		Assert.Equal(1, logic.GetEmptySlotId());
		Assert.Equal(0, item.itemData.slotId);
		Assert.Equal(new[] { Sword, 0 }, Saved().PlyPack.Blacksmith.Take(2));
	}

	[Fact]
	public void MageShopMovesMagicSlotsUnderPlaceholdersTracksNamesAndBackPutsThemBack()
	{
		var (t, mage) = With(town => Mage(town, Hero(town)));
		t.data.SaveData.PlyPack.Inventory[2] = Fireball;
		Host.Step();
		BackpackMageSlots slots = mage.backpackMageSlots;
		mage.OpenContainer();

		mage.MageShowShop();
		Assert.True(mage.containerMageItems.activeSelf);
		Assert.Same(slots.mageSlotFake_3.transform, t.backpack.inventoryMagicSlot_3.transform.parent);
		Assert.Equal(slots.mageSlotFake_2.transform.position, t.backpack.inventoryMagicSlot_2.transform.position);
		Host.Run(0.2f);
		Assert.Equal("Magic Fireball", slots.labelItem_1.text);
		Assert.True(string.IsNullOrEmpty(slots.labelItem_2.text));
		Assert.Single(slots.mageLogic.activeItems);

		t.backpack.GetInventoryItem(2).RemoveItem();
		Host.Run(0.2f);
		Assert.Equal(string.Empty, slots.labelItem_1.text);
		Assert.Empty(slots.mageLogic.activeItems);

		Escape();
		Assert.False(mage.containerMageItems.activeSelf);
		Assert.Same(t.backpack.inventoryContainer.transform, t.backpack.inventoryMagicSlot_3.transform.parent);
		Assert.Equal(new Vector3(240, 0, 0), t.backpack.inventoryMagicSlot_3.transform.localPosition);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void HeroRoomOpensWithStatsMagicSlotsBackAspectPlacesAndPlayerPanelAndTogglesClosed()
	{
		Host.SetScreen(1024, 768);
		var (t, hero) = With(Hero);
		PlyStats stats = t.data.SaveData.PlyStats;
		(stats.Level, stats.StatsMoney, stats.StatsDiamonds, t.data.SaveData.PlayerName) = (3, 50, 7, "Ann");
		Host.Step();
		t.backpack.inventoryMagicSlot_1.transform.SetParent(t.root.transform);
		t.backpack.inventoryMagicSlot_1.transform.localPosition = new Vector3(500, 500, 0);
		hero.gameObject.SetActive(false);

		hero.ToggleContainer();
		PlayerLogic player = PlayerLogic.Instance;
		Assert.Equal((3, 50, 7), (player.level, player.money, player.diamonds));
		Assert.Same(t.backpack.inventoryContainer.transform, t.backpack.inventoryMagicSlot_1.transform.parent);
		Assert.Equal(new Vector3(120, 0, 0), t.backpack.inventoryMagicSlot_1.transform.localPosition);
		Assert.Equal(new Vector3(-14, 19, 0), t.backpack.transform.localPosition);
		Assert.Equal(new Vector3(-187, 17, 0), t.backpack.inventoryContainer.transform.localPosition);
		ContainerPlayer panel = hero.GetComponentInChildren<ContainerPlayer>();
		Assert.Equal(("Ann", "3", "50", "7"), (panel.labelName.text, panel.labelLevel.text, panel.labelMoney.text, panel.labelDiamonds.text));
		Assert.Equal("hero_0_big", panel.playerPhoto.sprite2D.name);

		hero.ToggleContainer();
		Assert.False(hero.gameObject.activeSelf);
	}
}
