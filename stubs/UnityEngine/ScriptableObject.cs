// Stand-in for UnityEngine.ScriptableObject and TextAsset: data assets.
using System;

namespace UnityEngine
{
	/// <summary>Data asset; CreateInstance (and Resources.Load) call its Awake/OnEnable when it declares them.</summary>
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T so = (T)Activator.CreateInstance(typeof(T), true);
			so.Awaken();
			return so;
		}
		/// <summary>Awake then OnEnable, as when the asset is created or loaded.</summary>
		internal void Awaken()
		{
			Engine.TryCall(this, "Awake", out _);
			Engine.TryCall(this, "OnEnable", out _);
		}
	}

	/// <summary>Text file asset (Resources .txt/.csv/.json/.bytes).</summary>
	public class TextAsset : Object
	{
		readonly string m_Text;
		public TextAsset(string text) { m_Text = text; }
		public string text { get { return m_Text; } }
		public override string ToString() { return m_Text; }
	}
}
