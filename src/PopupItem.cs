using UnityEngine;

/// <summary>
/// Item details popup: icon, name and rank progress of an owned item or of a preset not yet
/// owned. The timed shop copies its buy buttons and stock slider into it; closing removes those.
/// </summary>
public class PopupItem : MonoBehaviour {
	public UI2DSprite itemIcon;
	public UILabel labelName;
	public UILabel labelRankValue;
	public UISlider slider;
	public GameObject buttonsContainer;

	[System.NonSerialized]
	public GameObject inStoreSlider;
	[System.NonSerialized]
	public GameObject btnBuyOneGo;
	[System.NonSerialized]
	public GameObject btnBuyAllGo;

	public void Show(GameItem gameItem, bool withButtons) {
		Fill(gameItem.itemData.itemId, gameItem.itemData, withButtons);
	}

	/// <summary>
	/// A potential item: shown from its preset with whatever rank the save holds for it.
	/// </summary>
	public void Show(int itemId, bool withButtons) {
		Fill(itemId, MonoBehaviourSingleton<PersistenceData>.Instance.GetItemData(itemId), withButtons);
	}

	void Fill(int itemId, ItemData itemData, bool withButtons) {
		ItemsPresetsManager presets = ASingleton<GameManager>.Instance.itemsPresetsManager;
		ItemPreset preset = presets.GetPreset(itemId);
		int level = itemData != null ? itemData.level : 0;
		int count = itemData != null ? itemData.itemCount : 0;
		int max = presets.leveling[level];

		itemIcon.sprite2D = preset.icon;
		labelName.text = preset.GetLocalizeName();
		labelRankValue.text = count + "/" + max;
		slider.value = (float)count / max;
		buttonsContainer.SetActive(withButtons);
		RemoveShopCopies();
		gameObject.SetActive(true);
	}

	public void OnClose() {
		RemoveShopCopies();
		gameObject.SetActive(false);
	}

	void RemoveShopCopies() {
		if (inStoreSlider) {
			Destroy(inStoreSlider);
		}
		if (btnBuyOneGo) {
			Destroy(btnBuyOneGo);
		}
		if (btnBuyAllGo) {
			Destroy(btnBuyAllGo);
		}
		inStoreSlider = btnBuyOneGo = btnBuyAllGo = null;
	}
}
