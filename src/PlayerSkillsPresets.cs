using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every player skill preset, looked up by the id of the magic item that carries it.
/// </summary>
[CreateAssetMenu]
public class PlayerSkillsPresets : ScriptableObject
{
	public List<PlayerSkillBase> skills = new List<PlayerSkillBase>();

	/// <summary>
	/// Null when the item carries no skill.
	/// </summary>
	public PlayerSkillBase GetSkill(int itemId)
	{
		return skills.Find(s => s.itemId == itemId);
	}
}
