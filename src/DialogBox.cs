/*
 * Shows text in a dialog window, either as one message or as a DialogInfo whose elements are paged
 * one per button press. Open stores the onHide callback and the contents. OnBtnDialog advances
 * currDialog.index and, past the last element, calls HideWindow, which runs onHide before
 * deactivating the window.
 */
using System;
using UnityEngine;

[Serializable]
public class DialogInfo {
	public int index;
	public System.Collections.Generic.List<DialogElem> dialogElems = new System.Collections.Generic.List<DialogElem>();
}

[Serializable]
public class DialogElem {
	public string text;
}

public class DialogBox : MonoBehaviour {
	public UILabel label;
	public UIButton btnDialog;

	public System.Action onHide;
	public DialogInfo currDialog;

	public void Open(string text, System.Action onHide = null) {
		this.onHide = onHide;
		label.text = text;
		// Plain text mode hides the paging button.
		btnDialog.gameObject.SetActive(false);
		this.gameObject.SetActive(true);
	}

	public void Open(DialogInfo dialog, System.Action onHide = null) {
		this.onHide = onHide;
		this.currDialog = dialog;
		if (dialog == null) {
			label.text = string.Empty;
			Debug.Log("No dialog");
			btnDialog.gameObject.SetActive(false);
		} else {
			// Each open restarts at the first element, so dialogElems needs at least one entry
			// here.
			currDialog.index = 0;
			var elem = currDialog.dialogElems[currDialog.index];
			label.text = elem.text;
			btnDialog.gameObject.SetActive(true);
		}
		this.gameObject.SetActive(true);
	}

	public void OnBtnDialog() {
		if (currDialog == null) {
			Debug.Log("currDialog == null");
			return;
		}
		// With 3 elements, presses move index 0→1→2, and the press at index 2 hides the window.
		if (currDialog.index >= currDialog.dialogElems.Count - 1) {
			HideWindow();
			return;
		}
		currDialog.index++;
		var elem = currDialog.dialogElems[currDialog.index];
		label.text = elem.text;
	}

	public void HideWindow() {
		if(onHide != null){
			onHide();
		}
		this.gameObject.SetActive(false);
	}
}
