// Stands in for NGUI's Localization: texts by key and language, read from Resources/Localization.csv.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The csv's header is KEY and one column per language; each further row is a key and its texts.
/// Get returns the key itself when the key is unknown.
/// </summary>
public static class Localization
{
	static string[] mLanguages;
	static Dictionary<string, string[]> mTexts;
	static int mIndex;

	/// <summary>Back to the first known language (Host.Reset).</summary>
	internal static void Reset() { mIndex = 0; }

	public static string[] knownLanguages
	{
		get { Load(); return mLanguages; }
	}

	/// <summary>
	/// The current language (the first known one until set); an unknown name is refused.
	/// </summary>
	public static string language
	{
		get { Load(); return mLanguages.Length > 0 ? mLanguages[mIndex] : string.Empty; }
		set
		{
			Load();
			int i = System.Array.IndexOf(mLanguages, value);
			if (i < 0)
			{
				Debug.LogWarning("Localization: unknown language " + value);
				return;
			}
			mIndex = i;
		}
	}

	public static string Get(string key)
	{
		Load();
		string[] texts;
		return key != null && mTexts.TryGetValue(key, out texts) && mIndex < texts.Length ? texts[mIndex] : key;
	}

	static void Load()
	{
		if (mTexts != null) return;
		mLanguages = new string[0];
		mTexts = new Dictionary<string, string[]>();
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null)
		{
			Debug.LogError("Localization: Resources/Localization.csv not found");
			return;
		}

		List<List<string>> rows = ParseCsv(asset.text);
		if (rows.Count == 0) return;
		mLanguages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
		for (int r = 1; r < rows.Count; r++)
		{
			List<string> row = rows[r];
			if (row[0].Length == 0) continue;
			mTexts[row[0]] = row.GetRange(1, row.Count - 1).ToArray();
		}
	}

	/// <summary>Rows of fields; a quoted field may hold commas, line breaks and doubled quotes.</summary>
	static List<List<string>> ParseCsv(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"') field.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { row.Add(field.ToString()); field.Length = 0; }
			else if (c == '\n' || c == '\r')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
				row.Add(field.ToString());
				field.Length = 0;
				rows.Add(row);
				row = new List<string>();
			}
			else field.Append(c);
		}
		if (field.Length > 0 || row.Count > 0)
		{
			row.Add(field.ToString());
			rows.Add(row);
		}
		return rows;
	}
}
