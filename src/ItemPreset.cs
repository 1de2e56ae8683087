using UnityEngine;

/// <summary>
/// One item's design data (weapon, armor, magic or chest), kept in ItemsPresetsManager.
/// </summary>
[System.Serializable]
public class ItemPreset {

	public enum ITEM_TYPE {
		WEAPON,
		ARMOR,
		MAGIC,
		CHEST
	}

	public int id;
	public string name;
	public Sprite icon;
	public ITEM_TYPE type;
	/// <summary>
	/// 0 common, 1 rare, 2 epic, 3 legendary.
	/// </summary>
	public int rarity;
	public int levelReq;
	/// <summary>
	/// A negative group keeps the item out of chest rewards.
	/// </summary>
	public int groupId;
	/// <summary>
	/// Above 0 the item belongs to a set.
	/// </summary>
	public int setId;
	/// <summary>
	/// Chests only: seconds until the chest can be opened.
	/// </summary>
	public int seconds;

	public string GetLocalizeName () {
		return Localization.Get ("item_name_" + id);
	}
}
