using UnityEngine;

/// <summary>
/// Level window: the chosen level's number and its three quests (localized "quest_<level>_<n>" with a
/// done mark from the save), the play buttons and the close buttons. Loading a level's quests makes
/// it GameManager's current dungeon.
/// </summary>
public class LevelSelectContainer : MonoBehaviour {
	public UILabel labelLevel;
	public UILabel[] questLabels = new UILabel[3];
	public GameObject[] questDoneMarks = new GameObject[3];
	public GameObject buttonsContainer;
	public GameObject[] closeButtons = new GameObject[0];

	public void LoadCurrentLevelQuests(int levelNumber) {
		GameManager gameManager = ASingleton<GameManager>.Instance;
		if (gameManager.dungeonsManager == null) {
			gameManager.dungeonsManager = Resources.Load<DungeonsManager>("DungeonsManager");
		}
		gameManager.currentDungeonLevelNumber = levelNumber;
		if (levelNumber >= 0 && levelNumber < gameManager.dungeonsManager.dungeons.Count) {
			gameManager.currentDungeon = gameManager.dungeonsManager.dungeons[levelNumber];
		}

		labelLevel.text = levelNumber.ToString();
		PersistenceData persistence = MonoBehaviourSingleton<PersistenceData>.Instance;
		for (int i = 0; i < questLabels.Length; i++) {
			questLabels[i].text = Localization.Get("quest_" + levelNumber + "_" + (i + 1));
			questDoneMarks[i].SetActive(persistence.IsQuestCompleted(levelNumber, i));
		}
	}

	/// <summary>
	/// Opens closable: close buttons shown and the back button closing it.
	/// </summary>
	public void OpenWindow() {
		gameObject.SetActive(true);
		SetCloseButtons(true);
	}

	public void ShowButtons(bool show) {
		buttonsContainer.SetActive(show);
	}

	/// <summary>
	/// Hidden after a win, so the summary can only be left by continuing; the back button follows.
	/// </summary>
	public void SetCloseButtons(bool show) {
		for (int i = 0; i < closeButtons.Length; i++) {
			closeButtons[i].SetActive(show);
		}
		if (show) {
			HardwareButtonService.AddListener(OnClose);
		} else {
			HardwareButtonService.RemoveListener(OnClose);
		}
	}

	public void OnClose() {
		gameObject.SetActive(false);
		HardwareButtonService.RemoveListener(OnClose);
	}
}
