using UnityEngine;

/// <summary>
/// One dungeon of the world map; its asset name (e.g. "DungeonSO_32_BOSS") identifies it and
/// worldId says which map page (world) it belongs to.
/// </summary>
[CreateAssetMenu]
public class DungeonSO : ScriptableObject
{
	public int worldId;
}
