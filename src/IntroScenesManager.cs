/*
 * Runs an intro sequence of scene objects and then hands control back to the map menu, either when
 * the scenes end or when the player skips. Initialize starts the intro music and hides the menu
 * HUD. When scenesToLoad has entries, it also replaces the scenes list with prefabs loaded from
 * Resources. It then hides every scene and shows the one at startIndex. While isIntroRunning is
 * true, Update tracks how long Fire1 is held and calls SkipAll after half a second. OnEndScenes
 * waits for a tap and then starts the camera animation, while SkipAll destroys the scenes,
 * restores the HUD and invokes onFinishIntro. The sndLogic flag keeps the switch to the menu theme
 * to a single run across both paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IntroScenesManager : MonoBehaviourSingleton<IntroScenesManager>
{
	/// <summary>
	/// Invoked near the end of SkipAll, after the HUD has been restored and the menu theme started.
	/// </summary>
	public Action onFinishIntro;
	public TweenAlpha faderTweenAlpha;

	public Camera cam;
    public UILabel TxtIntro;
	[HideInInspector]
	public bool ShowSubtitles;

	/// <summary>
	/// Index into scenes of the scene Initialize shows first. When forceIndex is zero or more,
	/// Initialize overwrites this value with it, so it must stay within the loaded scenes.
	/// </summary>
	public int startIndex;
	public List<IntroScene> scenes = new List<IntroScene>();
	/// <summary>
	/// Prefab numbers to load, so a value of 3 loads "IntroScenes/scene_3". When the list is empty,
	/// the scenes already in the list are used as they are.
	/// </summary>
	public List<int> scenesToLoad = new List<int>();
	
	[System.NonSerialized]
	public bool isIntroRunning;

	[System.NonSerialized]
	public bool isIntroOpen;

	
	// ForceIndex
	public int forceIndex = -1;


    /// <summary>
    /// Set by whichever of Do_OnEndScenes or SkipAll first silences the intro themes and starts the
    /// menu theme, so the other path skips that step.
    /// </summary>
    private bool sndLogic;


	/// <summary>
	/// Seconds that Fire1 has been held without release; reset to zero on any frame it is up.
	/// </summary>
	private float timer;

	private void Start()
	{
		timer = 0;
		if(TxtIntro!=null) TxtIntro.gameObject.SetActive(false);
	}

	private void Update()
	{
		
			if (isIntroRunning)
			{
				if(Input.GetButton("Fire1"))
				{
					timer+=Time.deltaTime;
					// The hold must pass 0.5 seconds, which is about 31 frames at 60 frames per
					// second. SkipAll clears isIntroRunning, so it fires only once.
					if(timer>0.5f) SkipAll();
				}
				else
				{
					timer=0.0f;
				}
			}
		
		
	}

	public void Initialize()
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayTheme(SndManager.THEME_TYPE.INTRO_MUSIC, 0.5f);


        // Subtitles
        if (Localization.language != "English [EN]")
        {
            ShowSubtitles = true;
        }

		faderTweenAlpha.ResetToBeginning();
		faderTweenAlpha.enabled = false;
		cam.GetComponent<Animator>().enabled = false;

		MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.menuHudBottom.SetActive(false);
		MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.menuHudTop.SetActive(false);
        
		MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.holdToSkip.SetActive(true);

		if (scenesToLoad.Count > 0)
		{
            // Before loading, existing scenes are removed from the end of the list. The mainHolder
            // object is destroyed when set, so the scene's whole hierarchy goes, and
            // DestroyImmediate removes it at once instead of at the end of the frame.
            while (scenes.Count > 0)
            {
				var scene = scenes[scenes.Count - 1];
				if(scene)
				{
					DestroyImmediate(scene.mainHolder ? scene.mainHolder.gameObject : scene.gameObject);
				}
                scenes.RemoveAt(scenes.Count - 1);
            }

			

			for (int i = 0; i < scenesToLoad.Count; i++)
			{
				var index = scenesToLoad[i];
				GameObject prefab = (GameObject)Resources.Load("IntroScenes/scene_" + index);
				GameObject newObj = Instantiate(prefab) as GameObject;
				IntroScene scene = newObj.GetComponent<IntroScene>();
				if(scene == null)
				{
					// When the prefab root has no IntroScene, the first one among its children,
					// including inactive ones, is used. Each prefab must therefore contain one.
					scene = newObj.GetComponentsInChildren<IntroScene>(true)[0];
				}

				// The mainHolder, when set, is the object that is parented, placed, hidden and
				// shown; otherwise the scene's own transform is used.
				Transform tr_mainHolder = scene.mainHolder ? scene.mainHolder : scene.transform;
				tr_mainHolder.parent = base.transform;

				Vector3 v_Pos = Vector3.zero;
				Vector3 v_Scale = Vector3.one;

				v_Pos = scene.initPosition;
				// Only the Y position and scale are blended between the default and the 4:3 values
				// by Helpers.LerpValuesByAspects. X scale is then set equal to Y.
				v_Pos.y = Helpers.LerpValuesByAspects(v_Pos.y, scene.initPosition_4x3.y);

				v_Scale = scene.initScale;
				v_Scale.x = v_Scale.y = Helpers.LerpValuesByAspects(v_Scale.y, scene.initScale_4x3.y);

				tr_mainHolder.localPosition = v_Pos;
				tr_mainHolder.localScale = v_Scale;

				// Every loaded scene shares the manager's fader.
				scene.faderTween = faderTweenAlpha;
				scenes.Add(scene);
			}
			
			
		}

		if (scenes.Count > 0)
		{
			faderTweenAlpha.gameObject.SetActive(true);
			// The fader starts fully opaque black, covering the first scene.
			faderTweenAlpha.value = 1.0f;
			faderTweenAlpha.tweenFactor = 0.0f;
            faderTweenAlpha.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 1);
			cam.transform.position = new Vector3(0, 4.2f, -10);
			

			// Force
			if(forceIndex >= 0)
			{
				startIndex = forceIndex;
			}

			// All scenes are hidden first, so that only the start scene becomes active through
			// PlayScene.
			for (int i = 0; i < scenes.Count; i++)
			{
				if (scenes[i].mainHolder == null)
					scenes[i].gameObject.SetActive(false);
				else
					scenes[i].mainHolder.gameObject.SetActive(false);
			}

			isIntroRunning = true;
			isIntroOpen = true;
			PlayScene(scenes[startIndex]);
		}
		else
		{
			// With no scenes at all, the intro goes straight to the menu.
			SkipAll();
		}
	}

	public void PlayScene(IntroScene introScene)
	{
		if (introScene.mainHolder == null)
			introScene.gameObject.SetActive(true);
		else
			introScene.mainHolder.gameObject.SetActive(true);
	}

	public void OnEndScenes()
	{
		Debug.Log("End Scenes");
		// Stopping by name first means a repeated call restarts the wait instead of running two
		// copies.
		StopCoroutine("Do_OnEndScenes");
		StartCoroutine("Do_OnEndScenes");
	}

	IEnumerator Do_OnEndScenes()
	{
		yield return new WaitForSeconds(0.1f);

		MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.holdToSkip.SetActive(false);
		MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.tapToPlay.SetActive(true);
		
		
		// Clearing this flag disables hold-to-skip in Update while the tap prompt is waiting.
		isIntroRunning = false;
		

		// Polls once per frame for a new Fire1 press.
		while (!Input.GetButtonDown("Fire1"))
		{
			yield return null;
		}

		if(!sndLogic)
		{
			sndLogic = true;
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.INTRO);
            MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.INTRO_MUSIC);
			MonoBehaviourSingleton<SndManager>.Instance.PlayTheme(SndManager.THEME_TYPE.MENU, 1f);
		}

		// The menu HUD is not restored here; only the camera animation starts and the tap prompt
		// is hidden.
		cam.GetComponent<Animator>().enabled = true;
		cam.GetComponent<Animator>().Play("Anim_IntroCamera", 0, 0f);
		MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.tapToPlay.SetActive(false);
	}

	public void SkipAll()
	{
		cam.GetComponent<Animator>().enabled = false;
	

		while (scenes.Count > 0)
		{
			var scene = scenes[scenes.Count - 1];
			if(scene)
			{
				// Uses deferred Destroy, so the objects stay until the end of the frame, unlike
				// the DestroyImmediate in Initialize.
				Destroy(scene.mainHolder ? scene.mainHolder.gameObject : scene.gameObject);
			}

			scenes.RemoveAt(scenes.Count - 1);
		}

		MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.OnTownBtnClick();
		MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.menuHudBottom.SetActive(true);
		MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.menuHudTop.SetActive(true);
		MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.holdToSkip.SetActive(false);
		MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.tapToPlay.SetActive(false);
		cam.transform.position = new Vector3(0, 0, -10);



		isIntroRunning = false;
		isIntroOpen = false;

		// Removes the fader's finished callbacks so none of them run for scenes that are now gone.
		faderTweenAlpha.onFinished.Clear();
		faderTweenAlpha.gameObject.SetActive(false);


		if(!sndLogic)
		{
			sndLogic = true;
			MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.INTRO);
            MonoBehaviourSingleton<SndManager>.Instance.ThemeSilence(SndManager.THEME_TYPE.INTRO_MUSIC);
			MonoBehaviourSingleton<SndManager>.Instance.PlayTheme(SndManager.THEME_TYPE.MENU, 1f);
		}

		if (onFinishIntro != null)
		{
			onFinishIntro();
		}

		// Force init achievements
		ASingleton<AchievementsManager>.Instance.Initialize();
		// Runs on every SkipAll, including the path where Initialize had no scenes.
		ASingleton<IAPurchase>.Instance.RestoreIAP();

        TxtIntro.gameObject.SetActive(false);


    }
}
