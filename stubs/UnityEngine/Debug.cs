// Stand-in for UnityEngine's Debug (no Unity here): each log call prints one line through Host.Print.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Host.Print(Text(message)); }
		public static void LogWarning(object message) { Host.Print("Warning: " + Text(message)); }
		public static void LogError(object message) { Host.Print("Error: " + Text(message)); }

		// The exception's type and message, and where it was thrown.
		public static void LogException(Exception exception)
		{
			string trace = exception.StackTrace;
			string where = string.IsNullOrEmpty(trace) ? "" : " (" + trace.Split('\n')[0].Trim() + ")";
			Host.Print("Error: " + exception.GetType().Name + ": " + exception.Message + where);
		}
	}
}
