using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Looks up item icon sprites by name, gathered once from the item presets.
/// </summary>
public class SpriteKeeper : ASingleton<SpriteKeeper> {

	private Dictionary<string, Sprite> itemSprites;

	/// <summary>
	/// Returns null for a name no preset icon has.
	/// </summary>
	public Sprite GetItemSprite (string resName) {
		if (itemSprites == null) {
			itemSprites = new Dictionary<string, Sprite> ();
			ItemsPresetsManager presets = ItemsLogic.Instance.PresetsManager;
			AddIcons (presets.weaponPresets);
			AddIcons (presets.armorPresets);
			AddIcons (presets.magicPresets);
			AddIcons (presets.chestPresets);
		}
		Sprite sprite;
		itemSprites.TryGetValue (resName, out sprite);
		return sprite;
	}

	private void AddIcons (List<ItemPreset> presets) {
		for (int i = 0; i < presets.Count; i++) {
			if (presets [i].icon != null) {
				itemSprites [presets [i].icon.name] = presets [i].icon;
			}
		}
	}
}
