// Stand-in for Unity's engine: Debug, log lines printed as "[log] MESSAGE".
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Engine.Print("[log] " + message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Log(message); }
		public static void LogWarning(object message, Object context) { Log(message); }
		public static void LogError(object message) { Log(message); }
		public static void LogError(object message, Object context) { Log(message); }
	}
}
