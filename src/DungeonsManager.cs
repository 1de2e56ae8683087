using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Ordered list of every dungeon: a dungeon's index here is its id, and its DungeonSO tells the
/// world it lies in.
/// </summary>
[CreateAssetMenu]
public class DungeonsManager : ScriptableObject
{
	public List<DungeonSO> dungeons = new List<DungeonSO>();

	/// <summary>
	/// World of the dungeon with this id, or -1 for an id outside the list (GameManager passes -1
	/// for a missing dungeon).
	/// </summary>
	public int GetWorldId(int dungeonId)
	{
		if (dungeonId < 0 || dungeonId >= dungeons.Count)
		{
			return -1;
		}

		return dungeons[dungeonId].worldId;
	}
}
