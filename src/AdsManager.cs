/*
 * Picks and shows ads from two sources and hands out rewards when they finish. The sources are the
 * Brinenex promo panel and Unity Ads, tried in the priority given by AdOrder. Show records the
 * requested ADS_TYPE in the shared field type. onAdWatched later reads that field to fire the
 * matching reward Action, bump and log the reward count, clear the field and save. LoadContent
 * downloads a promo sprite and a comma-separated config that can replace AdOrder, link and both
 * timers. Interstitials go through GoogleMobileAd, throttled by SecInterAds, with the Brinenex
 * panel as fallback.
 */
using UnityEngine;
using System.Collections;
using System;

public class AdsManager : ASingleton<AdsManager>
{
	/// <summary>
	/// AT_INVALID means no reward is pending; a Show call with it plays the "video" zone rather
	/// than "rewardedVideo".
	/// </summary>
	public enum ADS_TYPE
	{
		AT_INVALID = 0,

		AT_LOAFS_BAKER 		= 1,
		AT_LOAFS_NOMORE 	= 2,

		AT_CHEST_UPGRADE	= 3,
		AT_REFRESH_OFFER	= 4,
		AT_CHEST_OPEN 		= 5
	}

	public UnityAds unityAds;
	/// <summary>
	/// Holds one pending request only: a second Show before the result arrives replaces it, and
	/// onAdWatched resets it to AT_INVALID.
	/// </summary>
	private ADS_TYPE type;

	/// <summary>
	/// Each reward callback runs only when the ad reports fully watched and the delegate is
	/// non-null.
	/// </summary>
	public Action OnAdWatchedLoafs;
	public Action OnAdWatchedLoafsNoMore;
	public Action OnAdWatchedChestUpgrade;
	public Action OnAdWatchedRefreshOffer;
	public Action OnAdWatchedChestOpen;

	public bool USE_BRINENEX = false;

	/// <summary>
	/// Each character names a source tried left to right: 'E' is the Brinenex panel, 'U' is Unity
	/// Ads, and any other character matches neither branch. With "EUC", C is simply passed over.
	/// </summary>
	public string AdOrder = "EUC";
	public bool IsReadyDownload = false;
	private string link = string.Empty;
	private bool downloadAd = false;
	public Sprite AdSprite;

	/// <summary>
	/// 2 * 3600 = 7200 seconds; this class only assigns it, from config field four.
	/// </summary>
	public int SecChestByAds = 2 * 3600;
	/// <summary>
	/// 5 * 60 = 300 seconds minimum gap between interstitials.
	/// </summary>
	public int SecInterAds = 5 * 60;
	/// <summary>
	/// Start sets this to the current time, so no interstitial can appear until SecInterAds has
	/// passed after Start.
	/// </summary>
	private DateTime LastInterAd = new DateTime(2017,1,1);

	private string platformPrefix = string.Empty;

	protected override void Awake()
	{
		base.Awake();

		// Selects the per-platform file names that loadAd and loadConfig request.
		platformPrefix = "android";

		GoogleMobileAd.Init();
		GoogleMobileAd.OnInterstitialLoaded += OnInterstisialsLoaded;
		GoogleMobileAd.OnInterstitialOpened += OnInterstisialsOpen;
		GoogleMobileAd.OnInterstitialClosed += OnInterstisialsClosed;
		// Preloads the first interstitial so ShowInterstisial can find one ready.
		GoogleMobileAd.LoadInterstitialAd();
	}
	
	private void Start() 
	{		
		if(unityAds == null)
		{
			unityAds = transform.FindChild("").GetComponent<UnityAds>();
		}

		unityAds.OnAdWatched += onAdWatched;

		LastInterAd = DateTime.Now;

		LoadContent();
	}

	/// <summary>
	/// Returns true as soon as one source in AdOrder accepts the request. If none is available, it
	/// starts LoadContent to refetch the sprite and config, then returns false.
	/// </summary>
	public bool Show(ADS_TYPE t)
	{
		type = t;

		for(int i=0; i<AdOrder.Length; i++)
		{
			string o = AdOrder[i].ToString();
			if(o.Equals("E") && canShow())
			{
				BrinenexAd brinenex = Holder.Instance.transform.FindChild("BrinenexGamesPanel").gameObject.GetComponent<BrinenexAd>();
				// The second argument is true here and false in ShowInterstisial.
				brinenex.Show(AdSprite, true);

				return true;
			}
			else if(o.Equals("U") && unityAds.IsReady())
			{
				// Requests without a reward type use the "video" zone; every reward type uses
				// "rewardedVideo".
				if(type == ADS_TYPE.AT_INVALID) unityAds.Show("video");
				else unityAds.Show("rewardedVideo");

				return true;
			}	
		}

		LoadContent();

		return false;
	}

	/// <summary>
	/// Runs the same checks as Show but has no side effects: it neither stores a type nor triggers
	/// LoadContent.
	/// </summary>
	public bool IsReady()
	{
		for(int i=0; i<AdOrder.Length; i++)
		{
			string o = AdOrder[i].ToString();
			if(o.Equals("E") && canShow())
			{
				return true;
			}
			else if(o.Equals("U") && unityAds.IsReady())
			{
				return true;
			}	
		}

		return false;
	}

