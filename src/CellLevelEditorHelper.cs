using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Reads level files written by the level editor: a CSV text asset, one board row per line.
/// </summary>
public class CellLevelEditorHelper
{
	/// <summary>
	/// Loads Resources/name as text and returns its fields indexed [column, row]; blank lines are skipped.
	/// </summary>
	public static string[,] loadCSV(string name, string separator)
	{
		string text = Resources.Load<TextAsset>(name).text;

		List<string[]> rows = new List<string[]>();
		foreach (string line in text.Split('\n')) {
			string row = line.TrimEnd('\r');
			if (row.Trim().Length > 0)
				rows.Add(row.Split(new string[] { separator }, StringSplitOptions.None));
		}

		string[,] result = new string[rows[0].Length, rows.Count];
		for (int y = 0; y < rows.Count; y++) {
			for (int x = 0; x < rows[y].Length; x++) {
				result[x, y] = rows[y][x];
			}
		}
		return result;
	}
}
