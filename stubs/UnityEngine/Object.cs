// Stand-in for UnityEngine.Object: names, Unity's null rules, Instantiate/Destroy/Find.
namespace UnityEngine
{
	/// <summary>Base of every engine object; a destroyed object compares equal to null and is false in a condition.</summary>
	public class Object
	{
		static int s_NextId = 1;
		internal int m_Id = s_NextId++;
		internal string m_Name = "";
		internal bool m_Destroyed;

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return m_Name; }
		internal virtual void SetName(string value) { m_Name = value; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && m_Destroyed; }
		public override int GetHashCode() { return m_Id; }

		/// <summary>A copy at the original's world position, at the root of the active scene.</summary>
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
		/// <summary>A copy under parent, keeping the original's local position, rotation and scale.</summary>
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }

		internal Object CloneShallow()
		{
			Object o = (Object)MemberwiseClone();
			o.m_Id = s_NextId++;
			return o;
		}

		/// <summary>Destroys at the end of the current frame (or the next one when called between frames).</summary>
		public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.m_GameObject.m_DontDestroy = true;
		}

		public static T FindObjectOfType<T>() where T : Object { foreach (Object o in Engine.FindAll(typeof(T))) return (T)o; return null; }
	}
}
