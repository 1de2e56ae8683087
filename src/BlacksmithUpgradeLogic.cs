/*
 * Holds the items placed in the blacksmith's upgrade slots and mirrors them to the
 * BlacksmithUpgrade id array in the save data. Awake gathers every BackpackDragAndDropContainer
 * child, inactive ones included, and sets itself as each one's logic parent; Start restores saved
 * ids once through LoadBlacksmithUpgrade, guarded by wasInit. SaveBlacksmithUpgrade writes each
 * slot's item id, or 0, by slot index, and GetGameItem returns what a slot holds. AddItemPrefab
 * creates the item object and ties it to an ItemData or ChestData record keyed by slot and the
 * BLACKSMITH_UPGRADE container.
 */
using UnityEngine;

public class BlacksmithUpgradeLogic : MonoBehaviour {

	public GameObject ItemPrefab;
	/// <summary>
	/// Array index equals the index into the saved BlacksmithUpgrade array.
	/// </summary>
	private BackpackDragAndDropContainer[] ItemSlots; 
	private bool wasInit;

	void Awake () {

		if (!wasInit) {

			// Repeated Awake calls from Initalize and AddItemPrefab keep the first collected
			// array.
			if (ItemSlots == null) {
				ItemSlots = gameObject.GetComponentsInChildren<BackpackDragAndDropContainer> (true);
			}

			for (int i = 0; i < ItemSlots.Length; i++) {
				ItemSlots [i].logicParent = this;
			}
		}
	}

	void Start () {
		if (!wasInit) {
			LoadBlacksmithUpgrade ();
			wasInit = true;
		}
	}

	/// <summary>
	/// Runs the Unity setup by hand so GetGameItem works before the object has been activated.
	/// </summary>
	private void Initalize () {
		Awake ();
		Start ();
		wasInit = true;
	}

	void Update () {
		
	}

	/// <summary>
	/// Returns the GameItem under the given slot, inactive ones included, or null when the slot is
	/// empty; slotId has to be a valid slot index.
	/// </summary>
	public GameItem GetGameItem (int slotId) {

		if (!wasInit) {
			Initalize ();
		}

		return ItemSlots [slotId].GetComponentInChildren<GameItem> (true);
	}

	public void LoadBlacksmithUpgrade() {

		PlayerBackpack backpack = PersistenceData.Instance.SaveData.PlyPack;

		// Nothing is restored from a null array; restored items are requested at level 0.
		if (backpack.BlacksmithUpgrade != null) {
			for (int i = 0; i < backpack.BlacksmithUpgrade.Length; i++) {
				if (backpack.BlacksmithUpgrade [i] > 0) {
					AddItemPrefab (backpack.BlacksmithUpgrade [i], i, 0);
				}
			}			
		}
	}

	public void SaveBlacksmithUpgrade() {

		PlayerBackpack backpack = PersistenceData.Instance.SaveData.PlyPack;

		// Slot i writes entry i, so the saved array must be at least as long as the slot list.
		for (int i = 0; i < ItemSlots.Length; i++) {
			GameItem ci = ItemSlots [i].gameObject.GetComponentInChildren<GameItem> (true);
			if (ci != null) {
				backpack.BlacksmithUpgrade[i] = ci.item.Id;
				// Retargets the item's record to this container and slot, so a record brought in
				// by dragging is saved here.
				if (ci.itemData != null) {
					ci.itemData.containerType = BackpackDragAndDropContainer.CONTAINER_TYPE.BLACKSMITH_UPGRADE;
					ci.itemData.slotId = i;
				}
			} else {
				backpack.BlacksmithUpgrade [i] = 0;
			}
		}

        // Only raises the shared save flag.
        PersistenceData.saveOnNextFrame = true;
	}

	public void AddItemPrefab (int itemId, int backpackSlotId, int level) {

		// Guarantees the slot array before indexing it.
		Awake ();

		string resName = string.Empty;
		Item item = ItemsLogic.Instance.GetItem (itemId);
		if (item != null) {
			resName = item.IconName;
		}

		GameObject parentObj = ItemSlots [backpackSlotId].gameObject;
		GameObject itemObj = NGUITools.AddChild (parentObj, ItemPrefab);
		UI2DSprite sprite = itemObj.GetComponent<UI2DSprite> ();
		sprite.sprite2D = SpriteKeeper.Instance.GetItemSprite (resName);
		GameItem gameItem = itemObj.GetComponent<GameItem> ();
		// Any level at or below 0 becomes 0, e.g. -1 gives 0.
		level = level <= 0 ? 0 : level;

		if (gameItem != null) {
			gameItem.SetItem (itemId);


			ItemChest itemChest = gameItem.item as ItemChest;
			BackpackDragAndDropContainer.CONTAINER_TYPE type = BackpackDragAndDropContainer.CONTAINER_TYPE.BLACKSMITH_UPGRADE;

			PlayerBackpack pack = PersistenceData.Instance.SaveData.PlyPack;

			// Chest items also get a slider and a completion icon 12 units under the item.
			if (itemChest != null) {
				gameItem.chestSlider = NGUITools.AddChild (itemObj, Holder.Instance.backpackLogic.chestSliderPrefab).GetComponent<UISlider> ();
				gameItem.chestSlider.cachedTransform.localPosition = new Vector3 (0, -12, 0);
				gameItem.completeIcon = NGUITools.AddChild (itemObj, Holder.Instance.backpackLogic.chestCompletePrefab);
				gameItem.completeIcon.transform.localPosition = new Vector3 (0, -12f, 0);
				// Looks up an existing chest record for this slot and container; only when none is
				// found is a new one built from the chest's seconds and stored.
				gameItem.itemData = pack.chestsData.Find (c => c.slotId == backpackSlotId && c.containerType == type);
				if (gameItem.itemData == null) {
					ChestData chestData = new ChestData (itemId, backpackSlotId, level, itemChest.seconds, type);
					gameItem.itemData = chestData;
					pack.chestsData.Add (chestData);
				}
			} else {
				// An existing item record keeps its saved level; the level argument applies only
				// to a newly created record.
				gameItem.itemData = pack.itemsData.Find (it => it.slotId == backpackSlotId && it.containerType == type);
				if (gameItem.itemData == null) {
					ItemData itemData = new ItemData (itemId, backpackSlotId, level, type);
					gameItem.itemData = itemData;
					pack.itemsData.Add (itemData);
				}
				Debug.Log ("item level: " + gameItem.itemData.level);
			}
		}
	}
}
