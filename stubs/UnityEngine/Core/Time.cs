// Stand-in for Unity's Time (UnityEngine): the game clock, advanced by EngineLoop.Frame(). timeScale scales time and
// deltaTime (not the unscaled values); inside FixedUpdate deltaTime is fixedDeltaTime and time is fixedTime, as in Unity.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time;
		internal static double s_UnscaledTime;
		internal static double s_FixedTime;
		internal static double s_RealTime;
		internal static float s_DeltaTime;
		internal static float s_UnscaledDeltaTime;
		internal static bool s_InFixedStep;
		internal static int s_FrameCount;
		static float s_TimeScale = 1f;
		static float s_FixedDeltaTime = 0.02f;

		public static float time
		{
			get { return (float)(s_InFixedStep ? s_FixedTime : s_Time); }
		}

		public static float deltaTime
		{
			get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; }
		}

		public static float unscaledTime
		{
			get { return (float)s_UnscaledTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return s_UnscaledDeltaTime; }
		}

		public static float fixedDeltaTime
		{
			get { return s_FixedDeltaTime; }
			set { s_FixedDeltaTime = value; }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		// Follows the frames run so far (the stand-in's frames take EngineLoop.FrameDelta each, unscaled).
		public static float realtimeSinceStartup
		{
			get { return (float)s_RealTime; }
		}

		public static int frameCount
		{
			get { return s_FrameCount; }
		}

		internal static void Reset()
		{
			s_Time = 0;
			s_UnscaledTime = 0;
			s_FixedTime = 0;
			s_RealTime = 0;
			s_DeltaTime = 0f;
			s_UnscaledDeltaTime = 0f;
			s_InFixedStep = false;
			s_FrameCount = 0;
			s_TimeScale = 1f;
			s_FixedDeltaTime = 0.02f;
		}
	}
}
