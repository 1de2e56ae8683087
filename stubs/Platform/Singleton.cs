// Stands in for Stan's Assets' SA.Common.Pattern.Singleton: the base of the platform plug-ins' managers.
using UnityEngine;

namespace SA.Common.Pattern
{
	/// <summary>
	/// Instance is the scene's T, or a new GameObject named after T holding one; it survives scene loads.
	/// </summary>
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T mInstance;

		public static T Instance
		{
			get
			{
				if (mInstance == null)
				{
					mInstance = Object.FindObjectOfType<T>();
					if (mInstance == null) mInstance = new GameObject(typeof(T).Name).AddComponent<T>();
					Object.DontDestroyOnLoad(mInstance.gameObject);
				}
				return mInstance;
			}
		}
	}
}
