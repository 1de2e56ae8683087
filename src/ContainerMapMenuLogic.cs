using UnityEngine;

/// <summary>
/// Town menu: the map with its room buttons, the HUD, the intro's hold-to-skip and tap-to-play
/// hints, the shared talk and level containers and the item popup. A room button closes every
/// room and opens its own. The first Town visit starts the intro.
/// </summary>
public class ContainerMapMenuLogic : MonoBehaviourSingleton<ContainerMapMenuLogic> {
	public GameObject menuHudTop;
	public GameObject menuHudBottom;
	public GameObject holdToSkip;
	public GameObject tapToPlay;

	public GameObject containerTown;
	public GameObject containerTalk;
	public GameObject containerLevelSelect;
	public GameObject containerMonsters;
	public GameObject containerNotes;
	public PopupItem popupItem;

	public BakerContainer containerBaker;
	public BlacksmithContainer containerBlacksmith;
	public MageContainer containerMage;
	public HeroContainer containerHero;
	public TavernContainer containerTavern;
	public TrophyContainer containerTrophy;

	/// <summary>
	/// The first Town visit plays the intro; later visits do not.
	/// </summary>
	void Start() {
		GameManager gameManager = ASingleton<GameManager>.Instance;
		if (gameManager.playIntro) {
			gameManager.playIntro = false;
			gameManager.isFirstTimeTownScene = false;
			MonoBehaviourSingleton<IntroScenesManager>.Instance.Initialize();
		}
	}

	/// <summary>
	/// Back to the town map with every room closed.
	/// </summary>
	public void OnTownBtnClick() {
		CloseRooms();
		containerTown.SetActive(true);
	}

	public void OnTownBakerBtnClick() {
		OpenRoom(containerBaker);
	}

	public void OnTownBlacksmithBtnClick() {
		OpenRoom(containerBlacksmith);
	}

	public void OnTownMageBtnClick() {
		OpenRoom(containerMage);
	}

	public void OnTownHeroBtnClick() {
		OpenRoom(containerHero);
	}

	public void OnTownTawernBtnClick() {
		OpenRoom(containerTavern);
	}

	public void OnTownTrophyBtnClick() {
		OpenRoom(containerTrophy);
	}

	/// <summary>
	/// Bestiary over the tavern; the back button returns to the tavern.
	/// </summary>
	public void TavernShowMonsters() {
		containerTavern.buttonsContainer.SetActive(false);
		containerMonsters.SetActive(true);
		HardwareButtonService.AddListener(containerTavern.TavernMonstersExit);
	}

	/// <summary>
	/// Notes over the tavern; the back button returns to the tavern.
	/// </summary>
	public void TavernShowNotes() {
		containerTavern.buttonsContainer.SetActive(false);
		containerNotes.SetActive(true);
		HardwareButtonService.AddListener(containerTavern.TavernNotesExit);
	}

	void OpenRoom(TownRoomBaseContainer room) {
		MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();
		CloseRooms();
		containerTown.SetActive(false);
		room.OpenContainer();
	}

	void CloseRooms() {
		TownRoomBaseContainer[] rooms = { containerBaker, containerBlacksmith, containerMage, containerHero, containerTavern, containerTrophy };
		for (int i = 0; i < rooms.Length; i++) {
			// Rooms the scene does not have are left unassigned.
			if (rooms[i]) {
				rooms[i].gameObject.SetActive(false);
			}
		}
		if (containerMonsters) {
			containerMonsters.SetActive(false);
		}
		if (containerNotes) {
			containerNotes.SetActive(false);
		}
	}
}
