using UnityEngine;

/// <summary>
/// Preset of the magic skill a magic item gives: the item it belongs to and whether it may be
/// taken into a multiplayer duel.
/// </summary>
[CreateAssetMenu]
public class PlayerSkillBase : ScriptableObject
{
	public int itemId;
	public bool useInMulti;
}
