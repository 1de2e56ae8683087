// Stands in for NGUI's EventDelegate: a callback named by target script and method name.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls methodName (public or not, no arguments; exceptions logged) on target. A oneShot delegate is
/// removed from its list after it ran.
/// </summary>
[System.Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;
	public bool oneShot;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	/// <summary>
	/// False when the target is gone or has no such method.
	/// </summary>
	public bool Execute()
	{
		if (target == null) return false;
		if (Engine.TryCall(target, methodName, out _)) return true;
		Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName);
		return false;
	}

	/// <summary>
	/// Runs every delegate of the list in order, dropping the oneShot ones.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null) del.Execute();
			if (i < list.Count && list[i] == del && del != null && del.oneShot) list.RemoveAt(i);
			else i++;
		}
	}
}
