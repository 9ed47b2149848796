using UnityEngine;

namespace ObmeRix
{
	/// <summary>
	/// The game's log. Error reports a failure, Process traces a step of a longer flow such as
	/// saving or loading. Both write through UnityEngine.Debug. The format follows
	/// string.Format; with no arguments the text is written as it is.
	/// </summary>
	public static class Log
	{
		public static void Error(string format, params object[] args)
		{
			Debug.LogError(Format(format, args));
		}

		public static void Process(string format, params object[] args)
		{
			Debug.Log(Format(format, args));
		}

		private static string Format(string format, object[] args)
		{
			if (args == null || args.Length == 0)
			{
				return format;
			}

			return string.Format(format, args);
		}
	}
}
