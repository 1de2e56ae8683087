using UnityEngine;

/// <summary>
/// Player panel of the hero room: portrait and name from the save; level, gold and diamonds from
/// PlayerLogic, which HeroContainer sets before it refreshes this panel.
/// </summary>
public class ContainerPlayer : MonoBehaviour {
	public UI2DSprite playerPhoto;
	public UILabel labelName;
	public UILabel labelLevel;
	public UILabel labelMoney;
	public UILabel labelDiamonds;

	public void UpdateContainerPlayer() {
		PlayerProfileSet profileSet = Resources.Load<PlayerProfileSet>("SpriteSets/PlayerProfileSet");
		SaveData save = MonoBehaviourSingleton<PersistenceData>.Instance.SaveData;
		PlayerLogic player = MonoBehaviourSingleton<PlayerLogic>.Instance;
		playerPhoto.sprite2D = profileSet.GetSpriteId(save.PlayerPortraitId, 2);
		labelName.text = save.PlayerName;
		labelLevel.text = player.level.ToString();
		labelMoney.text = player.money.ToString();
		labelDiamonds.text = player.diamonds.ToString();
	}
}
