// Stand-in for Unity's Time: advanced only by the frame loop, a fixed step a frame; deltaTime scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		internal static double now, realNow;
		internal static int frameCount;
		static float delta;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return delta; } }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)realNow; } }

		internal static void Advance(float frameTime)
		{
			frameCount++;
			realNow += frameTime;
			delta = frameTime * timeScale;
			now += delta;
		}

		internal static void Reset()
		{
			now = realNow = 0;
			delta = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
