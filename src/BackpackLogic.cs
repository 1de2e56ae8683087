using UnityEngine;

/// <summary>
/// The player's backpack and inventory: item slots mirrored by index into PlyPack.Backpack and
/// PlyPack.Inventory. Inventory slots 0 and 1 hold weapon and armor, 2 to 4 are the magic slots.
/// </summary>
public class BackpackLogic : MonoBehaviour {

	public GameObject ItemPrefab;
	public GameObject chestSliderPrefab;
	public GameObject chestCompletePrefab;
	/// <summary>
	/// Holds the inventory slots; the backpack slots are this object's children.
	/// </summary>
	public GameObject inventoryContainer;
	public GameObject inventoryMagicSlot_1;
	public GameObject inventoryMagicSlot_2;
	public GameObject inventoryMagicSlot_3;
	[System.NonSerialized]
	public BackpackDragAndDropContainer[] ItemSlots;
	[System.NonSerialized]
	public BackpackDragAndDropContainer[] InventorySlots;

	[System.NonSerialized]
	public bool wasInit;

	void Start () {
		Initialize ();
	}

	/// <summary>
	/// Runs once, from Start or from the first call that needs the slots: gathers the slots in
	/// hierarchy order (their order is the slot id) and loads the saved items.
	/// </summary>
	private void Initialize () {
		if (wasInit) {
			return;
		}
		wasInit = true;

		ItemSlots = gameObject.GetComponentsInChildren<BackpackDragAndDropContainer> (true);
		InventorySlots = inventoryContainer.GetComponentsInChildren<BackpackDragAndDropContainer> (true);
		SetSlots (ItemSlots, BackpackDragAndDropContainer.CONTAINER_TYPE.BACKPACK);
		SetSlots (InventorySlots, BackpackDragAndDropContainer.CONTAINER_TYPE.INVENTORY);

		if (inventoryMagicSlot_1 == null) {
			inventoryMagicSlot_1 = InventorySlots [2].gameObject;
			inventoryMagicSlot_2 = InventorySlots [3].gameObject;
			inventoryMagicSlot_3 = InventorySlots [4].gameObject;
		}

		LoadBackpack ();
	}

	private void SetSlots (BackpackDragAndDropContainer[] slots, BackpackDragAndDropContainer.CONTAINER_TYPE type) {
		for (int i = 0; i < slots.Length; i++) {
			slots [i].containerType = type;
			slots [i].logicParent = this;
		}
	}

	private void LoadBackpack () {
		PlayerBackpack pack = PersistenceData.Instance.SaveData.PlyPack;
		// An id of 0 or less marks an empty slot.
		for (int i = 0; i < pack.Backpack.Length; i++) {
			if (pack.Backpack [i] > 0) {
				AddItemPrefab (pack.Backpack [i], i, 0, false);
			}
		}
		for (int i = 0; i < pack.Inventory.Length; i++) {
			if (pack.Inventory [i] > 0) {
				AddItemPrefab (pack.Inventory [i], i, 0, true);
			}
		}
	}

	/// <summary>
	/// Writes the slots' item ids to PlyPack and tags each item's data with its container and slot.
	/// saveNow writes the save file at once, otherwise on the next frame.
	/// </summary>
	public void SaveBackpack (bool saveNow) {
		Initialize ();
		PlayerBackpack pack = PersistenceData.Instance.SaveData.PlyPack;
		SaveSlots (ItemSlots, pack.Backpack);
		SaveSlots (InventorySlots, pack.Inventory);

		if (saveNow) {
			PersistenceData.Instance.Save ();
		} else {
			PersistenceData.saveOnNextFrame = true;
		}
	}

	private void SaveSlots (BackpackDragAndDropContainer[] slots, int[] ids) {
		for (int i = 0; i < slots.Length; i++) {
			GameItem gameItem = slots [i].GetComponentInChildren<GameItem> (true);
			if (gameItem != null) {
				ids [i] = gameItem.item.Id;
				if (gameItem.itemData != null) {
					gameItem.itemData.containerType = slots [i].containerType;
					gameItem.itemData.slotId = i;
				}
			} else {
				ids [i] = 0;
			}
		}
	}

