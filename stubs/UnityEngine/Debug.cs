// Stand-in for the Unity engine's Debug: logs to Engine.Log, errors and exceptions to stderr.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>
		/// A null message writes an empty line, unlike Unity's Null.
		/// </summary>
		public static void Log(object message) { Engine.Log.WriteLine(message); Application.Notify(message, LogType.Log); }
		public static void LogWarning(object message) { Engine.Log.WriteLine("Warning: " + message); Application.Notify(message, LogType.Warning); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); Application.Notify(message, LogType.Error); }
		public static void LogException(Exception exception) { Console.Error.WriteLine(exception); Application.Notify(exception.GetType().Name + ": " + exception.Message, LogType.Exception); }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }
}
