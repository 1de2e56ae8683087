using System;
using System.Collections.Generic;

/// <summary>
/// Item save data: item ids per slot (0 = empty) for backpack, inventory (0 weapon, 1 armor, 2-4 magic) and
/// the blacksmith benches, plus the per-slot item and chest data.
/// </summary>
[Serializable]
public class PlayerBackpack
{
	public int[] Backpack = new int[24];
	public int[] Inventory = new int[5];
	public int[] Blacksmith = new int[12];
	public int[] BlacksmithUpgrade = new int[2];
	public List<ItemData> itemsData = new List<ItemData>();
	public List<ChestData> chestsData = new List<ChestData>();
}
