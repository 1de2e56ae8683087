using UnityEngine;

/// <summary>
/// Base for scene singletons: Instance finds the scene's object lazily and re-finds it after it was destroyed.
/// </summary>
public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour {

	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = Object.FindObjectOfType<T> ();
			}
			return instance;
		}
	}
}
