// Stand-in for UnityEngine.GameObject: a named node holding a Transform and components, active or not.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Scene node: components, activation (Awake/OnEnable/OnDisable cascade), tag, SendMessage.</summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		/// <summary>Kept across scene loads (DontDestroyOnLoad); what counts is the flag of the root.</summary>
		internal bool m_DontDestroy;
		readonly Transform m_Transform;

		public string tag = "Untagged";

		public GameObject(string name)
		{
			m_Name = name;
			m_Transform = new Transform { m_GameObject = this };
			m_Components.Add(m_Transform);
			Engine.Register(this);
		}

		public Transform transform { get { return m_Transform; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!m_ActiveSelf || m_IsAsset || m_Destroyed) return false;
				return m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool before = activeInHierarchy;
			m_ActiveSelf = value;
			if (activeInHierarchy != before) Engine.ActivationChanged(this, !before);
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}
		public T GetComponent<T>() { return (T)(object)m_Components.Find(c => !c.m_Destroyed && c is T); }
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		/// <summary>This object's and its descendants' components of type T, depth first; without includeInactive,
		/// objects switched off (activeSelf false) and what is under them are skipped.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Walk(this, includeInactive, found);
			return found.ToArray();
		}
		static void Walk<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.m_ActiveSelf) return;
			foreach (Component c in go.m_Components)
				if (!c.m_Destroyed && c is T t) found.Add(t);
			foreach (Transform ch in go.m_Transform.m_Children) Walk(ch.m_GameObject, includeInactive, found);
		}

		/// <summary>Calls the named method (any visibility, no argument or one) on every script here (animation events).</summary>
		public void SendMessage(string methodName, object value = null)
		{
			bool found = false;
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Destroyed && Engine.CallByName(mb, methodName, value, out _)) found = true;
			if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.LiveObjects())
				if (go.activeInHierarchy && go.m_Name == name) return go;
			return null;
		}
	}
}
