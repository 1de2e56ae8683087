/*
 * Moves the backpack's three magic inventory slots onto three placeholder objects when this panel
 * opens, then polls them every 0.1 seconds to keep one name label per slot in step with the item
 * it holds. OnEnable calls OnOpen only when the panel is not yet marked open and the backpack
 * logic reports it has been initialised. Whenever a slot's item changes, or an empty slot still
 * shows text, mageLogic.RefreshActiveItems is called so the mage's active items follow the slots.
 * OnClose passes slot resetting to the hero container.
 */
using UnityEngine;

public class BackpackMageSlots : MonoBehaviour {

	public BackpackLogic backpackLogic;
	public MageLogic mageLogic;
	public GameObject mageSlotFake_1;
	public GameObject mageSlotFake_2;
	public GameObject mageSlotFake_3;
	public UILabel labelItem_1;
	public UILabel labelItem_2;
	public UILabel labelItem_3;
	private GameItem gameItem_1;
	private GameItem gameItem_2;
	private GameItem gameItem_3;
	public Transform realMageSlotsParent;
	public HeroContainer heroContainer;

	/// <summary>
	/// Set by OnOpen; while true, OnEnable skips reopening and Update keeps polling the slots.
	/// </summary>
	private bool isOpen;
	/// <summary>
	/// Seconds accumulated since the last RefreshFrames poll.
	/// </summary>
	private float updateTimer;

	void Awake () {

		// Falls back to the shared Holder instance when the field was left unassigned.
		if (backpackLogic == null) {
			backpackLogic = Holder.Instance.backpackLogic;
		}
	}

	void OnEnable () {
		if (!isOpen) {
			// If the backpack has not initialised yet, the slots are left where they are and
			// OnOpen has to be called later.
			if (!backpackLogic.wasInit) {
				return;
			}
			OnOpen ();
		}
	}

	public void OnOpen () {

		// Mage slot positions are set up only when the first stored position is still zero and the
		// container is not initialised.
		if (heroContainer.realMageSlotPoses [0] == Vector3.zero && !heroContainer.wasInit) {
			heroContainer.InitMageSlots ();
		}

		realMageSlotsParent = backpackLogic.inventoryMagicSlot_1.transform.parent;
		// SetParent below keeps world position, so copying the placeholder positions first makes
		// each slot land exactly on its placeholder.
		backpackLogic.inventoryMagicSlot_1.transform.position = mageSlotFake_1.transform.position;
		backpackLogic.inventoryMagicSlot_2.transform.position = mageSlotFake_2.transform.position;
		backpackLogic.inventoryMagicSlot_3.transform.position = mageSlotFake_3.transform.position;
		backpackLogic.inventoryMagicSlot_1.transform.localScale = new Vector3 (1f, 1f, 1f);
		backpackLogic.inventoryMagicSlot_2.transform.localScale = new Vector3 (1f, 1f, 1f);
		backpackLogic.inventoryMagicSlot_3.transform.localScale = new Vector3 (1f, 1f, 1f);
		backpackLogic.inventoryMagicSlot_1.transform.SetParent (mageSlotFake_1.transform);
		backpackLogic.inventoryMagicSlot_2.transform.SetParent (mageSlotFake_2.transform);
		backpackLogic.inventoryMagicSlot_3.transform.SetParent (mageSlotFake_3.transform);
		mageLogic.RefreshActiveItems ();
		isOpen = true;
	}

	public void OnClose () {
		heroContainer.ResetMageSlots ();
	}

	void Update () {

		if (isOpen) {
			// The check runs before deltaTime is added, so at 60 fps a poll happens about every
			// sixth frame, once the total reaches 0.1.
			if (updateTimer >= 0.1f) {
				updateTimer = 0;
				RefreshFrames ();
			}
			updateTimer += Time.deltaTime;
		}
		
	}

	public void RefreshFrames () {

		// GetComponentInChildren with true also finds inactive items, and Unity's overloaded !=
		// treats a destroyed item as null.
		if (gameItem_1 != backpackLogic.GetInventoryMagicSlot_1 ().GetComponentInChildren<GameItem> (true)) {
			gameItem_1 = backpackLogic.GetInventoryMagicSlot_1 ().GetComponentInChildren<GameItem> (true);
			if (gameItem_1) {
				// Localization key is "item_name_" plus the item id, e.g. id 42 gives
				// "item_name_42".
				labelItem_1.text = Localization.Get ("item_name_" + gameItem_1.item.Id);
			} else {
				labelItem_1.text = string.Empty;
			}
			mageLogic.RefreshActiveItems ();
		} else if (!gameItem_1 && !string.IsNullOrEmpty (labelItem_1.text)) {
			mageLogic.RefreshActiveItems ();
			labelItem_1.text = string.Empty;
		}

		// Same handling for the second slot.
		if (gameItem_2 != backpackLogic.GetInventoryMagicSlot_2 ().GetComponentInChildren<GameItem> (true)) {
			gameItem_2 = backpackLogic.GetInventoryMagicSlot_2 ().GetComponentInChildren<GameItem> (true);
			if (gameItem_2) {
				labelItem_2.text = Localization.Get ("item_name_" + gameItem_2.item.Id);
			} else {
				labelItem_2.text = string.Empty;
			}
			mageLogic.RefreshActiveItems ();
		} else if (!gameItem_2 && !string.IsNullOrEmpty (labelItem_2.text)) {
			mageLogic.RefreshActiveItems ();
			labelItem_2.text = string.Empty;
		}

		// Same handling for the third slot.
		if (gameItem_3 != backpackLogic.GetInventoryMagicSlot_3 ().GetComponentInChildren<GameItem> (true)) {
			gameItem_3 = backpackLogic.GetInventoryMagicSlot_3 ().GetComponentInChildren<GameItem> (true);
			if (gameItem_3) {
				labelItem_3.text = Localization.Get ("item_name_" + gameItem_3.item.Id);
			} else {
				labelItem_3.text = string.Empty;
			}
			mageLogic.RefreshActiveItems ();
		} else if (!gameItem_3 && !string.IsNullOrEmpty (labelItem_3.text)) {
			mageLogic.RefreshActiveItems ();
			labelItem_3.text = string.Empty;
		}
	}
}