	/// <summary>
	/// Whatever the outcome, type is cleared and data is saved. An unwatched ad therefore loses the
	/// request rather than keeping it for later.
	/// </summary>
	private void onAdWatched(bool watched)
	{
		if(type == ADS_TYPE.AT_LOAFS_BAKER)
		{
			if(watched && OnAdWatchedLoafs != null) 
            {
                OnAdWatchedLoafs();

                GameManager.Instance.watchRewardAdsCount++;
                FlurryLogic.Instance.LogWatchAdsReward(type, GameManager.Instance.watchRewardAdsCount);
			}
		}
		else if(type == ADS_TYPE.AT_LOAFS_NOMORE)
		{
			if(watched && OnAdWatchedLoafsNoMore != null) 
            {
                OnAdWatchedLoafsNoMore();

                GameManager.Instance.watchRewardAdsCount++;
                FlurryLogic.Instance.LogWatchAdsReward(type, GameManager.Instance.watchRewardAdsCount);
			}
		}
		else if(type == ADS_TYPE.AT_CHEST_UPGRADE)
		{
			if(watched && OnAdWatchedChestUpgrade != null) 
            {
                OnAdWatchedChestUpgrade();

                GameManager.Instance.watchRewardAdsCount++;
                FlurryLogic.Instance.LogWatchAdsReward(type, GameManager.Instance.watchRewardAdsCount);
			}
		}
		else if(type == ADS_TYPE.AT_REFRESH_OFFER)
		{
            if (watched && OnAdWatchedRefreshOffer != null)
            {
                OnAdWatchedRefreshOffer();

                GameManager.Instance.watchRewardAdsCount++;
                FlurryLogic.Instance.LogWatchAdsReward(type, GameManager.Instance.watchRewardAdsCount);
			}
		}
		else if(type == ADS_TYPE.AT_CHEST_OPEN)
		{
            if (watched && OnAdWatchedChestOpen != null)
            {
                OnAdWatchedChestOpen();

                GameManager.Instance.watchRewardAdsCount++;
                FlurryLogic.Instance.LogWatchAdsReward(type, GameManager.Instance.watchRewardAdsCount);
			} 
		}
		
		// Clearing the field stops a later callback that has no Show behind it from granting the
		// same reward again.
		type = ADS_TYPE.AT_INVALID;
		
		PersistenceData.Instance.Save();

	}
	
	/// <summary>
	/// A true reward takes the same path as a finished Unity ad. The openURL flag opens the link
	/// read from config field three.
	/// </summary>
	public void BackFromBrinenexAd(bool reward, bool openURL)
	{
		if(reward)onAdWatched(true);
		
		if(openURL)Application.OpenURL(link);
	}

	/// <summary>
	/// The panel shows only when all three hold: the sprite downloaded, the config flag was "1",
	/// and USE_BRINENEX is set.
	/// </summary>
	private bool canShow()
	{
		return downloadAd && IsReadyDownload && USE_BRINENEX;
	}

	public void LoadContent()
	{
		// Both downloads run at once. Each changes state only on success, so a failed request
		// keeps the previous values.
		StartCoroutine(loadAd());	
		StartCoroutine(loadConfig());
	}
	
	IEnumerator loadAd()
	{
		WWW www = new WWW("http://promo.example/darkesthunter/ad_" + platformPrefix + ".png");
		yield return www;
		
		if(www.isDone && www.error == null)
		{
			downloadAd = true;
			AdSprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
		}
	}
	
	IEnumerator loadConfig()
	{
		WWW www = new WWW("http://promo.example/darkesthunter/config_" + platformPrefix + ".txt");
		yield return www;
		
		if(www.isDone && www.error == null)
		{
			// Expected fields are: flag ("0" or "1"), order string, link, chest seconds,
			// interstitial seconds. For "1,UE,x,3600,120", the panel is enabled, Unity Ads is
			// tried first, and the interstitial gap becomes 120 s. Any flag other than 0 or 1
			// leaves IsReadyDownload unchanged.
			string[] results = www.text.Split(',');

			if(results[0].Equals("0")) IsReadyDownload = false;
			else if(results[0].Equals("1")) IsReadyDownload = true;

			AdOrder = results[1];
			link = results[2];

			SecChestByAds = Convert.ToInt32(results[3]);
			SecInterAds = Convert.ToInt32(results[4]);
		}
	}

	/// <summary>
	/// Skips interstitials until the gameplay tutorial is complete, for subscribers, and within
	/// SecInterAds of the last one.
	/// </summary>
	public void ShowInterstisial()
	{
		if(!Holder.Instance.GetTutororial("Tutorial_GameplayPlay").IsCompleted())return;

		if(PersistenceData.Instance.SaveData.PlyStats.IsSubscribe)return;

		// Example: with SecInterAds 300, 200 s after the last interstitial, diffSec is 200 < 300,
		// so nothing is shown.
		double diffSec = (DateTime.Now - LastInterAd).TotalSeconds;
		if(diffSec < SecInterAds) return;

		// A ready Google interstitial is preferred, and the Brinenex panel is the fallback.
		// LastInterAd resets only when one of them actually shows.
		if(GoogleMobileAd.IsInterstitialReady)
		{
			GoogleMobileAd.ShowInterstitialAd();
			LastInterAd = DateTime.Now;
		}
		else if(canShow())
		{
			BrinenexAd brinenex = Holder.Instance.transform.FindChild("BrinenexGamesPanel").gameObject.GetComponent<BrinenexAd>();
			brinenex.Show(AdSprite, false);	
			LastInterAd = DateTime.Now;
		}

		// Loads another interstitial whenever none is ready, including straight after one was
		// shown.
		if(!GoogleMobileAd.IsInterstitialReady)
		{
			GoogleMobileAd.LoadInterstitialAd();
		}
	}

	private void OnInterstisialsLoaded()
	{
	}
	
	private void OnInterstisialsOpen()
	{
	}
	
	/// <summary>
	/// Queues the next interstitial as soon as the current one closes.
	/// </summary>
	private void OnInterstisialsClosed()
	{
		GoogleMobileAd.LoadInterstitialAd();
	}
}
