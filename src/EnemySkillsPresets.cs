using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Tuning of one enemy skill: its power (cells webbed, children spawned).
/// </summary>
[Serializable]
public class EnemySkillPreset
{
	public EnemySkillTypes type;
	public int power;
}

/// <summary>
/// Tuning of the skills ordinary enemies use, by skill type. Loaded from Resources/EnemySkillsPresets
/// when GameManager has none assigned.
/// </summary>
[CreateAssetMenu]
public class EnemySkillsPresets : ScriptableObject
{
	public List<EnemySkillPreset> skills = new List<EnemySkillPreset>();

	/// <summary>
	/// Null for a skill type without a preset.
	/// </summary>
	public EnemySkillPreset GetSkill(EnemySkillTypes type)
	{
		return skills.Find(s => s.type == type);
	}
}
