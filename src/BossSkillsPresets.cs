using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tuning of the skills bosses use, by skill type; bosses hit harder than ordinary enemies, so they
/// keep their own presets.
/// </summary>
[CreateAssetMenu]
public class BossSkillsPresets : ScriptableObject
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
