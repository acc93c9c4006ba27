// Stand-in for Unity's Debug, its logger and LogType (engine not available here): messages go to standard error,
// one line each with the log type, unless the logger's filter (which the game sets in a release) leaves them out.
// A release build: isDebugBuild is false.
namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception,
	}

	/// <summary>Debug.logger: passes a message when its type is at most as verbose as filterLogType.</summary>
	public class Logger
	{
		public LogType filterLogType { get; set; } = LogType.Log;

		internal void Write(LogType type, object message)
		{
			if (type != LogType.Exception && type > filterLogType)
			{
				return;
			}
			string text = message == null ? "Null" : message.ToString();
			System.Console.Error.WriteLine(type == LogType.Log ? text : type + ": " + text);
		}
	}

	public static class Debug
	{
		private static readonly Logger s_Logger = new Logger();

		public static bool isDebugBuild { get { return false; } }

		public static Logger logger { get { return s_Logger; } }

		public static void Log(object message)
		{
			s_Logger.Write(LogType.Log, message);
		}

		public static void LogWarning(object message)
		{
			s_Logger.Write(LogType.Warning, message);
		}

		public static void LogError(object message)
		{
			s_Logger.Write(LogType.Error, message);
		}
	}
}
