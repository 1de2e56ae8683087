using UnityEngine;

/// <summary>
/// Player panel of the hero room: portrait, name, level, gold and diamonds from the save.
/// </summary>
public class ContainerPlayer : MonoBehaviour {
	public UI2DSprite playerPhoto;
	public UILabel labelName;
	public UILabel labelLevel;
	public UILabel labelMoney;
	public UILabel labelDiamonds;

	PlayerProfileSet profileSet;

	public void UpdateContainerPlayer() {
		if (profileSet == null) {
			profileSet = Resources.Load<PlayerProfileSet>("SpriteSets/PlayerProfileSet");
		}
		SaveData save = MonoBehaviourSingleton<PersistenceData>.Instance.SaveData;
		playerPhoto.sprite2D = profileSet.GetSpriteId(save.PlayerPortraitId, 2);
		labelName.text = save.PlayerName;
		labelLevel.text = save.PlyStats.Level.ToString();
		labelMoney.text = save.PlyStats.StatsMoney.ToString();
		labelDiamonds.text = save.PlyStats.StatsDiamonds.ToString();
	}
}
