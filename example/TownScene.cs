using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The engine's part for the Town scene: creates its objects and wires them as the scene file would, runs
/// frames, and prints what the first visit's intro and clicks in the baker, blacksmith, mage and hero rooms did.
/// </summary>
public static class TownScene
{
	/// <summary>The Town scene's parts that its scripts are reached through; the rooms hang on menu.</summary>
	public sealed class Town
	{
		public GameObject root;
		public PersistenceData data;
		public Holder holder;
		public BackpackLogic backpack;
		public ContainerMapMenuLogic menu;
		public DialogBox talk;
		public SndManager snd;
		public IntroScenesManager intro;
	}

	/// <summary>A new object under parent (local position zero).</summary>
	public static GameObject Child(GameObject parent, string name) { GameObject go = new GameObject(name); go.transform.SetParent(parent.transform, false); return go; }

	/// <summary>Gives each unset GameObject or UILabel field of c a child object of that name, as the scene file does.</summary>
	static void Fill(Component c)
	{
		foreach (var f in c.GetType().GetFields())
			if (f.GetValue(c) == null && (f.FieldType == typeof(GameObject) || f.FieldType == typeof(UILabel))) {
				GameObject go = Child(c.gameObject, f.Name);
				f.SetValue(c, f.FieldType == typeof(GameObject) ? go : go.AddComponent<UILabel>());
			}
	}

	/// <summary>A closed room under root with its buttons and, given lines, one dialog of them.</summary>
	public static T Room<T>(GameObject root, params string[] lines) where T : TownRoomBaseContainer
	{
		T room = Child(root, typeof(T).Name).AddComponent<T>();
		room.buttonsContainer = Child(room.gameObject, "Buttons");
		room.characterDialogs = ScriptableObject.CreateInstance<CharacterDialogs>();
		if (lines.Length > 0)
			room.characterDialogs.dialogs.Add(new DialogInfo { dialogElems = lines.Select(l => new DialogElem { text = l }).ToList() });
		room.gameObject.SetActive(false);
		return room;
	}

	/// <summary>The room's character (a widget moved by its TweenPosition, which waits for a play) and speech cloud.</summary>
	static TweenPosition Character(GameObject room, out TalkCloud cloud)
	{
		cloud = Child(room, "TalkCloud").AddComponent<TalkCloud>();
		cloud.label = Label(cloud.gameObject, "Label");
		cloud.textKey = "notification3";
		TweenPosition tween = Child(room, "Character").AddComponent<TweenPosition>();
		tween.gameObject.AddComponent<UIWidget>();
		tween.enabled = false;
		return tween;
	}

	static UILabel Label(GameObject parent, string name) { return Child(parent, name).AddComponent<UILabel>(); }

	/// <summary>The player presses and releases the back key, a frame each.</summary>
	public static void Escape() { Host.SetKey(KeyCode.Escape, true); Host.Step(); Host.SetKey(KeyCode.Escape, false); Host.Step(); }

