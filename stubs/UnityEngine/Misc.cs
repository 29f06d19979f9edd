// Stand-in for the Unity engine's device and player settings: Screen, SystemInfo, Handheld, QualitySettings, Network.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class SystemInfo
	{
		public static bool supportsImageEffects { get { return true; } }
	}

	public static class Handheld
	{
		public static void Vibrate() { Engine.Vibrations++; }
	}

	public static class QualitySettings
	{
		public static int vSyncCount = 1;
	}

	public static class Network
	{
		public static bool isClient { get { return false; } }
		public static bool isServer { get { return false; } }
	}
}
