using UnityEngine;

/// <summary>
/// Speech cloud over a town character: shows its own localized line, or a given text, until closed.
/// </summary>
public class TalkCloud : MonoBehaviour {
	public UILabel label;
	public string textKey;

	public void Open() {
		Open(Localization.Get(textKey));
	}

	public void Open(string text) {
		label.text = text;
		gameObject.SetActive(true);
	}

	public void Close() {
		gameObject.SetActive(false);
	}
}