	/// <summary>
	/// Creates the scene's objects: GameManager with its preset assets, the UI root with the save, player, sounds,
	/// backpack (six slots; five inventory slots at x = 60 * index, 2 to 4 the magic slots), Holder, the map menu
	/// with the shared talk box, the baker, blacksmith, hero and mage rooms (closed), and the intro (fader, camera,
	/// subtitles, no intro scenes). more runs inside the same build, before Awake, to add parts. No frame runs: the
	/// save may still be changed, the backpack loads it in Start and the menu starts the intro on a first visit.
	/// </summary>
	public static Town Build(Action<Town> more = null)
	{
		GameObject itemPrefab = Host.CreatePrefab("Item");
		itemPrefab.AddComponent<UI2DSprite>(); itemPrefab.AddComponent<GameItem>();
		Town t = new Town();
		Host.Build(() => {
			GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
			gm.playerSkillsPresets = Resources.Load<PlayerSkillsPresets>("PlayerSkillsPresets");
			gm.itemsPresetsManager = Resources.Load<ItemsPresetsManager>("ItemsPresetsManager");
			gm.chestRewardLogic = Resources.Load<ChestRewardLogic>("ChestRewardLogic");
			GameObject root = t.root = new GameObject("UI Root");
			root.AddComponent<UIPanel>();
			t.data = Child(root, "PersistenceData").AddComponent<PersistenceData>();
			Child(root, "Player").AddComponent<PlayerLogic>();
			SndManager snd = t.snd = Child(root, "SndManager").AddComponent<SndManager>();
			foreach (var f in typeof(SndManager).GetFields())
				if (f.FieldType == typeof(AudioSource)) f.SetValue(snd, snd.gameObject.AddComponent<AudioSource>());
			BackpackLogic pack = t.backpack = Child(root, "Backpack").AddComponent<BackpackLogic>();
			pack.ItemPrefab = itemPrefab;
			pack.inventoryContainer = Child(root, "Inventory");
			for (int i = 0; i < 6; i++) {
				Child(pack.gameObject, "Slot" + i).AddComponent<BackpackDragAndDropContainer>();
				if (i < 5) Child(pack.inventoryContainer, "Slot" + i).AddComponent<BackpackDragAndDropContainer>().transform.localPosition = new Vector3(60 * i, 0, 0);
			}
			Holder holder = t.holder = Child(root, "Holder").AddComponent<Holder>();
			holder.backpackLogic = pack;
			ContainerMapMenuLogic menu = t.menu = Child(root, "ContainerMapMenu").AddComponent<ContainerMapMenuLogic>();
			Fill(menu);
			DialogBox talk = t.talk = menu.containerTalk.AddComponent<DialogBox>();
			talk.label = Label(talk.gameObject, "Label");
			talk.btnDialog = Child(talk.gameObject, "BtnDialog").AddComponent<UIButton>();
			Child(talk.gameObject, "Frame").AddComponent<UIWidget>().width = 600;
			menu.containerTalk.SetActive(false);
			BakerContainer baker = menu.containerBaker = Room<BakerContainer>(root, "Fresh bread, hero!", "Farewell.");
			baker.tweenPos = Character(baker.gameObject, out baker.talkCloud);
			baker.BtnBake = Child(baker.buttonsContainer, "BtnBake");
			baker.fbTxt = Label(Child(baker.buttonsContainer, "BtnFB"), "Label");
			baker.loafContainer = Child(baker.gameObject, "Loafs").AddComponent<LoafsContainer>();
			Fill(baker.loafContainer.displayBread = Child(baker.loafContainer.gameObject, "Bread").AddComponent<DisplayBread>());
			BlacksmithContainer smith = menu.containerBlacksmith = Room<BlacksmithContainer>(root, "Steel for steel.", "Farewell.");
			smith.tweenPos = Character(smith.gameObject, out _);
			smith.containerBackpack = pack.gameObject;
			smith.containerInventory = pack.inventoryContainer;
			Fill(smith);
			smith.blacksmithItems.AddComponent<BlacksmithLogic>().ItemPrefab = itemPrefab;
			holder.blacksmithUpgradeLogic = smith.blacksmithUpgrade.AddComponent<BlacksmithUpgradeLogic>();
			holder.blacksmithUpgradeLogic.ItemPrefab = itemPrefab;
			for (int i = 0; i < 4; i++)
				Child(i < 2 ? smith.blacksmithItems : smith.blacksmithUpgrade, "Slot" + i % 2).AddComponent<BackpackDragAndDropContainer>();
			HeroContainer hero = menu.containerHero = Room<HeroContainer>(root);
			hero.backpackContainer = pack.gameObject;
			hero.inventoryContainer = pack.inventoryContainer;
			hero.realMageSlotsParent = pack.inventoryContainer.transform;
			AspectPosition packPlace = pack.gameObject.AddComponent<AspectPosition>();
			(packPlace.position16x9, packPlace.position4x3) = (new Vector3(-26.7f, 19.2f, 0f), new Vector3(-14f, 19f, 0f));
			AspectPosition inventoryPlace = pack.inventoryContainer.AddComponent<AspectPosition>();
			(inventoryPlace.position16x9, inventoryPlace.position4x3) = (new Vector3(-206f, 17f, 0f), new Vector3(-187f, 17f, 0f));
			ContainerPlayer player = Child(hero.gameObject, "Player").AddComponent<ContainerPlayer>();
			player.playerPhoto = player.gameObject.AddComponent<UI2DSprite>();
			Fill(player);
			MageContainer mage = menu.containerMage = Room<MageContainer>(root, "Magic has a price.", "Farewell.");
			mage.tweenPos = Character(mage.gameObject, out mage.talkCloud);
			BackpackMageSlots slots = mage.backpackMageSlots = Child(mage.gameObject, "MageSlots").AddComponent<BackpackMageSlots>();
			slots.heroContainer = hero;
			slots.mageLogic = Child(mage.gameObject, "MageLogic").AddComponent<MageLogic>();
			Fill(slots); Fill(mage);
			slots.gameObject.SetActive(false);
			IntroScenesManager intro = t.intro = Child(root, "Intro").AddComponent<IntroScenesManager>();
			intro.faderTweenAlpha = Child(intro.gameObject, "Fader").AddComponent<TweenAlpha>();
			intro.faderTweenAlpha.gameObject.AddComponent<SpriteRenderer>();
			intro.cam = Child(intro.gameObject, "IntroCamera").AddComponent<Camera>();
			intro.cam.gameObject.AddComponent<Animator>();
			intro.cam.gameObject.AddComponent<IntroCameraAnim>();
			intro.TxtIntro = Label(root, "TxtIntro");
			if (more != null) more(t);
		});
		return t;
	}

