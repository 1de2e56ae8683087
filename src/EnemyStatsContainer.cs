using UnityEngine;

/// <summary>
/// Enemy stats panel: icon, name, health, attack and armor of a preset. Opened for a live enemy it
/// shows that enemy's current health, and opened from the board it holds board input until closed.
/// </summary>
public class EnemyStatsContainer : MonoBehaviour {
	public UI2DSprite enemyIcon;
	public UILabel labelName;
	public UILabel labelHealth;
	public UILabel labelAttack;
	public UILabel labelArmor;

	bool blocksBoard;

	public void FillOpen(EnemyPreset preset, EnemyBeh enemy, bool fromBoard) {
		enemyIcon.sprite2D = preset.icon;
		labelName.text = Localization.Get("enemy_name_" + preset.id);
		labelHealth.text = enemy != null ? enemy.live + "/" + enemy.liveMax : preset.health.ToString();
		labelAttack.text = preset.attack.ToString();
		labelArmor.text = preset.armor.ToString();
		gameObject.SetActive(true);

		blocksBoard = fromBoard;
		if (blocksBoard) {
			MonoBehaviourSingleton<InputController>.Instance.enabled = false;
		}
	}

	public void Close() {
		gameObject.SetActive(false);
		if (blocksBoard) {
			blocksBoard = false;
			MonoBehaviourSingleton<InputController>.Instance.enabled = true;
		}
	}
}
