// The AppsFlyer attribution service is not rebuilt: each call writes its event and values through Debug.Log.
using UnityEngine;

/// <summary>
/// Attribution events: a purchase's revenue, quantity and currency.
/// </summary>
public class AppsFlyerLogic : ASingleton<AppsFlyerLogic>
{
	public void TriggerEvent(float revenue, string quantity, string currency)
	{
		Debug.Log("AppsFlyer event: af_purchase revenue=" + revenue + " quantity=" + quantity + " currency=" + currency);
	}
}
