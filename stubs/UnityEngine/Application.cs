// Stand-in for the Unity engine's Application: scene loading through Engine, URLs, quit, platform and reachability.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate = -1;
		public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;
		/// <summary>
		/// Always Android here, whatever machine runs the host.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability { get { return Engine.Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; } }
		public static string loadedLevelName { get { return Engine.s_LoadedLevel; } }
		/// <summary>
		/// The host's working directory, not a per-app data folder as in Unity.
		/// </summary>
		public static string persistentDataPath { get { return Directory.GetCurrentDirectory(); } }

		public static void LoadLevel(string name) { Engine.LoadScene(name); }
		public static void LoadLevelAdditive(string name) { Engine.Queue(name, new Engine.SceneLoad { m_Additive = true }); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.Queue(name, new Engine.SceneLoad { m_Additive = true }); }

		public static void OpenURL(string url)
		{
			Engine.OpenedUrls.Add(url);
			Engine.Log.WriteLine("OpenURL: " + url);
		}

		public static void Quit() { Engine.QuitRequested = true; }

		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void Notify(object message, LogType type) { logMessageReceived?.Invoke(message == null ? "Null" : message.ToString(), "", type); }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
}
