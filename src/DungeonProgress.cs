using System;

/// <summary>
/// Progress of one dungeon: its three quests (stars) and the three star chests collected.
/// </summary>
[Serializable]
public class DungeonProgress
{
	public int id;
	public bool[] quests = new bool[3];
	public bool[] rewards = new bool[3];
}
