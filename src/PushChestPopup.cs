using UnityEngine;

/// <summary>
/// Daily free chest popup, opened by GameManager's daily chest routine.
/// </summary>
public class PushChestPopup : MonoBehaviour {
	public void Open() {
		gameObject.SetActive(true);
	}
}
