// Stand-in for the Unity engine's Time: each frame is 1/60 s of real time, scaled by timeScale; no wall clock.
namespace UnityEngine
{
	public static class Time
	{
		const float FrameSeconds = 1f / 60f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = 0f;
			timeScale = 1f;
			frameCount = 0;
		}

		internal static void Advance()
		{
			frameCount++;
			deltaTime = FrameSeconds * timeScale;
			time += deltaTime;
			realtimeSinceStartup += FrameSeconds;
		}
	}
}
