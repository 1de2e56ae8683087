// Stand-in for UnityEngine.MonoBehaviour: game scripts with lifecycle, coroutines and Invoke by name.
using System.Collections;

namespace UnityEngine
{
	/// <summary>Script base; Awake/OnEnable/Start/Update/... are found by name and called by the engine (see Engine).</summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started, m_OnEnableCalled;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		/// <summary>Starts the coroutine method of that name, passing value when it takes an argument.</summary>
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			if (Engine.CallByName(this, methodName, value, out object routine) && routine is IEnumerator r)
				return Engine.StartCoroutine(this, r, methodName);
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, co => co.m_MethodName == methodName); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
		public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }
	}
}
