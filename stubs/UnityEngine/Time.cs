// Stands in for part of the Unity engine: Time on the simulated clock.
namespace UnityEngine
{
	public static class Time
	{
		internal static double _time;

		public static float time { get { return (float)_time; } }
		public static float deltaTime { get; internal set; } = 0.02f;
		public static float fixedDeltaTime { get; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
	}
}
