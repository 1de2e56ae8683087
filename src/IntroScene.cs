/*
 * Plays one scene of an intro sequence listed in IntroScenesManager.scenes, fading in at start and
 * then passing control to the next scene or ending the intro. The end comes directly from
 * OnSceneFinishEvent, or, once StartFadeToBlackEvent has set fadeStarted, only when the reverse
 * fade finishes.
 */
using UnityEngine;

public class IntroScene : MonoBehaviour {
	public float fadeOut = 0.25f;
	public float fadeIn = 0.25f;
	public Vector3 initPosition;
	public Vector3 initPosition_4x3;
	public Vector3 initScale;
	public Vector3 initScale_4x3;
    public Transform mainHolder;
	public TweenAlpha faderTween;
	
	private bool fadeStarted = false;
	public string[] TabText;

	public void OnSceneStartEvent() {
		if(faderTween) {
			faderTween.onFinished.Clear();
			// Rewinds the fader and plays it forward over fadeOut seconds; clearing onFinished
			// first drops any FinishLogic callback left from an earlier fade.
			faderTween.tweenFactor = 0;
			faderTween.value = 1;
			faderTween.duration = fadeOut;
			faderTween.enabled = true;
			faderTween.PlayForward();
		}

		// The scene whose name contains "scene_14" marks the intro as no longer running and hides
		// the hold-to-skip prompt; every other scene shows it.
		if( this.name.Contains("scene_14") ) {
			MonoBehaviourSingleton<IntroScenesManager>.Instance.isIntroRunning = false;
			MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.holdToSkip.SetActive(false);
		} else {
			MonoBehaviourSingleton<IntroScenesManager>.Instance.isIntroRunning = true;
			MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.holdToSkip.SetActive(true);
		}
	}

	public void OnSceneFinishEvent() {
		if(!fadeStarted) {
			FinishLogic();
		}
	}

	public void StartFadeToBlackEvent() {
		fadeStarted = true;
		faderTween.onFinished.Clear();
		faderTween.tweenFactor = 1;
		faderTween.value = 0;
		faderTween.duration = fadeIn;
		// The one-shot delegate calls FinishLogic by name when the reverse fade ends, then removes
		// itself.
		EventDelegate evt = new EventDelegate(this, "FinishLogic");
		evt.oneShot = true;
		faderTween.onFinished.Add(evt);
		faderTween.enabled = true;
		faderTween.PlayReverse();
	}

	void FinishLogic() {
		Debug.Log("FinishLogic " + name);
		int ind = MonoBehaviourSingleton<IntroScenesManager>.Instance.scenes.IndexOf(this);
		if(ind < 0) {
			Debug.LogError("IntroScene not in scenes list");
			return;
		}

		// A non-negative forceIndex jumps to that scene even from the last one; otherwise scene 2
		// of 5 plays scene 3, and the last scene ends the intro.
		if(MonoBehaviourSingleton<IntroScenesManager>.Instance.forceIndex >= 0 || ind < MonoBehaviourSingleton<IntroScenesManager>.Instance.scenes.Count - 1) {
			EndScene();
			if(MonoBehaviourSingleton<IntroScenesManager>.Instance.forceIndex >= 0) {
				ind = MonoBehaviourSingleton<IntroScenesManager>.Instance.forceIndex;
			} else {
				ind++;
			}
			MonoBehaviourSingleton<IntroScenesManager>.Instance.PlayScene(MonoBehaviourSingleton<IntroScenesManager>.Instance.scenes[ind]);
		} else {
			MonoBehaviourSingleton<IntroScenesManager>.Instance.OnEndScenes();
		}
	}

	public void EndScene() {
		if(mainHolder) {
			mainHolder.gameObject.SetActive(false);
		} else {
			this.gameObject.SetActive(false);
		}
	}

	public void LunchText( int index ) {
		if(MonoBehaviourSingleton<IntroScenesManager>.Instance.ShowSubtitles == false) return;
		MonoBehaviourSingleton<IntroScenesManager>.Instance.TxtIntro.gameObject.SetActive(true);
		MonoBehaviourSingleton<IntroScenesManager>.Instance.TxtIntro.text = Localization.Get(TabText[index]);
	}

	public void HideText() {
		MonoBehaviourSingleton<IntroScenesManager>.Instance.TxtIntro.gameObject.SetActive(false);
	}
}
