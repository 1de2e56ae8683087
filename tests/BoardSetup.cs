using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Test helpers beside the Board scene that the start builds (BoardScene.Build). The singletons (PlayerLogic, MainGUI,
/// InputController, SndManager, AStar, BoardChecker, CellEffectManager, FillUpManager) are reached through Instance.
/// </summary>
public static class BoardSetup
{
	public static BoardCover Cover { get { return Object.FindObjectOfType<BoardCover>(); } }

	/// <summary>
	/// A level from rows of comma-separated cells, each "type", "type:id" or with effects in the seventh field, as in
	/// the level CSV (-1 empty).
	/// </summary>
	public static LevelInfo Level(params string[] rows)
	{
		LevelInfo level = ScriptableObject.CreateInstance<LevelInfo>();
		level.height = rows.Length;
		foreach (string row in rows) {
			string[] fields = row.Split(',');
			level.width = fields.Length;
			foreach (string s in fields) {
				string[] p = s.Split(':');
				List<CellEffectType> effects = p.Length > 6 ? p[6].Split('#').Select(e => (CellEffectType)int.Parse(e)).ToList() : null;
				level.cells.Add(new BData(int.Parse(p[0]), p.Length > 1 ? int.Parse(p[1]) : -1, -1, 0, false, effects, CellGameItem.SECRETTYPE.NONE));
			}
		}
		return level;
	}

	/// <summary>
	/// The start's test level, Resources/level_test_1.csv, as a LevelInfo to change before BoardScene.Build.
	/// </summary>
	public static LevelInfo TestLevel()
	{
		return Level(File.ReadAllLines(Path.Combine(Host.ResourcesPath, "level_test_1.csv")));
	}
}