	/// <summary>
	/// Puts a new item object into a backpack (or inventory) slot. Saved data of the same item in
	/// that slot is reused, so level and chest timer survive a reload; otherwise new data is stored.
	/// </summary>
	public void AddItemPrefab (int itemId, int slotId, int level, bool isInventory) {
		Initialize ();

		// An id with no item preset (logged by ItemsLogic) leaves the slot empty.
		if (ItemsLogic.Instance.GetItem (itemId) == null) {
			return;
		}

		BackpackDragAndDropContainer slot = isInventory ? InventorySlots [slotId] : ItemSlots [slotId];
		GameObject itemObj = NGUITools.AddChild (slot.gameObject, ItemPrefab);
		GameItem gameItem = itemObj.GetComponent<GameItem> ();
		gameItem.SetItem (itemId);
		itemObj.GetComponent<UI2DSprite> ().sprite2D = SpriteKeeper.Instance.GetItemSprite (gameItem.item.IconName);
		level = level <= 0 ? 0 : level;

		BackpackDragAndDropContainer.CONTAINER_TYPE type = slot.containerType;
		PlayerBackpack pack = PersistenceData.Instance.SaveData.PlyPack;
		ItemChest itemChest = gameItem.item as ItemChest;

		if (itemChest != null) {
			gameItem.chestSlider = NGUITools.AddChild (itemObj, chestSliderPrefab).GetComponent<UISlider> ();
			gameItem.chestSlider.cachedTransform.localPosition = new Vector3 (0, -12, 0);
			gameItem.completeIcon = NGUITools.AddChild (itemObj, chestCompletePrefab);
			gameItem.completeIcon.transform.localPosition = new Vector3 (0, -12f, 0);
			gameItem.itemData = pack.chestsData.Find (c => c.slotId == slotId && c.containerType == type && c.itemId == itemId);
			if (gameItem.itemData == null) {
				ChestData chestData = new ChestData (itemId, slotId, level, itemChest.seconds, type);
				gameItem.itemData = chestData;
				pack.chestsData.Add (chestData);
			}
		} else {
			gameItem.itemData = pack.itemsData.Find (it => it.slotId == slotId && it.containerType == type && it.itemId == itemId);
			if (gameItem.itemData == null) {
				ItemData itemData = new ItemData (itemId, slotId, level, type);
				gameItem.itemData = itemData;
				pack.itemsData.Add (itemData);
			}
		}
	}

	/// <summary>
	/// Adds one copy of an item. A copy of an item already owned raises that item's count and, when
	/// the count reaches the leveling value for its level, its level; a new item or a chest takes
	/// the first free backpack slot. A full backpack leaves everything as it is.
	/// </summary>
	public void AddItemToBackpack (int itemId, int level) {
		Initialize ();

		GameItem owned = GetItemById (itemId);
		if (owned != null && !(owned.item is ItemChest)) {
			ItemData data = owned.itemData;
			int[] leveling = ItemsLogic.Instance.PresetsManager.leveling;
			data.itemCount++;
			if (data.level + 1 < leveling.Length && data.itemCount >= leveling [data.level]) {
				data.itemCount -= leveling [data.level];
				data.level++;
			}
		} else {
			int slotId = GetBackbackFreeSlotId_Item ();
			if (slotId < 0) {
				Debug.Log ("Backpack full, item " + itemId + " not added");
				return;
			}
			AddItemPrefab (itemId, slotId, level, false);
		}
		SaveBackpack (false);
	}

	/// <summary>
	/// Returns the first backpack slot without an item, or -1 when the backpack is full.
	/// </summary>
	public int GetBackbackFreeSlotId_Item () {
		Initialize ();
		for (int i = 0; i < ItemSlots.Length; i++) {
			if (ItemSlots [i].GetComponentInChildren<GameItem> (true) == null) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// The item in an inventory slot, or null when the slot is empty.
	/// </summary>
	public GameItem GetInventoryItem (int slotId) {
		Initialize ();
		return InventorySlots [slotId].GetComponentInChildren<GameItem> (true);
	}

	/// <summary>
	/// The first item with this id in the backpack or the inventory, or null.
	/// </summary>
	public GameItem GetItemById (int itemId) {
		Initialize ();
		GameItem gameItem = FindItem (ItemSlots, itemId);
		if (gameItem == null) {
			gameItem = FindItem (InventorySlots, itemId);
		}
		return gameItem;
	}

	private GameItem FindItem (BackpackDragAndDropContainer[] slots, int itemId) {
		for (int i = 0; i < slots.Length; i++) {
			GameItem gameItem = slots [i].GetComponentInChildren<GameItem> (true);
			if (gameItem != null && gameItem.item.Id == itemId) {
				return gameItem;
			}
		}
		return null;
	}

	public GameObject GetInventoryMagicSlot_1 () {
		Initialize ();
		return inventoryMagicSlot_1;
	}

	public GameObject GetInventoryMagicSlot_2 () {
		Initialize ();
		return inventoryMagicSlot_2;
	}

	public GameObject GetInventoryMagicSlot_3 () {
		Initialize ();
		return inventoryMagicSlot_3;
	}

	/// <summary>
	/// Shows or hides the backpack window.
	/// </summary>
	public void ToggleBackpack (bool show) {
		gameObject.SetActive (show);
	}
}
