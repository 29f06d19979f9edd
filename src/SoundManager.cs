// The battle's sound effects: one-shots on a few channels and one looping sound at a time.
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance;

	public AudioClip[] m_Clips;
	public AudioSource[] m_Channels;
	public AudioSource m_LoopSource;

	void Awake()
	{
		Instance = this;
	}

	private AudioClip GetAudioClip(string name)
	{
		return System.Array.Find(m_Clips, clip => clip.name == name);
	}

	// iIndex picks a numbered variant of the sound (a round's start sound by its mode); 0 or -1 the sound itself.
	public void SoundPlay(string name, int iIndex = 0)
	{
		if (!PlayerInfo.Instance.isEffectSoundOn)
			return;

		AudioSource source = System.Array.Find(m_Channels, channel => !channel.isPlaying);
		if (source == null)
			source = m_Channels[m_Channels.Length - 1];

		source.Stop();
		source.clip = GetAudioClip(iIndex > 0 ? name + iIndex : name);
		source.Play();
	}

	public void SkillSoundPlay(string name)
	{
		SoundPlay(name, -1);
	}

	public void PlayLoopSingleSound(string name)
	{
		if (!PlayerInfo.Instance.isEffectSoundOn)
			return;

		m_LoopSource.Stop();
		m_LoopSource.clip = GetAudioClip(name);
		m_LoopSource.loop = true;
		m_LoopSource.Play();
	}

	public void SetPlayLoop(bool bPlay, string name = null)
	{
		if (bPlay)
			m_LoopSource.Play();
		else if (name == null || (m_LoopSource.clip != null && m_LoopSource.clip.name == name))
			m_LoopSource.Stop();
	}

	public void AllStop()
	{
		foreach (AudioSource channel in m_Channels)
			channel.Stop();
		m_LoopSource.Stop();
	}
}
