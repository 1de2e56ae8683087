using UnityEngine;

/// <summary>
/// Board button of a magic slot: binds the slot's GameItem to its skill and selects or deselects the
/// skill when tapped.
/// </summary>
public class SkillButton : MonoBehaviour {
	public GameItem gameItem;
	public IMagicSkill magicSkill;

	public void SetSkill(IMagicSkill skill, GameItem item) {
		magicSkill = skill;
		gameItem = item;
		skill.Init(this, item);
	}

	/// <summary>
	/// A skill already working is deselected; otherwise it is selected.
	/// </summary>
	public void OnClick() {
		if (magicSkill.IsWorking()) {
			magicSkill.OnDeselect();
		} else {
			magicSkill.OnSelect();
		}
	}
}
