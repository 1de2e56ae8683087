using UnityEngine;

/// <summary>
/// Shows a note's localized title and text; note -1 opens it empty.
/// </summary>
public class PopupNote : MonoBehaviour {
	public UILabel labelTitle;
	public UILabel labelText;

	public void OpenPupupNote(int noteId) {
		if (noteId < 0) {
			labelTitle.text = string.Empty;
			labelText.text = string.Empty;
		} else {
			labelTitle.text = Localization.Get("note_title_" + noteId);
			labelText.text = Localization.Get("note_text_" + noteId);
		}
		gameObject.SetActive(true);
	}

	public void ClosePopup() {
		gameObject.SetActive(false);
	}
}
