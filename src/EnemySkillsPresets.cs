using UnityEngine;

/// <summary>
/// Tuning of the skills ordinary enemies use. GameManager loads it from Resources/EnemySkillsPresets
/// when none is assigned; nothing here reads it yet.
/// </summary>
[CreateAssetMenu]
public class EnemySkillsPresets : ScriptableObject
{
}
