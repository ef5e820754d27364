// Stands in for part of the Unity engine: Debug (log lines to the console).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogError(object message) { Write("Error: " + message); }
		public static void LogException(Exception exception) { Write("Error: " + exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace); }

		static void Write(string text) { Console.WriteLine(text); }
	}
}
