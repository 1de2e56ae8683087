using UnityEngine;

/// <summary>
/// Tuning of the skills bosses use (GameManager.bossSkillsPresets); nothing here reads it yet.
/// </summary>
[CreateAssetMenu]
public class BossSkillsPresets : ScriptableObject
{
}
