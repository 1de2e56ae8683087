using System;
using UnityEngine;

/// <summary>
/// Builds the core of the Town scene for tests, wired as the scene file would: a UI root (UIPanel) holding the
/// map menu (ContainerMapMenuLogic with its containers; the shared talk container's DialogBox with a centred
/// "Frame" 200 wide), the backpack (BackpackLogic with backpack slots, five inventory slots at x = 60 * index
/// whose 2..4 are the magic slots, item/chest-slider/complete prefabs), Holder, PersistenceData and SndManager.
/// `more` runs inside the same Host.Build (before Awake), to add rooms that need the core.
/// The saved data may be changed before the first Host.Step (the backpack loads it in Start).
/// </summary>
public static class TownSetup
{
	public sealed class Town
	{
		public GameObject root;
		public PersistenceData data;
		public Holder holder;
		public BackpackLogic backpack;
		public ContainerMapMenuLogic menu;
		public DialogBox talk;
		public SndManager snd;
	}

	public static Town Build(int backpackSlots = 4, Action<Town> more = null)
	{
		Town t = new Town();
		Host.Build(() => {
			t.root = new GameObject("UI Root");
			t.root.AddComponent<UIPanel>();
			t.data = Child(t.root, "PersistenceData").AddComponent<PersistenceData>();
			t.snd = Child(t.root, "SndManager").AddComponent<SndManager>();
			foreach (var f in typeof(SndManager).GetFields())
				if (f.FieldType == typeof(AudioSource))
					f.SetValue(t.snd, t.snd.gameObject.AddComponent<AudioSource>());

			GameObject item = Host.CreatePrefab("ItemPrefab");
			item.AddComponent<UI2DSprite>();
			item.AddComponent<GameItem>();
			GameObject slider = Host.CreatePrefab("ChestSlider");
			slider.AddComponent<UISlider>();
			t.backpack = Child(t.root, "Backpack").AddComponent<BackpackLogic>();
			t.backpack.ItemPrefab = item;
			t.backpack.chestSliderPrefab = slider;
			t.backpack.chestCompletePrefab = Host.CreatePrefab("ChestComplete");
			for (int i = 0; i < backpackSlots; i++)
				Child(t.backpack.gameObject, "Slot" + i).AddComponent<BackpackDragAndDropContainer>();
			t.backpack.inventoryContainer = Child(t.root, "Inventory");
			for (int i = 0; i < 5; i++)
				Child(t.backpack.inventoryContainer, "InvSlot" + i).AddComponent<BackpackDragAndDropContainer>().transform.localPosition = new Vector3(60 * i, 0, 0);
			t.backpack.inventoryMagicSlot_1 = t.backpack.inventoryContainer.transform.GetChild(2).gameObject;
			t.backpack.inventoryMagicSlot_2 = t.backpack.inventoryContainer.transform.GetChild(3).gameObject;
			t.backpack.inventoryMagicSlot_3 = t.backpack.inventoryContainer.transform.GetChild(4).gameObject;

			t.holder = Child(t.root, "Holder").AddComponent<Holder>();
			t.holder.backpackLogic = t.backpack;

			t.menu = Child(t.root, "ContainerMapMenu").AddComponent<ContainerMapMenuLogic>();
			foreach (var f in typeof(ContainerMapMenuLogic).GetFields())
				if (f.FieldType == typeof(GameObject))
					f.SetValue(t.menu, Child(t.menu.gameObject, f.Name));
			t.menu.containerTalk.SetActive(false);
			t.talk = t.menu.containerTalk.AddComponent<DialogBox>();
			t.talk.label = Child(t.talk.gameObject, "Label").AddComponent<UILabel>();
			t.talk.btnDialog = Child(t.talk.gameObject, "BtnDialog").AddComponent<UIButton>();
			UIWidget frame = Child(t.talk.gameObject, "Frame").AddComponent<UIWidget>();
			frame.width = 200;

			if (more != null)
				more(t);
		});
		return t;
	}

	/// <summary>
	/// A new object under parent (local position zero).
	/// </summary>
	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}
}
