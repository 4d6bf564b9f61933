// Stand-in for the logging libraries GfiLogging and LandetroLogging, which are not available
// here: each entry is appended as a timestamped line to a log file beside the program.
using System;
using System.IO;

namespace GfiLogging
{
	public enum GFILogType { Error, Trace, errorLog, debugLog }

	public static class GFILog
	{
		public static void LogEntry(GFILogType type, string message, params object[] args)
		{
			LandetroLogging.LANDETROLog.Write(type.ToString(), message, args);
		}
	}
}

namespace LandetroLogging
{
	public enum LANDETROLogType { Informational, Warning, Error, LANDETROError, ERROR }

	public static class LANDETROLog
	{
		private static readonly object _lock = new object();

		public static void LogEntry(LANDETROLogType type, string message, params object[] args)
		{
			Write(type.ToString(), message, args);
		}

		internal static void Write(string type, string message, object[] args)
		{
			string text = args != null && args.Length > 0 ? string.Format(message, args) : message;
			lock (_lock)
			{
				File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "reporter.log"),
					DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + type + "] " + text + Environment.NewLine);
			}
		}
	}
}
