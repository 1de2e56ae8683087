// Stand-in for the Unity player's internals: object registry, lifecycle calls, coroutines, Invoke, Destroy, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The engine's bookkeeping that Host drives. Lifecycle methods are private/public instance methods found by
	/// name, most-derived declaration first (a private one in a base class counts). Exceptions they throw are
	/// logged (Debug.LogException, Host.Exceptions) and the frame goes on, as in Unity. Coroutines stop when their
	/// GameObject is deactivated or destroyed (not when only the script is disabled); Invoke runs until the script
	/// is destroyed or the call is cancelled.
	/// </summary>
	internal static class Engine
	{
		sealed class InvokeEntry { public MonoBehaviour owner; public string name; public float time; public bool cancelled; }

		internal static string ActiveScene = "Main";
		internal static bool InFrame;

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<Object> s_PendingDestroy = new List<Object>();
		static readonly List<MonoBehaviour> s_Deferred = new List<MonoBehaviour>();
		static int s_DeferDepth;
		static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

		// ---- registry ----
		internal static void Register(GameObject go) { s_Objects.Add(go); }
		internal static IEnumerable<GameObject> LiveObjects() { return s_Objects.FindAll(go => !go.m_Destroyed); }
		/// <summary>Active objects of a type in the loaded scenes (prefab assets and inactive objects excluded).</summary>
		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject go in LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) { yield return go; continue; }
				foreach (Component c in go.m_Components.ToArray())
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		// ---- lifecycle ----
		internal static void ComponentAdded(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			s_Behaviours.Add(mb);
			if (s_DeferDepth > 0) s_Deferred.Add(mb);
			else if (c.m_GameObject.activeInHierarchy) Awaken(mb);
		}

		/// <summary>Runs build (scene build, Instantiate) with Awake deferred: the scripts it adds or activates
		/// wait, and once the outermost build returns the active ones are awoken in order.</summary>
		internal static void Build(Action build)
		{
			s_DeferDepth++;
			try { build?.Invoke(); }
			finally { if (--s_DeferDepth == 0) AwakenDeferred(); }
		}
		static void AwakenDeferred()
		{
			MonoBehaviour[] list = s_Deferred.ToArray();
			s_Deferred.Clear();
			foreach (MonoBehaviour mb in list)
				if (!mb.m_Destroyed && !mb.m_Awoken && mb.m_GameObject.activeInHierarchy) Awaken(mb);
		}

		static void Awaken(MonoBehaviour mb)
		{
			mb.m_Awoken = true;
			Call(mb, "Awake");
			if (!mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) Enable(mb);
		}
		static void Enable(MonoBehaviour mb)
		{
			if (mb.m_Enabled && !mb.m_OnEnableCalled) { mb.m_OnEnableCalled = true; Call(mb, "OnEnable"); }
		}
		static void Disable(MonoBehaviour mb)
		{
			if (mb.m_OnEnableCalled) { mb.m_OnEnableCalled = false; Call(mb, "OnDisable"); }
		}

		internal static void ActivationChanged(GameObject go, bool active) { if (active) Activate(go); else Deactivate(go); }
		static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.m_Destroyed || !go.activeInHierarchy) continue;
				if (mb.m_Awoken) Enable(mb);
				else if (s_DeferDepth > 0) s_Deferred.Add(mb);
				else Awaken(mb);
			}
			foreach (Transform ch in go.transform.m_Children.ToArray()) Activate(ch.m_GameObject);
		}
		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Destroyed) { StopCoroutines(mb, co => true); Disable(mb); }
			foreach (Transform ch in go.transform.m_Children.ToArray())
				if (ch.m_GameObject.m_ActiveSelf) Deactivate(ch.m_GameObject);
		}
		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !mb.m_Awoken || mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
			if (mb.m_Enabled) Enable(mb); else Disable(mb);
		}

		static bool Eligible(MonoBehaviour mb) { return !mb.m_Destroyed && mb.m_Awoken && mb.m_Enabled && mb.m_GameObject.activeInHierarchy; }
		internal static void RunStarts()
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Started && Eligible(mb)) { mb.m_Started = true; Call(mb, "Start"); }
		}
		internal static void RunAll(string method)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Started && Eligible(mb)) Call(mb, method);
		}
		/// <summary>Calls the method by name with arg (see CallByName) on every awoken script of an active object.</summary>
		internal static void Broadcast(string method, object arg)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed && mb.m_Awoken && mb.m_GameObject.activeInHierarchy) CallByName(mb, method, arg, out _);
		}

		// ---- reflection ----
		static MethodInfo Find(Type type, string name, Func<MethodInfo, bool> ok)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && ok(m)) return m;
			return null;
		}
		static MethodInfo FindNoArgs(Type type, string name)
		{
			MethodInfo m;
			if (!s_Methods.TryGetValue((type, name), out m)) s_Methods[(type, name)] = m = Find(type, name, x => x.GetParameters().Length == 0);
			return m;
		}
		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			return null;
		}
		/// <summary>Calls a no-argument method of target by name; false if there is no such method.</summary>
		internal static bool TryCall(object target, string name, out object result)
		{
			MethodInfo m = FindNoArgs(target.GetType(), name);
			result = m == null ? null : Invoke(m, target, null);
			return m != null;
		}
		/// <summary>A lifecycle call; one returning an IEnumerator (Start) runs as a coroutine.</summary>
		static void Call(MonoBehaviour mb, string name)
		{
			if (TryCall(mb, name, out object result) && result is IEnumerator routine) StartCoroutine(mb, routine, name);
		}
		/// <summary>Calls a method by name taking one argument that accepts arg (any one when arg is null, which
		/// then passes the parameter's default), else taking none; false if there is no such method.</summary>
		internal static bool CallByName(MonoBehaviour mb, string name, object arg, out object result)
		{
			MethodInfo m = Find(mb.GetType(), name, x => x.GetParameters().Length == 1 && (arg == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
				?? FindNoArgs(mb.GetType(), name);
			result = null;
			if (m == null) return false;
			Type pt = m.GetParameters().Length == 1 ? m.GetParameters()[0].ParameterType : null;
			result = Invoke(m, mb, pt == null ? null : new object[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) });
			return true;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = owner, m_MethodName = methodName };
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}
		/// <summary>Runs the coroutine up to its next wait (a later frame, and the seconds of a WaitForSeconds);
		/// a yielded IEnumerator (a WWW) runs nested at once.</summary>
		static void Advance(Coroutine co)
		{
			while (true)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.m_Done = true; return; }
				if (co.m_Done) return;
				if (!moved)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0) { co.m_Done = true; return; }
					continue;
				}
				object cur = top.Current;
				if (cur is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
				co.m_WaitFrame = Time.frameCount;
				co.m_WaitUntil = Time.time + (cur is WaitForSeconds w ? w.m_Seconds : 0f);
				return;
			}
		}
		internal static void RunCoroutines()
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (!co.m_Done && Time.frameCount > co.m_WaitFrame && Time.time >= co.m_WaitUntil) Advance(co);
			s_Coroutines.RemoveAll(c => c.m_Done);
		}
		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in s_Coroutines)
				if (co.m_Owner == (object)owner && match(co)) co.m_Done = true;
		}

		// ---- invoke ----
		internal static void AddInvoke(MonoBehaviour owner, string name, float delay)
		{
			s_Invokes.Add(new InvokeEntry { owner = owner, name = name, time = Time.time + delay });
		}
		internal static void CancelInvokes(MonoBehaviour owner, string name)
		{
			s_Invokes.RemoveAll(e => e.owner == (object)owner && (name == null || e.name == name) && (e.cancelled = true));
		}
		internal static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.FindAll(e => e.time <= Time.time).OrderBy(e => e.time))
			{
				if (e.cancelled) continue;
				s_Invokes.Remove(e);
				if (!TryCall(e.owner, e.name, out _)) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
			}
		}

		// ---- destroy ----
		internal static void ScheduleDestroy(Object obj) { s_PendingDestroy.Add(obj); }
		internal static void RunPendingDestroys()
		{
			Object[] due = s_PendingDestroy.ToArray();
			s_PendingDestroy.Clear();
			foreach (Object obj in due) DestroyNow(obj);
		}
		/// <summary>OnDisable (if enabled) then OnDestroy (if awoken) for every script of the object/tree, then it is gone.</summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) Deactivate(go);
				DestroyTree(go);
				go.transform.m_Parent?.m_Children.Remove(go.transform);
				s_Objects.RemoveAll(o => o.m_Destroyed);
				s_Behaviours.RemoveAll(b => b.m_Destroyed);
			}
			else if (obj is Component c && !(c is Transform))
			{
				DestroyComponent(c);
				c.m_GameObject.m_Components.Remove(c);
				if (c is MonoBehaviour mb) s_Behaviours.Remove(mb);
			}
			else if (!(obj is Component)) obj.m_Destroyed = true;
		}
		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
			foreach (Transform ch in go.transform.m_Children.ToArray()) DestroyTree(ch.m_GameObject);
			go.m_Destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb && !mb.m_Destroyed)
			{
				StopCoroutines(mb, co => true);
				CancelInvokes(mb, null);
				Disable(mb);
				if (mb.m_Awoken) Call(mb, "OnDestroy");
			}
			c.m_Destroyed = true;
		}

		// ---- scenes ----
		internal static void LoadScene(string name, Action build)
		{
			foreach (GameObject go in LiveObjects())
				if (go.transform.m_Parent == null && !go.m_IsAsset && !go.m_DontDestroy) DestroyNow(go);
			ActiveScene = name;
			Build(build);
		}

		internal static void Reset()
		{
			foreach (GameObject go in LiveObjects())
				if (go.transform.m_Parent == null) DestroyNow(go);
			s_Objects.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_Invokes.Clear();
			s_PendingDestroy.Clear(); s_Deferred.Clear(); s_DeferDepth = 0;
			ActiveScene = "Main";
			InFrame = false;
		}
	}
}
