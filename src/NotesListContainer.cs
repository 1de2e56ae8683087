/*
 * Builds the list of notes 1 to 15 and keeps one selected with its popup open. Awake creates the
 * buttons and remembers the last unlocked one. Start selects that note and scrolls to it. OnEnable
 * reopens whichever toggle is on, or calls the popup with -1 when none is.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotesListContainer: MonoBehaviour {
  public GameObject gridParrent;
  public GameObject notePrefab;

  NotesSelectMenu note;
  public UIScrollView scrollView;
  public PopupNote popupNote;

  void Awake() {
    for (int i = 1; i <= 15; i++)
    {
      GameObject buttonInstance = NGUITools.AddChild(gridParrent, notePrefab);

      NotesSelectMenu notesSelectMenu = buttonInstance.GetComponent<NotesSelectMenu>();
      notesSelectMenu.noteId = i;
      notesSelectMenu.NoteTitleLabel.text = Localization.Get("note_title_"+i.ToString());
      notesSelectMenu.SetUnlocked( MonoBehaviourSingleton<PersistenceData>.Instance.IsNoteUnlocked(notesSelectMenu.noteId) );

      if (notesSelectMenu.IsUnlocked())
      {
        // The loop keeps overwriting note, so it ends up holding the unlocked note with the
        // highest id.
        note = notesSelectMenu;
      }
    }
    UIGrid grid = gridParrent.GetComponent<UIGrid>();
    grid.Reposition();
  }

  void Start() {
    if (note)
    {
      note.GetComponent<UIToggle>().value = true;
      note.NoteClick();
      // This maps note ids 1..15 onto 0..1 of the scroll bar; note 8, for example, gives 7/14 =
      // 0.5.
      scrollView.verticalScrollBar.value = (float)(note.noteId - 1) / 14;
    }
  }

  void OnEnable()
  {
    bool wasSelected = false;
    NotesSelectMenu[] buttnsList = gridParrent.GetComponentsInChildren<NotesSelectMenu>(true);
    for (int i = 0; i < buttnsList.Length; i++)
    {
      if (buttnsList[i].GetComponent<UIToggle>().value)
      {
        wasSelected = true;
        buttnsList[i].NoteClick();
        scrollView.verticalScrollBar.value = (float)(buttnsList[i].noteId - 1) / 14;
        break;
      }
    }
    if (!wasSelected)
    {
      // With no toggle on, the popup gets -1 instead of a note id.
      popupNote.OpenPupupNote(-1);
    }
  }

}
