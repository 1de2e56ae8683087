using UnityEngine;

/// <summary>
/// The level-up window of the Board's GUI (MainGUI.levelupContainer).
/// </summary>
public class LevelupContainer : MonoBehaviour
{
	public void OnClose()
	{
		gameObject.SetActive(false);
	}
}
