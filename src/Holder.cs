using UnityEngine;

/// <summary>
/// Scene references other scripts reach through one object: tutorials, backpack, blacksmith bench,
/// popups and windows. Cheat controls and other panels are found under its transform by path.
/// </summary>
public class Holder : MonoBehaviourSingleton<Holder> {
	public TutorialBase[] tutorials = new TutorialBase[0];

	public BackpackLogic backpackLogic;
	public BlacksmithUpgradeLogic blacksmithUpgradeLogic;
	public ChestRewardWindow chestRewardWindow;
	public ShopDiamondsPopup shopDiamondsPopup;
	public EnemyStatsContainer enemyStatsContainer;

	public ContainerPopupMsg containerPopupMsg;
	public NoMoneyPopup noMoneyPopup;
	public NoMovesLoafsPopup noMovesLoafsPopup;

	/// <summary>
	/// Tutorial whose object has this name, e.g. "Tutorial_Equipment"; null when none has.
	/// </summary>
	public TutorialBase GetTutororial(string tutorialName) {
		for (int i = 0; i < tutorials.Length; i++) {
			if (tutorials[i] && tutorials[i].name == tutorialName) {
				return tutorials[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Tutorial with this number (its tutorialId); null when none has.
	/// </summary>
	public TutorialBase GetTutororial(int tutorialId) {
		for (int i = 0; i < tutorials.Length; i++) {
			if (tutorials[i] && tutorials[i].tutorialId == tutorialId) {
				return tutorials[i];
			}
		}
		return null;
	}
}
