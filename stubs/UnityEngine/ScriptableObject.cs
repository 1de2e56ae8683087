// Stand-in for UnityEngine.ScriptableObject and TextAsset: data assets.
using System;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Data asset; CreateInstance (and Resources.Load) call its Awake/OnEnable when it declares them.</summary>
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.CallHook("Awake");
			so.CallHook("OnEnable");
			return so;
		}
		internal void CallHook(string method)
		{
			for (Type t = GetType(); t != typeof(ScriptableObject); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) { m.Invoke(this, null); return; }
			}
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
