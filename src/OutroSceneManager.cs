/*
 * Runs the outro sequence: Start shows the first scene object, fades in and starts a coroutine
 * that watches curState. The scene objects' OutroScene components call FadeIn, FadeOut and
 * InvokeAfterTime and set AllFinished. Holding Fire1 during playback, or pressing it after the
 * finish, sets Exiting, after which the screen fades out and another scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;



public class OutroSceneManager : MonoBehaviour {

	[HideInInspector]
	public State curState = State.None;
	public List<GameObject> animScenes = new List<GameObject>();
	public TweenAlpha tweenAlpha;

	public bool loopScene = false;

	public GameObject holdToSkip;

	public AudioSource ThemeOutro;
	

	public enum State{
		None,
		Started,
		AllFinished,
		Exiting
	}

	// Use this for initialization
	void Start () {

		holdToSkip.SetActive(false);
		holdToSkip.GetComponent<TextMesh>().text = Localization.Get("intro_skip");
		tweenAlpha.gameObject.SetActive(true);

		// Each entry of animScenes must carry an OutroScene component, and at least two entries
		// are needed because indices 0 and 1 are used directly.
		for (int i=0; i<animScenes.Count; i++) {
			animScenes[i].GetComponent<OutroScene>().outroSceneManager = this;
		}
		
		animScenes[0].SetActive(true);
		curState = State.Started;
		animScenes[1].SetActive(false);
		FadeIn(1f);
		StartCoroutine("Do_SceneLogic");


		if(MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.Music) {		
			ThemeOutro.volume = 0;		
			ThemeOutro.Play();
			VolumeChange v = ThemeOutro.transform.gameObject.AddComponent<VolumeChange>();
			v.Lunch(true, 1);		
		}
	}

	public void FadeIn(float duration = 1f) {
		// Clearing onFinished drops callbacks left on the shared tween, so a fade ends without
		// running handlers added for an earlier fade.
		tweenAlpha.onFinished.Clear();
		tweenAlpha.duration = duration;
		tweenAlpha.enabled = true;
		tweenAlpha.PlayForward();
	}

	public void FadeOut(float duration = 1f) {
		tweenAlpha.onFinished.Clear();
		tweenAlpha.duration = duration;
		tweenAlpha.enabled = true;
		tweenAlpha.PlayReverse();
	}

	public void InvokeAfterTime(float waitTime, System.Action onFinish) {
		StartCoroutine(Do_InvokeAfterTime(waitTime, onFinish));
	}

	IEnumerator Do_InvokeAfterTime(float waitTime, System.Action onFinish) {
		yield return new WaitForSeconds(waitTime);
		if(onFinish != null)
			onFinish();
	}

	public void OnAllSceneFinished() {
		if(loopScene)
		{
			SceneManager.LoadScene("Outro");
		}
		else
		{
			SceneManager.LoadScene("Town");
		}
	}

	IEnumerator Do_SceneLogic() {
		while(curState != State.Started)
		{
			yield return null;
		}
		yield return new WaitForSeconds(1);
		holdToSkip.SetActive(true);

		// Skipping needs Fire1 held without a break for longer than holdTime; for example, holding
		// 0.5 s and then releasing for one frame resets the timer to zero.
		float holdTimer = 0;
		float holdTime = 0.6f;
		while(curState == State.Started) {
			if(Input.GetButton("Fire1")) {
				holdTimer += Time.deltaTime;
			} else {
				holdTimer = 0;
			}

			if(curState == State.AllFinished) {
				holdToSkip.SetActive(false);
				break;
			}

			if(curState == State.Exiting){
				holdToSkip.SetActive(false);
				break;
			}

			if(holdTimer > holdTime) {
				curState = State.Exiting;
				break;
			}

			yield return null;
		}
		holdToSkip.SetActive(false);
		yield return null;
		// Once the outro has finished, a single frame with Fire1 down is enough to exit.
		while(curState == State.AllFinished) {
			if(Input.GetButton("Fire1")) {
				curState = State.Exiting;
				break;
			}
			yield return null;
		}

		while(curState != State.Exiting) {
			yield return null;
		}

		FadeOut(1f);
		yield return new WaitForSeconds(1);

		OnAllSceneFinished();
	}
}
