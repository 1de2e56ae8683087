// Stand-in for UnityEngine's Android bridge (AndroidJavaObject/Class/Proxy): only the audio-focus request, which is granted.
using System;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Fake Java object: currentActivity, getSystemService("audio"), AudioManager.requestAudioFocus (keeps the listener for Host.DeliverAudioFocusChange).</summary>
	public class AndroidJavaObject
	{
		readonly string m_ClassName;
		public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }

		public T Call<T>(string methodName, params object[] args) { return (T)Dispatch(methodName, args, typeof(T)); }
		public T GetStatic<T>(string fieldName) { return (T)Dispatch(fieldName, null, typeof(T)); }

		object Dispatch(string member, object[] args, Type ret)
		{
			if (member == "currentActivity") return new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
			if (member == "getSystemService") return new AndroidJavaObject("service:" + args[0]);
			if (member == "requestAudioFocus" && m_ClassName == "service:audio")
			{
				Host.AudioFocusListener = args[0] as AndroidJavaProxy;
				return 1; // AUDIOFOCUS_REQUEST_GRANTED
			}
			Debug.LogWarning("AndroidJavaObject " + m_ClassName + "." + member + " is not available here");
			return ret.IsValueType ? Activator.CreateInstance(ret) : null;
		}
	}

	/// <summary>Fake Java class handle.</summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	/// <summary>Java interface implemented in C#; the "Java side" (the host) calls its methods by name.</summary>
	public class AndroidJavaProxy
	{
		public AndroidJavaProxy(string javaInterface) { }

		public virtual object Invoke(string methodName, object[] args)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) throw new MissingMethodException(GetType().Name, methodName);
			return m.Invoke(this, args);
		}
	}
}
