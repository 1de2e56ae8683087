/*
 * Runs the tavern room: a talking character that slides aside when its dialog opens, and a hero
 * shop where the player previews, buys or picks a portrait hero. UpdatePlayerFace stores
 * heroIdSelected and sets the buy, choose and picked controls. OnClickBuy and OnClickChoose then
 * act on the shop item with that id. Items are rebuilt from child components each time the shop
 * opens, and the hardware back button leaves the shop while it is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class TavernContainer : TownRoomBaseContainer {
	public GameObject btnCharactersGo;
	public GameObject btnTalkGo;
	public GameObject btnCharactersCloseGo;
	public SelectHeroTavern itemHeroPrefab;
	public UI2DSprite playerFace;
	public GameObject containerCharacters;
	public GameObject characterItemsContainer;

	public GameObject btnBuyGo;
	public UILabel labelPrice;
	public GameObject btnChooseGo;
	public GameObject pickedGo;
	public TweenPosition tweenPos;
	private bool anchorsCleaned = false;
	private PlayerProfileSet itemSprSet;
	/// <summary>
	/// Rest position of the tweened character, re-read on every open and used as the tween's start.
	/// </summary>
	private Vector3 baseCharPos = new Vector3(-100, 36, 0);
	/// <summary>
	/// -1 means no hero chosen yet; TavernShowShop then falls back to the saved portrait id.
	/// </summary>
	private int heroIdSelected = -1;

	public PlayerStatsSO playerStatsSO;
	public GameObject frameHeroInfo;
	public UILabel labelHeroName;
	public UILabel labelHeroInfo;
	public UIScrollView heroInfoScrollView;

	public TalkCloud talkCloud;

	public List<SelectHeroTavern> characterItems = new List<SelectHeroTavern>();

	public int GetSelectedHeroId() {
		return heroIdSelected;
	}

	public override void OpenContainer() {
		base.OpenContainer();

		// Done only on the first open: anchors are refreshed to their current layout and then cut
		// from their targets, so the anchor system stops repositioning the widget that tweenPos
		// moves.
		if (!anchorsCleaned) {
			var wid = tweenPos.GetComponent<UIWidget>();
			wid.ResetAndUpdateAnchors();
			wid.leftAnchor.target = null;
			wid.rightAnchor.target = null;
			wid.topAnchor.target = null;
			wid.bottomAnchor.target = null;
			anchorsCleaned = true;
		}
		baseCharPos = tweenPos.cachedTransform.localPosition;
		tweenPos.cachedTransform.localPosition = baseCharPos;

		TavernHideShop();
		talkCloud.Open();
	}

	public override void OnShowTalk() {
		base.OnShowTalk();
		var uiScrollView = NGUITools.GetRoot(gameObject).GetComponent<UIPanel>();
		// GetSides returns left, top, right, bottom; index 0 takes the left edge of the root panel
		// and of the dialog frame, in the parent's space.
		float leftP = uiScrollView.GetSides(transform.parent)[0].x;
		GameObject dialog = dialogBox.transform.FindChild("Frame").gameObject;
		float sideDialPar = dialog.GetComponent<UIWidget>().GetSides(transform.parent)[0].x;
		Vector3 newPos = tweenPos.cachedTransform.localPosition;
		// The target x is the midpoint of those two edges plus 20; edges at -500 and -100 give
		// -300 + 20 = -280.
		newPos.x = Mathf.Lerp(leftP, sideDialPar, 0.5f) + 20;
		tweenPos.from = baseCharPos;
		tweenPos.to = newPos;
		tweenPos.enabled = true;
		tweenPos.PlayForward();
		talkCloud.Close();
		MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();
	}

	public void OnClickBuy() {
		var item = characterItems.Find(it => it.heroID == heroIdSelected);
		// The price is charged only when the diamond balance covers it; the total-spent counter
		// grows by the same amount, and that total is logged.
		if (MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats
			.StatsDiamonds >= item.price) {
			Debug.Log("BUY");
			MonoBehaviourSingleton<PersistenceData>.Instance.SaveData
				.PlyStats.StatsDiamonds -= item.price;
			MonoBehaviourSingleton<PersistenceData>.Instance.SaveData
				.PlyStats.DiamondsSpentTotal += item.price;
			MonoBehaviourSingleton<SndManager>.Instance.PlayPayDiamonds();
			ASingleton<FlurryLogic>.Instance.LogDiamondsSpent(
				DiamondsSpentPlaceType.BuyHeroName,
				item.price,
				MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.DiamondsSpentTotal);
			MonoBehaviourSingleton<PersistenceData>.Instance.SetHeroUnlocked(item.heroID, true, true);
			AchievementsManager.TriggerAchievement(AchivementType.UnlockHero);
			item.PickHero();
			// Localization keys are one-based: hero id 0 reads "hero_name_1".
			string hero = Localization.Get("hero_name_" + (item.heroID + 1));
			int count = MonoBehaviourSingleton<PersistenceData>.Instance.GetHeroUnlockedCount();
			ASingleton<FlurryLogic>.Instance.LogBuyHero(hero, count);
		} else {
			Debug.Log("Not enough diamonds");
			// Opens the diamond shop popup with OnClickBuy as its callback.
			MonoBehaviourSingleton<Holder>.Instance.shopDiamondsPopup.Open(OnClickBuy);
		}
		MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();
	}

	public void OnClickChoose() {
		var item = characterItems.Find(it => it.heroID == heroIdSelected);
		item.PickHero();
		MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();
	}

	public override void OnHideDialog() {
		base.OnHideDialog();
		tweenPos.PlayReverse();
	}

	public void UpdatePlayerFace(int heroId) {
		HeroInfo heroInfo = playerStatsSO.heroInfos.Find(hr => hr.heroId == heroId);
		if (itemSprSet == null) {
			// The sprite set is loaded from Resources on first use and reused afterwards.
			itemSprSet = Resources.Load<PlayerProfileSet>("SpriteSets/PlayerProfileSet");
		}
		playerFace.sprite2D = itemSprSet.GetSpriteId(heroId, 2);
		heroIdSelected = heroId;

		// The current portrait shows only the picked marker. An unlocked hero offers Choose. A
		// locked hero offers Buy with its price, or the "free" label when the price is zero or
		// below.
		bool isPicked = MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlayerPortraitId == heroId;
		if (isPicked) {
			btnBuyGo.SetActive(false);
			btnChooseGo.SetActive(false);
			pickedGo.SetActive(true);
		} else {
			bool isUnlocked = MonoBehaviourSingleton<PersistenceData>.Instance.IsHeroUnlocked(heroId);
			pickedGo.SetActive(false);
			if (isUnlocked) {
				btnBuyGo.SetActive(false);
				btnChooseGo.SetActive(true);
			} else {
				btnBuyGo.SetActive(true);
				btnChooseGo.SetActive(false);
				int price = heroInfo.price;
				if (price > 0) {
					labelPrice.text = price.ToString();
				} else {
					labelPrice.text = Localization.Get("free");
				}
			}
		}

		labelHeroName.text = Localization.Get("hero_name_" + (heroId + 1));
		labelHeroInfo.text = Localization.Get("hero_desc_" + (heroId + 1));
		heroInfoScrollView.ResetPosition();

		UpdateSkillsFrame(heroInfo);
	}

	public void UpdateSkillsFrame(HeroInfo heroInfo) {
	}

	public void TavernShowShop() {
		// The shop opens on the previous selection, or on the saved portrait the first time.
		if (heroIdSelected == -1) {
			heroIdSelected = MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlayerPortraitId;
		}
		buttonsContainer.SetActive(false);
		containerCharacters.SetActive(true);
		playerFace.gameObject.SetActive(true);
		// UpdatePlayerFace runs before the rebuild, so heroIdSelected is set when
		// RefreshCharacterItems marks the selected item.
		UpdatePlayerFace(heroIdSelected);
		RebuildCharacterItems();
		RefreshCharacterItems();

		talkCloud.Close();
		MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();

		// The hardware back button leaves the shop; the listener is removed in TavernShopExit,
		// TavernHideShop and OnDisable.
		HardwareButtonService.AddListener(TavernShopExit);
	}

	/// <summary>
	/// Each exit handler removes its own back-button listener before calling
	/// ContainerMapMenuLogic.OnTownTawernBtnClick.
	/// </summary>
	public void TavernShopExit() {
		HardwareButtonService.RemoveListener(TavernShopExit);
		MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.OnTownTawernBtnClick();
	}

	public void TavernMonstersExit() {
		HardwareButtonService.RemoveListener(TavernMonstersExit);
		MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.OnTownTawernBtnClick();
	}

	public void TavernNotesExit() {
		HardwareButtonService.RemoveListener(TavernNotesExit);
		MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.OnTownTawernBtnClick();
	}

	public void TavernShowMonsters() {
		talkCloud.Close();
		MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.TavernShowMonsters();
	}

	public void TavernShowNotes() {
		talkCloud.Close();
		MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.TavernShowNotes();
	}

	private void RebuildCharacterItems() {
		if (itemSprSet == null) {
			itemSprSet = Resources.Load<PlayerProfileSet>("SpriteSets/PlayerProfileSet");
		}
		characterItems.Clear();
		// Items come from the container's children, inactive ones included, and are paired with
		// playerStatsSO.heroInfos by position. Child order must match heroInfos order, and
		// heroInfos needs at least as many entries.
		characterItems.AddRange(characterItemsContainer.GetComponentsInChildren<SelectHeroTavern>(true));
		for (int i = 0; i < characterItems.Count; i++) {
			var item = characterItems[i];
			var heroInfo = playerStatsSO.heroInfos[i];
			item.Initialize(this, itemSprSet);
			item.price = heroInfo.price;
		}
	}

	public void RefreshCharacterItems() {
		int pickedHero = MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlayerPortraitId;
		for (int i = 0; i < characterItems.Count; i++) {
			var item = characterItems[i];
			// Picked, selected and unlocked are each set explicitly, so state from a previous
			// visit is overwritten.
			if (item.heroID == pickedHero) {
				item.SetPicked(true);
			} else {
				item.SetPicked(false);
			}
			if (item.heroID == heroIdSelected) {
				item.SetSelected(true);
			} else {
				item.SetSelected(false);
			}
			if (MonoBehaviourSingleton<PersistenceData>.Instance.IsHeroUnlocked(item.heroID)) {
				item.SetUnlocked(true);
			} else {
				item.SetUnlocked(false);
			}
		}
	}

	public void TavernHideShop() {
		buttonsContainer.SetActive(true);
		containerCharacters.SetActive(false);
		playerFace.gameObject.SetActive(false);
		HardwareButtonService.RemoveListener(TavernShopExit);
	}

	void OnDisable() {
		talkCloud.Close();
		// Listeners are removed only in play mode; all three tavern exit handlers are dropped,
		// whichever was added.
		if (Application.isPlaying) {
			HardwareButtonService.RemoveListener(TavernShopExit);
			HardwareButtonService.RemoveListener(TavernMonstersExit);
			HardwareButtonService.RemoveListener(TavernNotesExit);
		}
	}
}
