/*
 * Wraps Unity Ads, initializing only when the platform supports it and the network is reachable.
 * Each shown ad's outcome goes through OnAdWatched as true only for Finished.
 */
using UnityEngine;
using System;
using UnityEngine.Advertisements;

public class UnityAds : MonoBehaviour 
{
	private string ID = "YOUR_UNITY_ADS_GAME_ID";
	private bool TEST_MODE = false;
	public Action<bool> OnAdWatched;
	
	private bool init = false;
	
	private void Awake()
	{
		Advertisement.debugMode = false;
		
		if(Advertisement.isSupported && iOSBasicPlugin.IsInternet())
		{
			init = true;
			Advertisement.Initialize(ID, TEST_MODE);
		}
	}
	
	public void Show(string zoneID)
	{
		Advertisement.Show(zoneID, new ShowOptions
       	{
			resultCallback = result => {
				if(OnAdWatched != null) OnAdWatched(result == ShowResult.Finished);
			}
		});
	}
	
	/// <summary>
	/// Retries initialization lazily. The call that initializes returns false, so readiness can
	/// only be reported on a later call.
	/// </summary>
	public bool IsReady()
	{
		if(!init)
		{
			if(Advertisement.isSupported && iOSBasicPlugin.IsInternet())
			{
				init = true;
				Advertisement.Initialize(ID, TEST_MODE);
			}	
		}
		else return Advertisement.IsReady() && Advertisement.isSupported && Advertisement.isInitialized;
		
		return false;
	}
}
