// Stand-in for the Unity engine's audio: sources keep their state and play nothing.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		[System.NonSerialized] bool m_Playing;
		[System.NonSerialized] float m_Start;
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get { return m_Playing && enabled && gameObject.activeInHierarchy && (loop || Time.realtimeSinceStartup - m_Start < clip.length); } }
		public void Play() { m_Playing = clip != null; m_Start = Time.realtimeSinceStartup; }
		public void Stop() { m_Playing = false; }
	}
}
