// Stands in for NGUI's UIToggle: an on/off checkbox.
using UnityEngine;

/// <summary>
/// A checkbox's on/off value (no toggle groups: the game puts its toggles in none).
/// </summary>
public class UIToggle : MonoBehaviour
{
	bool mValue;

	public bool value
	{
		get { return mValue; }
		set { mValue = value; }
	}
}
