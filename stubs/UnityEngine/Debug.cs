// Stand-in for UnityEngine's Debug (no Unity here): each log call prints one line through Host.Print.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Host.Print(Text(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Host.Print("Warning: " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Host.Print("Error: " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }

		// The exception's type and message, and where it was thrown.
		public static void LogException(Exception exception)
		{
			string trace = exception.StackTrace;
			string where = string.IsNullOrEmpty(trace) ? "" : " (" + trace.Split('\n')[0].Trim() + ")";
			Host.Print("Error: " + exception.GetType().Name + ": " + exception.Message + where);
		}
		public static void LogException(Exception exception, Object context) { LogException(exception); }
	}
}
