// Stand-in for UnityEngine.PlayerPrefs: in-memory key/value store (cleared by Host.Reset).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Player preferences kept in memory.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> s_Values = new Dictionary<string, string>();

		public static void SetString(string key, string value) { s_Values[key] = value; }
		public static string GetString(string key, string defaultValue = "") { string v; return s_Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void DeleteAll() { s_Values.Clear(); }
	}
}
