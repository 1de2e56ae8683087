using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hardware back button (Escape): the listener added last answers it. Listeners live on one object
/// kept across scene loads, created by the first AddListener; removing a listener that was never
/// added does nothing.
/// </summary>
public class HardwareButtonService : MonoBehaviour {
	static HardwareButtonService instance;

	readonly List<Action> listeners = new List<Action>();

	public static void AddListener(Action listener) {
		if (instance == null) {
			GameObject go = new GameObject("HardwareButtonService");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<HardwareButtonService>();
		}
		// Adding a listener again moves it to the top instead of stacking a second copy.
		instance.listeners.Remove(listener);
		instance.listeners.Add(listener);
	}

	public static void RemoveListener(Action listener) {
		if (instance != null) {
			instance.listeners.Remove(listener);
		}
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape) && listeners.Count > 0) {
			listeners[listeners.Count - 1]();
		}
	}
}
