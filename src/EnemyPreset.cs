using UnityEngine;

/// <summary>
/// One enemy's design data for the bestiary: id, home environment, icon and base stats.
/// </summary>
[System.Serializable]
public class EnemyPreset {

	public int id;
	public Cell.ENVIROTYPE enviroType;
	public Sprite icon;
	public int health;
	public int attack;
	public int armor;
}
