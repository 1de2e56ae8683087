using UnityEngine;

/// <summary>
/// Builds Item objects (ItemChest for chests) from the item presets.
/// </summary>
public class ItemsLogic : ASingleton<ItemsLogic> {

	public ItemsPresetsManager itemsPresetsManager;

	/// <summary>
	/// The presets, loaded from Resources/ItemsPresetsManager when none is assigned.
	/// </summary>
	public ItemsPresetsManager PresetsManager {
		get {
			if (itemsPresetsManager == null) {
				itemsPresetsManager = Resources.Load<ItemsPresetsManager> ("ItemsPresetsManager");
			}
			return itemsPresetsManager;
		}
	}

	/// <summary>
	/// Returns null for an id without a preset.
	/// </summary>
	public Item GetItem (int itemId) {
		ItemPreset preset = PresetsManager.GetPreset (itemId);
		if (preset == null) {
			Debug.LogError ("No item preset for id " + itemId);
			return null;
		}
		if (preset.type == ItemPreset.ITEM_TYPE.CHEST) {
			return new ItemChest (preset);
		}
		return new Item (preset);
	}
}
