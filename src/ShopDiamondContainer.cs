using UnityEngine;

/// <summary>
/// Diamond shop page: opening it refreshes every pack button under it (amounts and store prices,
/// VIP prices for subscribers).
/// </summary>
public class ShopDiamondContainer : MonoBehaviour {
	public void Open() {
		gameObject.SetActive(true);
		BuyDiamonds[] packs = GetComponentsInChildren<BuyDiamonds>(true);
		for (int i = 0; i < packs.Length; i++) {
			packs[i].Open();
		}
	}
}
