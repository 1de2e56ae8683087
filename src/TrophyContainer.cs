/*
 * Runs the trophy room: friends, achievements, quests and multiplayer panels. Each panel opens by
 * sliding the room character toward the gap between the screen's left edge and the panel.
 * Multiplayer needs a minimum player level and a Photon connection, which checkConnection starts
 * on opening and before PvP. Equipped items in inventory slots 2 to 4 are checked first; if any is
 * not usable in multiplayer, an info panel appears, from which ClickContinue proceeds anyway or
 * ClickMagic goes to the mage. Back-button listeners for these panels are removed when the panels
 * close and on disable.
 */
using UnityEngine;

public class TrophyContainer : TownRoomBaseContainer {
	public GameObject containerPvPInfo;
	public GameObject containerFriends;
	public GameObject containerAchivs;
	public GameObject containerQuests;
	public GameObject containerMultiplayer;
	public UI2DSprite PlayerPhoto;
	
	public GameObject BtnBlock;
	public BoxCollider BtnMultiCollider = null;
	
	public TalkCloud talkCloud;
	public TweenPosition tweenPos;
	
	private bool anchorsCleaned = false;
	/// <summary>
	/// Vector3.zero marks a position not yet captured; the first OpenContainer fills it.
	/// </summary>
	private Vector3 baseCharPos = Vector3.zero;

	public override void OpenContainer(){
		base.OpenContainer();
		
		HideMultiPlayer();
		HideContainerPvPInfo();
		containerPvPInfo.SetActive(false);
		
		PlayerProfileSet itemSprSet = Resources.Load<PlayerProfileSet>("SpriteSets/PlayerProfileSet");
		PlayerPhoto.sprite2D = itemSprSet.GetSpriteId(MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlayerPortraitId, 2);

		// HideMultiPlayer above plays the tween in reverse, so it is switched off and rewound here
		// before the saved position is restored.
		tweenPos.enabled = false;
		tweenPos.tweenFactor = 0;
		if (!anchorsCleaned) {
			var wid = tweenPos.GetComponent<UIWidget>();
			wid.ResetAndUpdateAnchors();
			wid.leftAnchor.target = null;
			wid.rightAnchor.target = null;
			wid.topAnchor.target = null;
			wid.bottomAnchor.target = null;
			anchorsCleaned = true;
		}
		// Captured only once, so later opens put the character back at its first position even if
		// it was left mid-tween.
		if (baseCharPos == Vector3.zero) {
			baseCharPos = tweenPos.cachedTransform.localPosition;
		}
		tweenPos.cachedTransform.localPosition = baseCharPos;

		// Below Declarations.MULTI_MIN_LVL, the blocking overlay shows, the multiplayer button's
		// collider is off and the cloud reads cloud_king_0; otherwise it reads cloud_king_1.
		bool isUnlocked = MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.Level >= Declarations.MULTI_MIN_LVL;
		string cloudKing = Localization.Get("cloud_king_0");

		if(isUnlocked){
			cloudKing = Localization.Get("cloud_king_1");
		}
		
		BtnBlock.SetActive( !isUnlocked);

		BtnMultiCollider.enabled = isUnlocked;
		
		talkCloud.Open(cloudKing);
		
		checkConnection();
	}
	
	private void checkConnection(){
		// Connects only when Photon is not connected and a NetworkManager exists in the scene.
		if(!PhotonNetwork.connected){
			NetworkManager net = FindObjectOfType<NetworkManager>();
			if(net != null){
				net.Connect();
			}
		}
	}

	public override void OnShowTalk() {
		base.OnShowTalk();
	}
	
	public override void OnHideDialog() {
		base.OnHideDialog();
	}
	
	public void ShowFriends() {
		buttonsContainer.SetActive(false);
		containerFriends.SetActive(true);
		
		var uiScrollView = NGUITools.GetRoot(gameObject).GetComponent<UIPanel>();
		var leftP = uiScrollView.GetSides(transform.parent)[0].x;

		var sideDialPar = containerFriends.GetComponent<UIWidget>().GetSides(transform.parent)[0].x; 
		var newPos = tweenPos.cachedTransform.localPosition;
		// Same placement as the tavern dialog, the midpoint of the root panel's left edge and the
		// panel's left edge, here shifted 30 left; -500 and -100 give -330.
		newPos.x = Mathf.Lerp(leftP, sideDialPar, 0.5f) - 30f;
		tweenPos.from = baseCharPos;
		tweenPos.to = newPos;
		tweenPos.enabled = true;
		tweenPos.PlayForward();
	}
	
	public void HideFriends() {
		buttonsContainer.SetActive(true);
		containerFriends.SetActive(false);
		
		tweenPos.PlayReverse();
	}
	
	public void ShowAchiev() {
		buttonsContainer.SetActive(false);
		containerAchivs.SetActive(true);
		
		var uiScrollView = NGUITools.GetRoot(gameObject).GetComponent<UIPanel>();
		var leftP = uiScrollView.GetSides(transform.parent)[0].x;
		
		var sideDialPar = containerAchivs.GetComponent<UIWidget>().GetSides(transform.parent)[0].x; 
		var newPos = tweenPos.cachedTransform.localPosition;
		newPos.x = Mathf.Lerp(leftP, sideDialPar, 0.5f) - 30f;
		tweenPos.from = baseCharPos;
		tweenPos.to = newPos;
		tweenPos.enabled = true;
		tweenPos.PlayForward();
	}
	
	public void HideAchiev() {
		buttonsContainer.SetActive(true);
		containerAchivs.SetActive(false);
		
		tweenPos.PlayReverse();
	}
	
