using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Reads level files written by the level editor: a CSV text asset, one board row per line.
/// </summary>
public class CellLevelEditorHelper
{
	/// <summary>
	/// Loads Resources/name as text and returns its fields indexed [column, row]. Blank lines are skipped; a
	/// row shorter than the longest gets empty fields.
	/// </summary>
	public static string[,] loadCSV(string name, string separator)
	{
		string text = Resources.Load<TextAsset>(name).text;

		List<string[]> rows = new List<string[]>();
		int columns = 0;
		foreach (string line in text.Split('\n')) {
			string row = line.TrimEnd('\r');
			if (row.Trim().Length == 0)
				continue;

			string[] fields = row.Split(new string[] { separator }, StringSplitOptions.None);
			columns = Mathf.Max(columns, fields.Length);
			rows.Add(fields);
		}

		string[,] result = new string[columns, rows.Count];
		for (int y = 0; y < rows.Count; y++) {
			for (int x = 0; x < columns; x++) {
				result[x, y] = x < rows[y].Length ? rows[y][x] : "";
			}
		}
		return result;
	}
}
