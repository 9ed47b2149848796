// Stand-in for Unity's Debug (UnityEngine): logs to Console.Out as "[Log] ...", "[Warning] ...", "[Error] ...".
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string kind, object message)
		{
			Console.Out.WriteLine("[" + kind + "] " + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message)
		{
			Write("Log", message);
		}

		public static void LogWarning(object message)
		{
			Write("Warning", message);
		}

		public static void LogError(object message)
		{
			Write("Error", message);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Write("Log", string.Format(format, args));
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			Write("Warning", string.Format(format, args));
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			Write("Error", string.Format(format, args));
		}

		public static void LogException(Exception exception)
		{
			// Unity logs an exception under its own Exception log type; this stub writes it as an
			// Error line, using the exception's ToString().
			Write("Error", exception);
		}
	}
}
