using UnityEngine;

/// <summary>
/// Daily free chest popup, opened by GameManager's daily chest routine; its button closes it and hands
/// the free chest to GameManager, which opens the chest reward window.
/// </summary>
public class PushChestPopup : MonoBehaviour {
	public int chestId = 70000;

	public void Open() {
		gameObject.SetActive(true);
	}

	/// <summary>
	/// The popup button's onClick.
	/// </summary>
	public void OnOpenChest() {
		gameObject.SetActive(false);
		ASingleton<GameManager>.Instance.AddFreeChestFromPush(chestId);
	}
}
