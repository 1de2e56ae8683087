using UnityEngine;

/// <summary>
/// Board button of a magic slot, handed to its skill through IMagicSkill.Init.
/// </summary>
public class SkillButton : MonoBehaviour {
}
