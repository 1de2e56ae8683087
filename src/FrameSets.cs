/*
 * Shows a set's progress as rows of point objects, plus a localized set label with an optional
 * bonus.
 */
using UnityEngine;

public class FrameSets : MonoBehaviour {
	public UIGrid grid;
	public UILabel labelSetName;
	public GameObject[] points = new GameObject[0];
	public GameObject[] activePoints = new GameObject[0];
	
	public void SetPoints( int itemsInSetCount, int activeCount ) {
		for(int x = 0; x < points.Length; x ++) {
			// Enables the first itemsInSetCount points; count 3 enables indices 0–2 and disables
			// the rest, and activePoints follow activeCount the same way.
			if(x <= itemsInSetCount - 1) {
				points[x].SetActive(true);
			} else {
				points[x].SetActive(false);
			}
		}
		for(int x = 0; x < activePoints.Length; x ++) {
			if(x <= activeCount - 1) {
				activePoints[x].SetActive(true);
			} else {
				activePoints[x].SetActive(false);
			}
		}
		grid.Reposition();
	}

	public void SetLabels ( string setName, string bonus ) {
		labelSetName.text = Localization.Get("set") + " " + setName;
		// A bonus of "0" leaves the label as the localized set word and name, with no bracketed
		// suffix.
		if(bonus.Equals("0")) {
			labelSetName.text += "";
		} else  {
			labelSetName.text += " (" + bonus + ")";
		}
	}
}
