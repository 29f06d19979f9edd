// Stand-in for the Unity engine's Time: simulated time advanced by Engine.Step.
namespace UnityEngine
{
	public static class Time
	{
		internal static float s_Time, s_DeltaTime, s_UnscaledDeltaTime, s_Smooth, s_Real, s_LevelLoad;
		internal static int s_Frame;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		public static float smoothDeltaTime { get { return s_Smooth; } }
		/// <summary>
		/// This advances by each step's dt, not by wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return s_Real; } }
		public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoad; } }
		public static int frameCount { get { return s_Frame; } }

		internal static void Advance(float dt)
		{
			s_Frame++;
			s_UnscaledDeltaTime = dt;
			s_Real += dt;
			s_DeltaTime = dt * timeScale;
			s_Time += s_DeltaTime;
			s_Smooth = s_Frame == 1 ? s_DeltaTime : s_Smooth + (s_DeltaTime - s_Smooth) * 0.2f;
		}

		internal static void Reset()
		{
			s_Time = s_DeltaTime = s_UnscaledDeltaTime = s_Smooth = s_Real = s_LevelLoad = 0f;
			s_Frame = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
