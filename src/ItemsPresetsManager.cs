using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every item preset by kind, plus the copies needed per rank level. Loaded from Resources/ItemsPresetsManager.
/// </summary>
[CreateAssetMenu]
public class ItemsPresetsManager : ScriptableObject {

	public List<ItemPreset> weaponPresets = new List<ItemPreset> ();
	public List<ItemPreset> armorPresets = new List<ItemPreset> ();
	public List<ItemPreset> magicPresets = new List<ItemPreset> ();
	public List<ItemPreset> chestPresets = new List<ItemPreset> ();
	/// <summary>
	/// Copies of an item needed to rank it up from the level used as index.
	/// </summary>
	public int[] leveling;

	/// <summary>
	/// Returns null for an unknown id.
	/// </summary>
	public ItemPreset GetPreset (int id) {
		ItemPreset preset = weaponPresets.Find (it => it.id == id);
		if (preset == null) {
			preset = armorPresets.Find (it => it.id == id);
		}
		if (preset == null) {
			preset = magicPresets.Find (it => it.id == id);
		}
		if (preset == null) {
			preset = chestPresets.Find (it => it.id == id);
		}
		return preset;
	}
}
