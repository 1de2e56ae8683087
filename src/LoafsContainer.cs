using UnityEngine;

/// <summary>
/// The baker's loaf panel; opening it refreshes the loaf count it shows.
/// </summary>
public class LoafsContainer : MonoBehaviour {
	public DisplayBread displayBread;

	public void Open() {
		gameObject.SetActive(true);
		displayBread.ForceRefresh();
	}

	public void OnClose() {
		gameObject.SetActive(false);
	}
}
