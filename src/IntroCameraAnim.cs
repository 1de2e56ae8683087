/*
 * Ends the whole intro by asking IntroScenesManager to skip all scenes.
 */
using UnityEngine;

public class IntroCameraAnim : MonoBehaviour {

	public void OnFinishEvent() {
		MonoBehaviourSingleton<IntroScenesManager>.Instance.SkipAll();
	}
}
