/*
 * Shows a signed stat difference in a label: hidden for zero, green "+n" for positive, red "-n"
 * for negative, with invertPlusMinus swapping sign and colour.
 */
using UnityEngine;

public class CompareStatsElem : MonoBehaviour {

	public UILabel label;
	public Color colorRed;
	public Color coloerGreen;

	void Awake () {
		label = GetComponent<UILabel> ();
	}

	public void SetStats (int value, bool invertPlusMinus = false) {

		if (label != null) {

			// Hiding first leaves the label hidden when value is zero.
			label.cachedGameObject.SetActive (false);

			if (value > 0) {
				label.cachedGameObject.SetActive (true);
				value = Mathf.Abs (value);
				if (!invertPlusMinus) {
					label.text = "+" + value;
					label.color = coloerGreen;
				} else {
					label.text = "-" + value;
					label.color = colorRed;
				}
			} else if (value < 0) {
				label.cachedGameObject.SetActive (true);
				// E.g. -7 shows red "-7", or green "+7" when inverted.
				value = Mathf.Abs (value);
				if (!invertPlusMinus) {
					label.text = "-" + value;
					label.color = colorRed;
				} else {
					label.text = "+" + value;
					label.color = coloerGreen;
				}
			}
		}
	}
}
