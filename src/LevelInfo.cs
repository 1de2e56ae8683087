using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A level's board as data: width by height cells, stored row by row. BoardArry.LoadLevel reads it through
/// GetCell when GameLogic.levelInfo is set.
/// </summary>
[CreateAssetMenu]
public class LevelInfo : ScriptableObject
{
	public int width;
	public int height;
	/// <summary>
	/// The level's environment; GameLogic plays the level in it.
	/// </summary>
	public Cell.ENVIROTYPE environment = Cell.ENVIROTYPE.E_GRASS;
	/// <summary>
	/// Cell (x, y) is cells[y * width + x].
	/// </summary>
	public List<BData> cells = new List<BData>();

	public BData GetCell(int x, int y)
	{
		return cells[y * width + x];
	}
}
