/*
 * A note button that opens its note in the popup when unlocked and closes the popup otherwise.
 */
using UnityEngine;

public class NotesSelectMenu : MonoBehaviour {
	public int     noteId;
	public UILabel NoteTitleLabel;
	public PopupNote popupNote;

  public UIButton button;
  public Sprite   spUnlocked;
  public Sprite   spLocked;
  private bool    isUnlocked;

	void Awake() {
	}

	void Start() {
	}

  public void NoteClick()
  {
		MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();

    if( isUnlocked )
      popupNote.OpenPupupNote(noteId);
    else
      popupNote.ClosePopup();
  }

  public void SetUnlocked( bool value )
  {
    isUnlocked = value;
    // An unlocked note only gets its sprite here. Its toggle, collider and button keep whatever
    // state they already have.
    if( isUnlocked )
    {
      button.normalSprite2D = spUnlocked;
    }
    else
    {
      // A locked note is switched off and loses its collider and button, so it can neither be
      // clicked nor stay selected.
      GetComponent<UIToggle>().value = false;
      GetComponent<Collider>().enabled = false;
      button.enabled = false;
      button.normalSprite2D = spLocked;
    }
  }

  public bool IsUnlocked()
  {
    return isUnlocked;
  }
}
