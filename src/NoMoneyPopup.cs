using System;
using UnityEngine;

/// <summary>
/// Shown when gold is short: offers the missing gold for diamonds and then retries the purchase
/// that failed. With too few diamonds it opens the diamond shop and comes back here after a buy.
/// </summary>
public class NoMoneyPopup : MonoBehaviour {
	public UILabel labelMissMoney;
	public UILabel labelDiamonds;
	public int goldPerDiamond = 10;

	int missMoney;
	int diamondsPrice;
	Action onRetry;
	string place;

	/// <summary>
	/// place names what was being bought ("ItemBuyOne", "ItemBuyAll"); the diamonds spent are logged
	/// as the matching GoldExchange place. Zero or negative missMoney costs nothing.
	/// </summary>
	public void OpenFill(int missMoney, Action onRetry, string place) {
		this.missMoney = Mathf.Max(0, missMoney);
		this.onRetry = onRetry;
		this.place = place;
		diamondsPrice = (this.missMoney + goldPerDiamond - 1) / goldPerDiamond;
		labelMissMoney.text = this.missMoney.ToString();
		labelDiamonds.text = diamondsPrice.ToString();
		gameObject.SetActive(true);
		HardwareButtonService.AddListener(OnClose);
	}

	public void OnAccept() {
		PlyStats stats = MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats;
		if (stats.StatsDiamonds < diamondsPrice) {
			MonoBehaviourSingleton<Holder>.Instance.shopDiamondsPopup.Open(OnAccept);
			return;
		}
		stats.StatsDiamonds -= diamondsPrice;
		stats.DiamondsSpentTotal += diamondsPrice;
		stats.StatsMoney += missMoney;
		DiamondsSpentPlaceType placeType;
		Enum.TryParse("GoldExchange" + place, out placeType);
		ASingleton<FlurryLogic>.Instance.LogDiamondsSpent(placeType, diamondsPrice, stats.DiamondsSpentTotal);
		MonoBehaviourSingleton<SndManager>.Instance.PlayPayDiamonds();
		PersistenceData.saveOnNextFrame = true;
		OnClose();
		onRetry();
	}

	public void OnClose() {
		gameObject.SetActive(false);
		HardwareButtonService.RemoveListener(OnClose);
	}
}