	public static void Run()
	{
		Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "TownScene" + Guid.NewGuid().ToString("N"));
		Host.SetScreen(1280, 720);
		Town town = Build();
		ContainerMapMenuLogic menu = town.menu; BackpackLogic pack = town.backpack;
		BakerContainer baker = menu.containerBaker; BlacksmithContainer smith = menu.containerBlacksmith;
		MageContainer mage = menu.containerMage; HeroContainer hero = menu.containerHero;
		town.intro.onFinishIntro = () => Console.WriteLine("First visit: the intro ran (no intro scenes here), straight to town: map shown "
			+ menu.containerTown.activeSelf + ", HUD shown " + menu.menuHudTop.activeSelf);
		// A player's save: a sword in the backpack, a dagger on the upgrade bench, a fireball in magic slot 1.
		SaveData save = PersistenceData.Instance.SaveData;
		(save.PlyPack.Backpack[0], save.PlyPack.BlacksmithUpgrade[0], save.PlyPack.Inventory[2], save.PlyStats.StatsMoney) = (100010001, 100010002, 300000001, 150);
		Host.Step();

		menu.OnTownBakerBtnClick();
		Console.WriteLine("Baker: cloud \"" + baker.talkCloud.label.text + "\", bake button " + baker.BtnBake.activeSelf + ", social prize \"" + baker.fbTxt.text + "\"");
		baker.OnShowTalk();
		Host.Run(1.1f);
		DialogBox talkBox = town.talk;
		Console.Write("  talk: \"" + talkBox.label.text + "\", baker slid to x=" + baker.tweenPos.transform.localPosition.x);
		talkBox.OnBtnDialog();
		talkBox.OnBtnDialog();
		Console.WriteLine("; next, next -> dialog closed, buttons back " + baker.buttonsContainer.activeSelf);
		baker.OnFBClick();
		baker.OnFBClick();
		Console.WriteLine("  social page clicked twice: diamonds " + save.PlyStats.StatsDiamonds + ", page " + Host.LastOpenedUrl + ", prize shown " + baker.fbTxt.transform.parent.gameObject.activeSelf);
		baker.OnShowBake();
		Console.Write("  bake panel open " + baker.loafContainer.gameObject.activeSelf + " (" + baker.loafContainer.displayBread.label.text + " loaves)");
		Escape();
		Console.WriteLine(", back key -> open " + baker.loafContainer.gameObject.activeSelf);

		menu.OnTownBlacksmithBtnClick();
		smith.OnUpgradeOpen();
		Host.Step();
		smith.OnUpgrade();
		GameItem upgraded = pack.ItemSlots[1].GetComponentInChildren<GameItem>(true);
		Console.WriteLine("Blacksmith: upgraded dagger -> backpack slot 1, item " + upgraded.item.Id + " level " + upgraded.itemData.level
			+ ", bench empty " + (Holder.Instance.blacksmithUpgradeLogic.GetGameItem(0) == null));

		menu.OnTownMageBtnClick();
		mage.MageShowShop();
		Host.Run(0.2f);
		Console.Write("Mage: shop open, magic slot 1 under " + pack.inventoryMagicSlot_1.transform.parent.name + " named \"" + mage.backpackMageSlots.labelItem_1.text + "\"");
		Escape();
		Console.WriteLine(", back key -> slot under " + pack.inventoryMagicSlot_1.transform.parent.name);

		menu.OnTownHeroBtnClick();
		ContainerPlayer panel = hero.GetComponentInChildren<ContainerPlayer>();
		Console.WriteLine("Hero room: " + panel.labelName.text + " level " + panel.labelLevel.text + ", gold " + panel.labelMoney.text + ", diamonds "
			+ panel.labelDiamonds.text + ", backpack at " + pack.transform.localPosition);
		Console.WriteLine("Errors in scripts: " + Host.Exceptions.Count);
		try { Directory.Delete(Host.PersistentDataPath, true); } catch (IOException) { }
	}
}
