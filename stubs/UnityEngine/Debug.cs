// Stand-in for UnityEngine.Debug: logs to the console and keeps the last lines in Host.Logs.
using System;

namespace UnityEngine
{
	/// <summary>Logging; every line also goes to Host.Logs (warnings/errors/exceptions prefixed "Warning: "/"Error: "/"Exception: ").</summary>
	public static class Debug
	{
		static void Write(string prefix, object message)
		{
			string line = prefix + (message == null ? "Null" : message.ToString());
			Host.AddLog(line);
			if (Host.EchoLogs) Console.WriteLine(line);
		}
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Host.Exceptions.Add(exception); Write("Exception: ", exception); }
	}
}
