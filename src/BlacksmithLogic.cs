/*
 * Keeps the blacksmith's item slots and the Blacksmith id array in the save data matching each
 * other. Awake collects every BackpackDragAndDropContainer child, inactive ones included, as a
 * slot and points each back at this component; Start loads the saved ids once, guarded by wasInit.
 * LoadBlacksmith spawns an item object for each positive id, and SaveBlacksmith writes each slot's
 * item id, or 0 when empty, back by slot index. AddItemPrefab builds the item object under a slot
 * and links it to the stored ItemData or ChestData for that slot, creating a record when none
 * exists.
 */
using UnityEngine;

public class BlacksmithLogic : MonoBehaviour {

	public GameObject ItemPrefab;
	/// <summary>
	/// A slot's position in this array is also its index in the saved Blacksmith array.
	/// </summary>
	private BackpackDragAndDropContainer[] ItemSlots; 
	/// <summary>
	/// Set after the first load; GetEmptySlotId uses it to trigger initialisation on demand.
	/// </summary>
	private bool wasInit;

	void Awake () {

		if (!wasInit) {

			// Awake can run again from Initialize and AddItemPrefab; this check keeps the first
			// slot array.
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
			LoadBlacksmith ();
			wasInit = true;
		}
	}

	/// <summary>
	/// Lets callers reach the slots before Unity has run Awake and Start, such as before the object
	/// has been activated.
	/// </summary>
	private void Initialize () {
		Awake ();
		Start ();
		wasInit = true;
	}
	
	void Update () {
		
	}

	/// <summary>
	/// Returns the first slot index with no GameItem child, or -1 when all are full; e.g. slots 0
	/// and 1 filled, 2 empty gives 2.
	/// </summary>
	public int GetEmptySlotId () {

		if (!wasInit) {
			Initialize ();
		}

		for (int i = 0; i < ItemSlots.Length; i++) {
			if (ItemSlots [i].GetComponentInChildren<GameItem> (true) == null) {
				return i;
			}
		}
		return -1;
	}

	public void LoadBlacksmith() {

		PlayerBackpack backpack = PersistenceData.Instance.SaveData.PlyPack;

		// A null array loads nothing, and every loaded item is requested at level 0.
		if (backpack.Blacksmith != null) {
			for (int i = 0; i < backpack.Blacksmith.Length; i++) {
				if (backpack.Blacksmith [i] > 0) {
					AddItemPrefab (backpack.Blacksmith [i], i, 0);
				}
			}			
		}
	}

	public void SaveBlacksmith() {

		PlayerBackpack backpack = PersistenceData.Instance.SaveData.PlyPack;

		// Writes backpack.Blacksmith[i] for each slot, so the array needs at least as many entries
		// as there are slots.
		for (int i = 0; i < ItemSlots.Length; i++) {
			GameItem ci = ItemSlots [i].gameObject.GetComponentInChildren<GameItem> (true);
			if (ci != null) {
				backpack.Blacksmith[i] = ci.item.Id;
				// The stored record is moved to this container and slot so it follows an item
				// dragged in from elsewhere.
				if (ci.itemData != null) {
					ci.itemData.containerType = BackpackDragAndDropContainer.CONTAINER_TYPE.BLACKSMITH;
					ci.itemData.slotId = i;
				}
			} else {
				backpack.Blacksmith [i] = 0;
			}
		}

        // Sets the shared flag instead of saving at once.
        PersistenceData.saveOnNextFrame = true;
	}

	public void AddItemPrefab (int itemId, int backpackSlotId, int level) {

		// Makes sure ItemSlots exists even if Unity has not run Awake yet.
		Awake ();

		string resName = string.Empty;
		Item item = ItemsLogic.Instance.GetItem (itemId);
		// resName stays empty when the id is unknown.
		if (item != null) {
			resName = item.IconName;
		}

		GameObject parentObj = ItemSlots [backpackSlotId].gameObject;
		GameObject itemObj = NGUITools.AddChild (parentObj, ItemPrefab);
		UI2DSprite sprite = itemObj.GetComponent<UI2DSprite> ();
		sprite.sprite2D = SpriteKeeper.Instance.GetItemSprite (resName);
		GameItem gameItem = itemObj.GetComponent<GameItem> ();
		// Negative levels clamp to 0, e.g. -3 becomes 0.
		level = level <= 0 ? 0 : level;

		if (gameItem != null) {
			gameItem.SetItem (itemId);

			ItemChest itemChest = gameItem.item as ItemChest;
			BackpackDragAndDropContainer.CONTAINER_TYPE type = BackpackDragAndDropContainer.CONTAINER_TYPE.BLACKSMITH;

			PlayerBackpack pack = PersistenceData.Instance.SaveData.PlyPack;

			// Chests get a progress slider and a completion icon, both placed 12 units below the
			// item.
			if (itemChest != null) {
				gameItem.chestSlider = NGUITools.AddChild (itemObj, Holder.Instance.backpackLogic.chestSliderPrefab).GetComponent<UISlider> ();
				gameItem.chestSlider.cachedTransform.localPosition = new Vector3 (0, -12, 0);
				gameItem.completeIcon = NGUITools.AddChild (itemObj, Holder.Instance.backpackLogic.chestCompletePrefab);
				gameItem.completeIcon.transform.localPosition = new Vector3 (0, -12f, 0);
				// Reuses the saved chest record for this slot in the BLACKSMITH container;
				// otherwise a new one is created with the chest's seconds and added to the save.
				gameItem.itemData = pack.chestsData.Find (c => c.slotId == backpackSlotId && c.containerType == type);
				if (gameItem.itemData == null) {
					ChestData chestData = new ChestData (itemId, backpackSlotId, level, itemChest.seconds, type);
					gameItem.itemData = chestData;
					pack.chestsData.Add (chestData);
				}
			} else {
				// Because a new record is made only when none is found, a saved level wins over
				// the level argument.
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
