// Stand-in for Unity's Debug: log lines go to the console ("[log] ", "[warn] ", "[error] ") and to the logged event.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		// Raised with every line written (prefix included), so a host or test can watch the log.
		public static event Action<string> logged;

		public static void Log(object message) { Write("[log] ", message); }
		public static void LogWarning(object message) { Write("[warn] ", message); }
		public static void LogError(object message) { Write("[error] ", message); }

		static void Write(string prefix, object message)
		{
			string line = prefix + (message == null ? "Null" : message.ToString());
			Console.Out.WriteLine(line);
			Action<string> handler = logged;
			if (handler != null)
				handler(line);
		}
	}
}
