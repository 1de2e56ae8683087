/*
 * Steps of the outro that call back into the manager: one swaps the first scene object for the
 * second, fading out and back in unless exiting; the other hides the skip prompt and marks the
 * outro finished shortly after.
 */
using UnityEngine;


public class OutroScene : MonoBehaviour {

	public OutroSceneManager outroSceneManager;

	


	void OnFadeOutScene1()
	{

		if (outroSceneManager.curState != OutroSceneManager.State.Exiting) {
			outroSceneManager.FadeOut (0.5f);
		}
		outroSceneManager.InvokeAfterTime (0.6f, delegate() {
			outroSceneManager.animScenes[0].SetActive(false);
			outroSceneManager.animScenes[1].SetActive(true);
			if (outroSceneManager.curState != OutroSceneManager.State.Exiting) {
				outroSceneManager.FadeIn(0.5f);
			}
		});
	}
		
	void OnOutroFinish()
	{
		outroSceneManager.holdToSkip.SetActive(false);
		outroSceneManager.InvokeAfterTime(0.25f, delegate() { 

			if(outroSceneManager.curState == OutroSceneManager.State.Started)
				outroSceneManager.curState = OutroSceneManager.State.AllFinished;
		});
	}
}
