using BepInEx.Logging;

namespace BriviTix {
	/// <summary>
	/// Keeps the plug-in's logger, handed over by Awake.
	/// </summary>
	internal static class Log {
		private static ManualLogSource logSource;

		internal static void Init(ManualLogSource logSource) {
			Log.logSource = logSource;
		}
	}
}
