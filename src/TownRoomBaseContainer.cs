/*
 * Base for town room screens: opens the room with its buttons and shows the room character's first
 * dialog, hiding the buttons until that dialog closes.
 */
using UnityEngine;

public class TownRoomBaseContainer : MonoBehaviour {
	public CharacterDialogs characterDialogs;
	public DialogBox dialogBox;
	public GameObject buttonsContainer;

	public virtual void OpenContainer() {
		this.gameObject.SetActive(true);
		if (buttonsContainer) {
			buttonsContainer.SetActive(true);
		}
	}

	public virtual void OnShowTalk() {
		if (dialogBox == null) {
			dialogBox = MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.containerTalk.GetComponent<DialogBox>();
		}
		if (characterDialogs != null && characterDialogs.dialogs.Count > 0) {
			var dialog = characterDialogs.dialogs[0];
			// Passing OnHideDialog as onHide restores the buttons when the dialog window hides,
			// and runs any subclass override too.
			dialogBox.Open(dialog, OnHideDialog);
			buttonsContainer.SetActive(false);
		} else {
			Debug.Log("No dialogs to show in " + gameObject);
		}
	}

	public virtual void OnHideDialog() {
		buttonsContainer.SetActive(true);
	}
}
