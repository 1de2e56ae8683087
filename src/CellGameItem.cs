using UnityEngine;

/// <summary>
/// What a chest or diamond cell holds, or the secret a cell hides: the level's item id and its secret type.
/// </summary>
public class CellGameItem : MonoBehaviour
{
	/// <summary>
	/// Stored as a number in level files.
	/// </summary>
	public enum SECRETTYPE
	{
		NONE = 0,
		ITEM = 1,
	}

	public int itemId;
	public SECRETTYPE secret;
}
