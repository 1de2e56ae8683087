// Stand-in for Unity's object cloning behind Object.Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Deep-copies a GameObject tree: new GameObjects and components, fields copied by reflection (values as
	/// they are, lists/arrays and [Serializable] classes copied, references into the cloned tree pointed at the
	/// clones). Fields of non-serializable types (dictionaries, delegates...), readonly and [NonSerialized]
	/// fields keep the new instance's initial values. Awake/OnEnable run on the clone once it is complete.
	/// </summary>
	internal static class Cloner
	{
		/// <summary>A GameObject or component is copied with its whole GameObject tree (the component's copy is
		/// returned), under parent (keeping local values) or at the root (keeping world values); another object is copied shallowly.</summary>
		internal static Object Clone(Object original, Transform parent)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			if (go != null) return CloneTree(go, parent)[original];
			Object copy = original.CloneShallow();
			copy.m_Name = original.m_Name + "(Clone)";
			return copy;
		}

		/// <summary>Copies the tree and returns the map from each original object to its copy.</summary>
		static Dictionary<Object, Object> CloneTree(GameObject src, Transform parent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CopyNode(src, map, pairs);
			root.m_Name = src.m_Name + "(Clone)";
			foreach (var p in pairs)
			{
				CopyFields(p.Key, p.Value, map);
				if (p.Key is Behaviour b) ((Behaviour)p.Value).m_Enabled = b.m_Enabled;
			}
			Transform t = root.transform, st = src.transform;
			if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
			else { t.localPosition = st.position; t.localRotation = st.rotation; t.localScale = st.lossyScale; }
			Engine.Build(() => { foreach (var p in pairs) Engine.ComponentAdded(p.Value); });
			return map;
		}

		static GameObject CopyNode(GameObject s, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject d = new GameObject(s.m_Name);
			d.m_ActiveSelf = s.m_ActiveSelf;
			d.tag = s.tag;
			map[s] = d; map[s.transform] = d.transform;
			d.transform.localPosition = s.transform.localPosition;
			d.transform.localRotation = s.transform.localRotation;
			d.transform.localScale = s.transform.localScale;
			foreach (Component c in s.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.m_GameObject = d;
				d.m_Components.Add(nc);
				map[c] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}
			foreach (Transform ch in s.transform.m_Children)
			{
				GameObject dc = CopyNode(ch.m_GameObject, map, pairs);
				dc.transform.m_Parent = d.transform;
				d.transform.m_Children.Add(dc.transform);
			}
			return d;
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object) || t == typeof(ScriptableObject);
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
		{
			for (Type t = src.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !Serializable(f.FieldType)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
				}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (v is Array a)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return na;
			}
			if (v is IList list && t.IsGenericType)
			{
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object e in list) nl.Add(CopyValue(e, map, depth));
				return nl;
			}
			if (depth >= 7 || !Serializable(t)) return v;
			object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}
	}
}
