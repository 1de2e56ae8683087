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
		internal Engine.SceneData m_Scene;
		readonly Transform m_Transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			m_Name = name;
			m_Scene = Engine.ActiveScene;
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
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return m_Components.Find(c => !c.m_Destroyed && type.IsInstanceOfType(c)); }
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			List<Component> l = new List<Component>();
			Walk(this, typeof(T), includeInactive, true, l);
			return l.Count > 0 ? (T)(object)l[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<Component> l = new List<Component>();
			Walk(this, typeof(T), includeInactive, false, l);
			return l.ConvertAll(c => (T)(object)c).ToArray();
		}
		static void Walk(GameObject go, Type type, bool includeInactive, bool firstOnly, List<Component> res)
		{
			if (!includeInactive && !go.m_ActiveSelf) return;
			foreach (Component c in go.m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) { res.Add(c); if (firstOnly) return; }
			foreach (Transform ch in go.m_Transform.m_Children.ToArray())
			{
				Walk(ch.m_GameObject, type, includeInactive, firstOnly, res);
				if (firstOnly && res.Count > 0) return;
			}
		}

		/// <summary>Calls the named method (any visibility, no argument or one) on every script here (animation events).</summary>
		public void SendMessage(string methodName, object value = null)
		{
			bool found = false;
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Destroyed && Engine.CallByName(mb, methodName, value)) found = true;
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
