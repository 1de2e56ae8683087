// Stands in for the Google Mobile Ads (AdMob) plug-in's interstitials; no ad network is reached.
using System;
using UnityEngine;

/// <summary>
/// Interstitials: nothing loads, so none is ready unless a test makes one ready. Showing one opens
/// and closes it at once and counts it.
/// </summary>
public static class GoogleMobileAd
{
	public static event Action OnInterstitialLoaded;
	public static event Action OnInterstitialOpened;
	public static event Action OnInterstitialClosed;

	public static bool IsInterstitialReady { get; private set; }
	public static int InterstitialsShown;

	public static void Init()
	{
	}

	public static void LoadInterstitialAd()
	{
		if (!IsInterstitialReady) Debug.Log("GoogleMobileAd: no ad network, no interstitial loaded");
	}

	public static void ShowInterstitialAd()
	{
		if (!IsInterstitialReady) return;
		IsInterstitialReady = false;
		InterstitialsShown++;
		if (OnInterstitialOpened != null) OnInterstitialOpened();
		if (OnInterstitialClosed != null) OnInterstitialClosed();
	}

	/// <summary>A fresh player (Host.Reset): nothing loaded or shown, no listeners.</summary>
	internal static void Reset()
	{
		IsInterstitialReady = false;
		InterstitialsShown = 0;
		OnInterstitialLoaded = OnInterstitialOpened = OnInterstitialClosed = null;
	}

	/// <summary>Test hook: an interstitial has loaded.</summary>
	public static void SetInterstitialReadyForTest()
	{
		IsInterstitialReady = true;
		if (OnInterstitialLoaded != null) OnInterstitialLoaded();
	}
}