	public void ShowQuests() {
		buttonsContainer.SetActive(false);
		containerQuests.SetActive(true);
		
		var uiScrollView = NGUITools.GetRoot(gameObject).GetComponent<UIPanel>();
		var leftP = uiScrollView.GetSides(transform.parent)[0].x;
		
		var sideDialPar = containerQuests.GetComponent<UIWidget>().GetSides(transform.parent)[0].x; 
		var newPos = tweenPos.cachedTransform.localPosition;
		newPos.x = Mathf.Lerp(leftP, sideDialPar, 0.5f) - 30f;
		tweenPos.from = baseCharPos;
		tweenPos.to = newPos;
		tweenPos.enabled = true;
		tweenPos.PlayForward();
	}
	
	public void HideQuests() {
		buttonsContainer.SetActive(true);
		containerQuests.SetActive(false);
		
		tweenPos.PlayReverse();
	}

	private bool isMultiSkillAllow() {
		BackpackLogic backpackLogic = MonoBehaviourSingleton<Holder>.Instance.backpackLogic;

		bool _skill1 = multiSkill(backpackLogic.GetInventoryItem(2));
		bool _skill2 = multiSkill(backpackLogic.GetInventoryItem(3));
		bool _skill3 = multiSkill(backpackLogic.GetInventoryItem(4));

		// True when at least one of slots 2, 3 and 4 holds an item that fails multiSkill, which
		// sends ShowMultiPlayer to the info panel.
		if(!_skill1 || !_skill2 || !_skill3) {
			return true;
		}

		return false;
	}

	private bool multiSkill (GameItem magicItem) {
		// An empty slot passes, an item with no matching skill preset fails, and otherwise the
		// skill's useInMulti decides.
		if(magicItem == null) {
			return true;
		}

		PlayerSkillBase playerSkill = ASingleton<GameManager>.Instance.playerSkillsPresets.GetSkill(magicItem.item.Id);
		
		if(playerSkill != null) {
			return playerSkill.useInMulti;
		}

		return false;
	}
	
	public void ShowMultiPlayer() {
		MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();
		checkConnection();
		
		if(isMultiSkillAllow()) {
			ShowContainerPvPInfo();
		} else {
			OpenPvPMenu();
		}
	}

	public void ShowContainerPvPInfo() {
		containerPvPInfo.SetActive(true);
		HardwareButtonService.AddListener(HideContainerPvPInfo);
	}

	public void OpenPvPMenu() {
		buttonsContainer.SetActive(false);
		containerMultiplayer.SetActive(true);
		
		var uiScrollView = NGUITools.GetRoot(gameObject).GetComponent<UIPanel>();
		var leftP = uiScrollView.GetSides(transform.parent)[0].x;
		
		var sideDialPar = containerMultiplayer.GetComponent<UIWidget>().GetSides(transform.parent)[0].x; 
		var newPos = tweenPos.cachedTransform.localPosition;
		// Shifted 60 left instead of 30; edges at -500 and -100 give -360.
		newPos.x = Mathf.Lerp(leftP, sideDialPar, 0.5f) - 60f;
		tweenPos.from = baseCharPos;
		tweenPos.to = newPos;
		tweenPos.enabled = true;
		tweenPos.PlayForward();

		// Both back-button listeners are added before the connection check, since the failure
		// branch's HideMultiPlayer removes them again.
		HardwareButtonService.AddListener(HideMultiPlayer);
		HardwareButtonService.AddListener(ClickStopSearching);
		
		// Room search starts only when Photon is connected and ready, has a lobby and has reached
		// at least the JoinedLobby state; otherwise the "MultiError" popup is shown and the panel
		// closes.
		if (PhotonNetwork.connectedAndReady && 
			PhotonNetwork.lobby != null && 
			PhotonNetwork.connectionStateDetailed >= ClientState.JoinedLobby) {
			NetworkManager net = FindObjectOfType<NetworkManager>();
			net.StartFindRoom();
		} else {
			MonoBehaviourSingleton<Holder>.Instance.containerPopupMsg.Open("MultiError");
			HideMultiPlayer();
			PhotonNetwork.LeaveRoom();
		}
	}

	public void HideMultiPlayer() {
		buttonsContainer.SetActive(true);
		containerMultiplayer.SetActive(false);
		tweenPos.PlayReverse();

		HardwareButtonService.RemoveListener(HideMultiPlayer);
		HardwareButtonService.RemoveListener(ClickStopSearching);
	}

	public void ClickStopSearching() {
		MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();
		
		// Hiding first removes both listeners, then the room search stops.
		HideMultiPlayer();
		
		NetworkManager net = FindObjectOfType<NetworkManager>();
		net.StopFindRoom();

		HardwareButtonService.RemoveListener(ClickStopSearching);
	}

	public void ClickContinue() {
		MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();
		
		HideContainerPvPInfo();
		OpenPvPMenu();
	}
	
	public void HideContainerPvPInfo() {
		containerPvPInfo.SetActive(false);
		HardwareButtonService.RemoveListener(HideContainerPvPInfo);
	}

	public void ClickMagic() {
		MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();

		HideContainerPvPInfo();
		MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.OnTownMageBtnClick ();
	}
	
	void OnDisable() {
		// OnHideDialog is removed along with the PvP listeners, and only in play mode.
		if (Application.isPlaying) {
			HardwareButtonService.RemoveListener(HideMultiPlayer);
			HardwareButtonService.RemoveListener(ClickStopSearching);
			HardwareButtonService.RemoveListener(HideContainerPvPInfo);
			HardwareButtonService.RemoveListener(OnHideDialog);
		}
	}
}
