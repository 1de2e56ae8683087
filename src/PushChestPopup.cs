using UnityEngine;

/// <summary>
/// Daily free chest popup: its button closes it and opens the chest reward window for the free chest.
/// </summary>
public class PushChestPopup : MonoBehaviour {
	public int chestId = 70000;

	public void Open() {
		gameObject.SetActive(true);
	}

	public void OnOpenChest() {
		MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();
		gameObject.SetActive(false);
		MonoBehaviourSingleton<Holder>.Instance.chestRewardWindow.OpenWindow(chestId);
	}
}
