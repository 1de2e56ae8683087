/*
 * Tests for the town scene's rooms: the shared dialog box, the baker and its bake panel and social
 * prize, the blacksmith's storage and upgrade bench, the mage shop's magic slots, the hero room
 * and the save data behind them. Each test builds a fresh town through Build, changes the live
 * SaveData, advances the host with Step or Run, then clicks room methods in the order a player
 * would. Results are read from the scene objects, from Host logs and exceptions, and from the copy
 * written to disk, which Saved reads back without disturbing the live data.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using CT = BackpackDragAndDropContainer.CONTAINER_TYPE;
using static TownScene;

public class TownTests : GameTest
{
	/// <summary>
	/// Item ids placed into save arrays: the two weapons go into backpack, blacksmith and bench
	/// slots, and Fireball goes into an inventory magic slot.
	/// </summary>
	const int Sword = 100010001, Dagger = 100010002, Fireball = 300000001;

	/// <summary>
	/// Returns what is stored on disk rather than what is in memory. Load replaces the live
	/// SaveData, so the live reference is kept first and put back afterwards; without that, every
	/// later assertion in the test would run against the reloaded copy.
	/// </summary>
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
		// Run prints to the console and the data path may be changed during it. Both are restored
		// in finally, so a throwing run still gives later tests the real console and path.
		string dir = Host.PersistentDataPath;
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { TownScene.Run(); }
		finally { Console.SetOut(console); Host.PersistentDataPath = dir; }
		string printed = output.ToString();

		Assert.Contains("First visit: the intro ran (no intro scenes here), straight to town: map shown True", printed);
		Assert.Contains("social page clicked twice: diamonds 20", printed);
		Assert.Contains("upgraded dagger -> backpack slot 1, item 100010002 level 1, bench empty True", printed);
		Assert.Contains("Magic Fireball\", back key -> slot under Inventory", printed);
		// The scene's last line reports the script error count; zero means no exception was
		// reported during the whole run.
		Assert.EndsWith("Errors in scripts: 0" + Environment.NewLine, printed);
	}

	[Fact]
	public void RoomOpensAndItsFirstDialogPagesInTheSharedTalkBoxAndClosesOnTheLastElement()
	{
		TownRoomBaseContainer room = null;
		// The room gets two dialog pages, "one" and "two", so one click pages forward and the next
		// click, on the last page, closes the box.
		Town t = Build(town => room = Room<TownRoomBaseContainer>(town.root, "one", "two"));
		// The buttons start hidden so that OpenContainer is seen turning them on.
		room.buttonsContainer.SetActive(false);

		room.OpenContainer();
		Assert.True(room.gameObject.activeSelf && room.buttonsContainer.activeSelf);

		room.OnShowTalk();
		// Rooms share the town's single talk box rather than owning one.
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
		// Opening with plain text and a callback leaves the paging button hidden; the callback is
		// checked to run before the box deactivates.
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
		TownRoomBaseContainer room = null;
		// No pages are given, so OnShowTalk only logs, and neither the buttons nor the box change.
		Town t = Build(town => room = Room<TownRoomBaseContainer>(town.root));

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
		Town t = Build();
		BakerContainer baker = t.menu.containerBaker;
		t.data.SaveData.PlyStats.IsSubscribe = subscriber;
		t.data.SaveData.PlyStats.FBPrize = prizeClaimed;
		// The panel is pushed off to the left first, so OpenContainer must reset it to the origin.
		baker.tweenPos.transform.localPosition = new Vector3(-300, 0, 0);

		baker.OpenContainer();
		Assert.Equal(Vector3.zero, baker.tweenPos.transform.localPosition);
		Assert.False(baker.loafContainer.gameObject.activeSelf);
		Assert.Equal(Localization.Get("notification3"), baker.talkCloud.label.text);
		Assert.Equal(!subscriber, baker.BtnBake.activeSelf);
		// The label shows the prize amount; the scene run prints the same 20 diamonds for the
		// social page.
		Assert.Equal("20 Free", baker.fbTxt.text);
		Assert.Equal(!prizeClaimed, baker.fbTxt.transform.parent.gameObject.activeSelf);
	}

	[Fact]
	public void SocialPrizeIsGrantedOnceSavedAndLoggedWhileThePageOpensEachTime()
	{
		Town t = Build();
		BakerContainer baker = t.menu.containerBaker;
		baker.OpenContainer();

		// Both clicks open the page, but the prize is granted only by the first: diamonds equal
		// one FB_PRICE and the grant is logged exactly once.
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
		Town t = Build();
		BakerContainer baker = t.menu.containerBaker;
		// Bread is set before Step so the loaf counter reads 7 when the panel opens.
		t.data.SaveData.PlyStats.Bread = 7;
		Host.Step();
		baker.OpenContainer();

		baker.OnShowBake();
		Assert.True(baker.loafContainer.gameObject.activeSelf);
		Assert.Equal("7", baker.loafContainer.displayBread.label.text);
		Assert.False(baker.buttonsContainer.activeSelf || baker.talkCloud.gameObject.activeSelf);

		// A listener added after the bake panel opened is reached first: the first Escape
		// increments it once and leaves the panel open.
		int later = 0;
		System.Action laterListener = () => later++;
		HardwareButtonService.AddListener(laterListener);
		Escape();
		Assert.Equal(1, later);
		Assert.True(baker.loafContainer.gameObject.activeSelf);

		HardwareButtonService.RemoveListener(laterListener);
		// Removing a lambda that was never added has no effect; only the earlier removal matters,
		// which the final count of 1 shows.
		HardwareButtonService.RemoveListener(() => later += 10);
		Escape();
		Assert.False(baker.loafContainer.gameObject.activeSelf);
		Assert.True(baker.buttonsContainer.activeSelf);
		// A third Escape reaches neither the removed listener nor the closed panel, so the count
		// stays at 1.
		Escape();
		Assert.Equal(1, later);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void BakerSlidesBetweenTheScreenAndDialogLeftSidesAndBackWhenTheDialogCloses()
	{
		// With a 1000 by 600 screen, the baker slides to x = -380 while the dialog is open. Each
		// Run of 1.1 seconds lets the slide finish before the position is read.
		Host.SetScreen(1000, 600);
		Town t = Build();
		BakerContainer baker = t.menu.containerBaker;
		Host.Step();
		baker.OpenContainer();

		baker.OnShowTalk();
		Assert.False(baker.talkCloud.gameObject.activeSelf);
		Host.Run(1.1f);
		Assert.Equal(-380f, baker.tweenPos.transform.localPosition.x, 3);

		// Two clicks page through the baker's dialog and close it, which slides the baker back to
		// zero.
		t.talk.OnBtnDialog();
		t.talk.OnBtnDialog();
		Host.Run(1.1f);
		Assert.Equal(0f, baker.tweenPos.transform.localPosition.x, 3);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void BlacksmithOpensPanelsWithBackpackAndInventoryPlacedByAspect()
	{
		BlacksmithContainer smith = Build().menu.containerBlacksmith;
		smith.OpenContainer();
		// These are the aspect-dependent places for the default screen; the hero room uses a
		// different pair at 1024 by 768.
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
	[InlineData(1, true)]
	[InlineData(6, false)]
	public void UpgradeMovesALevelHigherCopyToAFreeBackpackSlotUnlessTheBackpackIsFull(int swords, bool upgraded)
	{
		Town t = Build();
		BlacksmithContainer smith = t.menu.containerBlacksmith;
		PlayerBackpack pack = t.data.SaveData.PlyPack;
		// Fills backpack slots from 0. With one sword, slot 1 is free and receives the upgraded
		// dagger. With six swords, the test expects no free slot, and the bench keeps its level 2
		// item.
		Array.Fill(pack.Backpack, Sword, 0, swords);
		pack.BlacksmithUpgrade[0] = Dagger;
		// The bench item starts at level 2, so a successful upgrade yields level 3 in the
		// backpack.
		pack.itemsData.Add(new ItemData(Dagger, 0, 2, CT.BLACKSMITH_UPGRADE));
		Host.Step();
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
			// After saving, the dagger sits in backpack slot 1, the bench slot is 0, and no item
			// data still points at the bench.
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
		Town t = Build();
		BlacksmithContainer smith = t.menu.containerBlacksmith;
		PlayerBackpack pack = t.data.SaveData.PlyPack;
		pack.Blacksmith[1] = Sword;
		// Item data ties slot 1 of the blacksmith to level 4; the loaded item must carry that
		// level.
		pack.itemsData.Add(new ItemData(Sword, 1, 4, CT.BLACKSMITH));
		BlacksmithLogic logic = smith.blacksmithItems.GetComponent<BlacksmithLogic>();
		Host.Step();
		t.menu.OnTownBlacksmithBtnClick();
		smith.OnStoprageOpen();
		Host.Step();

		Transform[] slots = smith.blacksmithItems.GetComponentsInChildren<BackpackDragAndDropContainer>(true).Select(s => s.transform).ToArray();
		GameItem item = slots[1].GetComponentInChildren<GameItem>(true);
		Assert.Equal(4, item.itemData.level);
		Assert.Equal(0, logic.GetEmptySlotId());

		// Moving the item by reparenting to slot 0 and then saving makes slot 1 the first empty
		// slot. It also rewrites the saved array from {0, Sword} to {Sword, 0}.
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
		Town t = Build();
		MageContainer mage = t.menu.containerMage;
		// Fireball goes into inventory index 2; the shop then shows its name in labelItem_1.
		t.data.SaveData.PlyPack.Inventory[2] = Fireball;
		Host.Step();
		BackpackMageSlots slots = mage.backpackMageSlots;
		mage.OpenContainer();

		mage.MageShowShop();
		Assert.True(mage.containerMageItems.activeSelf);
		// While the shop is open, the inventory magic slots are placed under the shop's fake
		// placeholders and take their positions.
		Assert.Same(slots.mageSlotFake_3.transform, t.backpack.inventoryMagicSlot_3.transform.parent);
		Assert.Equal(slots.mageSlotFake_2.transform.position, t.backpack.inventoryMagicSlot_2.transform.position);
		// Labels and active items are read only after 0.2 seconds of host time have passed.
		Host.Run(0.2f);
		Assert.Equal("Magic Fireball", slots.labelItem_1.text);
		Assert.True(string.IsNullOrEmpty(slots.labelItem_2.text));
		Assert.Single(slots.mageLogic.activeItems);

		// Removing the item clears the label and the active item list after the next 0.2 seconds.
		t.backpack.GetInventoryItem(2).RemoveItem();
		Host.Run(0.2f);
		Assert.Equal(string.Empty, slots.labelItem_1.text);
		Assert.Empty(slots.mageLogic.activeItems);

		// Escape closes the shop and returns slot 3 to the inventory container at x = 240.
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
		Town t = Build();
		HeroContainer hero = t.menu.containerHero;
		PlyStats stats = t.data.SaveData.PlyStats;
		(stats.Level, stats.StatsMoney, stats.StatsDiamonds, t.data.SaveData.PlayerName) = (3, 50, 7, "Ann");
		Host.Step();
		t.menu.OnTownHeroBtnClick();
		hero.ToggleContainer();
		// The magic slot is displaced between toggles, so the reopening toggle must put it back
		// under the inventory at x = 120.
		t.backpack.inventoryMagicSlot_1.transform.SetParent(t.root.transform);
		t.backpack.inventoryMagicSlot_1.transform.localPosition = new Vector3(500, 500, 0);

		hero.ToggleContainer();
		PlayerLogic player = PlayerLogic.Instance;
		Assert.Equal((3, 50, 7), (player.level, player.money, player.diamonds));
		Assert.Same(t.backpack.inventoryContainer.transform, t.backpack.inventoryMagicSlot_1.transform.parent);
		Assert.Equal(new Vector3(120, 0, 0), t.backpack.inventoryMagicSlot_1.transform.localPosition);
		// At 1024 by 768, the backpack and inventory take these places, which differ from the
		// blacksmith's default-screen ones.
		Assert.Equal(new Vector3(-14, 19, 0), t.backpack.transform.localPosition);
		Assert.Equal(new Vector3(-187, 17, 0), t.backpack.inventoryContainer.transform.localPosition);
		ContainerPlayer panel = hero.GetComponentInChildren<ContainerPlayer>();
		Assert.Equal(("Ann", "3", "50", "7"), (panel.labelName.text, panel.labelLevel.text, panel.labelMoney.text, panel.labelDiamonds.text));
		Assert.Equal("hero_0_big", panel.playerPhoto.sprite2D.name);

		hero.ToggleContainer();
		Assert.False(hero.gameObject.activeSelf);
	}

	[Fact]
	public void ASavedItemIdWithoutAPresetLeavesItsSlotEmptyWhileTheOthersLoadAndSave()
	{
		Town t = Build();
		PlayerBackpack pack = t.data.SaveData.PlyPack;
		(pack.Backpack[0], pack.Backpack[1], pack.Backpack[2]) = (Sword, 999, Dagger);
		Host.Step();

		Assert.Null(t.backpack.ItemSlots[1].GetComponentInChildren<GameItem>(true));
		Assert.Equal(Dagger, t.backpack.ItemSlots[2].GetComponentInChildren<GameItem>(true).item.Id);
		t.backpack.SaveBackpack(true);
		Assert.Equal(new[] { Sword, 0, Dagger }, Saved().PlyPack.Backpack.Take(3));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void HeroUnlockLocksOrUnlocksAsAskedAndSavesOnlyWhenAsked()
	{
		PersistenceData data = Make<PersistenceData>();
		// The third argument controls saving: the first call changes only memory, so the disk copy
		// lacks hero 3. The second call saves, and the stored list is {3} with hero 0 absent.
		data.SetHeroUnlocked(3, true, false);
		Assert.True(data.IsHeroUnlocked(3));
		Assert.DoesNotContain(3, Saved().UnlockedHeroes);

		data.SetHeroUnlocked(0, false, true);
		Assert.Equal(new[] { 3 }, Saved().UnlockedHeroes);
	}
}
