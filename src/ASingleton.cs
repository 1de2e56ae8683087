using UnityEngine;

/// <summary>
/// Base for singletons that live across scene loads: the first instance is kept, duplicates are destroyed,
/// and Instance creates the object when none exists.
/// </summary>
public class ASingleton<T> : MonoBehaviour where T : MonoBehaviour {

	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = Object.FindObjectOfType<T> ();
				if (instance == null) {
					instance = new GameObject (typeof(T).Name).AddComponent<T> ();
				}
			}
			return instance;
		}
	}

	protected virtual void Awake () {
		if (instance == null) {
			instance = this as T;
		} else if (instance != this) {
			Destroy (gameObject);
			return;
		}
		DontDestroyOnLoad (gameObject);
	}
}
