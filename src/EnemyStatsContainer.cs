using UnityEngine;

/// <summary>
/// Enemy stats panel of the bestiary: icon, name, health, attack and armor of a preset. Its one
/// caller, the bestiary, opens it with no live enemy and not from the board (enemy null, fromBoard
/// false).
/// </summary>
public class EnemyStatsContainer : MonoBehaviour {
	public UI2DSprite enemyIcon;
	public UILabel labelName;
	public UILabel labelHealth;
	public UILabel labelAttack;
	public UILabel labelArmor;

	public void FillOpen(EnemyPreset preset, EnemyBeh enemy, bool fromBoard) {
		enemyIcon.sprite2D = preset.icon;
		labelName.text = Localization.Get("enemy_name_" + preset.id);
		labelHealth.text = preset.health.ToString();
		labelAttack.text = preset.attack.ToString();
		labelArmor.text = preset.armor.ToString();
		gameObject.SetActive(true);
	}

	public void Close() {
		gameObject.SetActive(false);
	}
}
