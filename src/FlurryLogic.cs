// The Flurry analytics service is not rebuilt: each call writes its event and values through Debug.Log.
using UnityEngine;

/// <summary>
/// Analytics events of the economy, ads and sessions.
/// </summary>
public class FlurryLogic : ASingleton<FlurryLogic>
{
	void LogEvent(string eventName, string values)
	{
		Debug.Log("Flurry event: " + eventName + " " + values);
	}

	public void LogDiamondsGet(DiamondsGetPlaceType place, int amount, int total)
	{
		LogEvent("DiamondsGet", "place=" + place + " amount=" + amount + " total=" + total);
	}

	public void LogDiamondsSpent(DiamondsSpentPlaceType place, int amount, int total)
	{
		LogEvent("DiamondsSpent", "place=" + place + " amount=" + amount + " total=" + total);
	}

	public void LogBuyInApp(BuyInAppType type, int total)
	{
		LogEvent("BuyInApp", "type=" + type + " total=" + total);
	}

	public void LogBuyHero(string hero, int unlockedCount)
	{
		LogEvent("BuyHero", "hero=" + hero + " unlocked=" + unlockedCount);
	}

	public void LogWatchAdsReward(AdsManager.ADS_TYPE type, int count)
	{
		LogEvent("WatchAdsReward", "type=" + type + " count=" + count);
	}

	/// <summary>
	/// Logs the loaves used since the session began.
	/// </summary>
	public void LogBreadEndSession()
	{
		LogEvent("BreadEndSession", "breads=" + ASingleton<GameManager>.Instance.breadsUsedInOneSession);
	}
}
