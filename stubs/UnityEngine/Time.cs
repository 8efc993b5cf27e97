// The engine's stand-in: Time, moved by EngineHost.RunFrame.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 0.33333334f;
		/// <summary>
		/// Unsmoothed here; Unity returns a smoothed deltaTime.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
		public static float realtimeSinceStartup { get { return (float)EngineHost.clock.Elapsed.TotalSeconds; } }
		public static float timeSinceLevelLoad { get { return time - EngineHost.levelLoadTime; } }
	}
}
