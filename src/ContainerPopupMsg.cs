using UnityEngine;

/// <summary>
/// Message popup showing the localized text of a key (e.g. "NoInternetConnection"); the back
/// button or its button closes it.
/// </summary>
public class ContainerPopupMsg : MonoBehaviour {
	public UILabel labelMsg;

	public void Open(string key) {
		labelMsg.text = Localization.Get(key);
		gameObject.SetActive(true);
		HardwareButtonService.AddListener(OnClose);
	}

	public void OnClose() {
		gameObject.SetActive(false);
		HardwareButtonService.RemoveListener(OnClose);
	}
}
