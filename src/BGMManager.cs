/*
 * Keeps one persistent music player that finds a track by clip name in the inspector list and
 * plays it on one AudioSource, following the player's music-on setting. Game scripts call the
 * Set*BGM helpers, and every one of them goes through SetBGM. The volume calls measure against the
 * source's starting volume.
 */
using UnityEngine;

public class BGMManager : MonoBehaviour 
{
	public static BGMManager Instance = null;

	public AudioSource m_BGMAudioSource;
	public AudioClip[] m_bgms;
	public float m_fBGMInitVol = 1f;
	// Use this for initialization
	void Start () 
	{
		// When a second manager reaches Start it destroys itself, so the first manager and the
		// track it is playing survive the scene change.
		if( Instance != null )
		{
			Destroy( gameObject );
			return;
		}

		DontDestroyOnLoad( gameObject );

		Instance = this;
		// The inspector volume is saved before any muting, so it can be restored when a caller
		// passes 1.
		m_fBGMInitVol = m_BGMAudioSource.volume;
		m_BGMAudioSource.volume = PlayerInfo.Instance.isBGSoundOn? m_fBGMInitVol:0;
	}

	public void SetBGMContorl(float fvolume) {
		if( PlayerInfo.Instance.isBGSoundOn == false )
			return;
		
		// Exactly 1 means "default" and maps to the saved starting volume. For example, with a
		// start volume of 0.6, fvolume 1 gives 0.6, while 0.3 is used as it is.
		float vol = fvolume == 1.0f ? m_fBGMInitVol: fvolume;
		m_BGMAudioSource.volume =  vol;
	}

	public void SetBGM(string name, bool restartBGM = false)
	{
		AudioClip bgm = GetAudioClip(name);

		// Without restartBGM, asking for the track already loaded leaves it playing without a
		// break.
		if( restartBGM || m_BGMAudioSource.clip != bgm) 
		{
			m_BGMAudioSource.Stop();
			m_BGMAudioSource.clip = bgm;
			m_BGMAudioSource.Play();
		}
	}

	public void SetLobbyBGM()  
	{
		SetBGM ("title.old");
	}

	public void SetResultBGM(bool win)  
	{
		if(win)  {
			SetBGM ("Result_Clear_Bgm");
		}
		else {
			SetBGM ("Result_Fail_BGM");
		}
	}


	public void SetInGameBGM() 
	{
		string bgm;

		//stage random mode 
		if (GameMode.GameModeSet == 1) 
		{
			if (BonusManager.IsActive) {
				bgm = "bonus1";
			}
            else
			{
                string[] clips = new string[]{   "music1"            ,
                                                 "music2"            ,
                                                 "music4"            ,
                                                 "music5"            ,
                                                 "music6"            ,
                                                 "music7"            ,
                                                 "music8"           };
                // Random.Range with int bounds leaves out the upper end, so the index runs from 0
                // to Length-1.
                bgm = clips[Random.Range(0, clips.Length)];
            }
		}else {
			switch (GameMode.m_Mode)
			{
			case GameMode.eMode.BossRound:		bgm = "boss";			break;
			case GameMode.eMode.BossRound_Raid:	bgm = "boss";			break;
			case GameMode.eMode.RetroFilmRound:	bgm = "sepia";			break;
			case GameMode.eMode.LightSwordRound:bgm = "bonus1";			break;
			case GameMode.eMode.NunchakuRound:	bgm = "bonus1";			break;
			case GameMode.eMode.DefenderRound:	bgm = "music6";			break;
			case GameMode.eMode.DaggerRound:	bgm = "music6";			break;
			case GameMode.eMode.BombRound:		bgm = "music6";			break;
			// Modes without a fixed track draw from a list that leaves out music6, which the cases
			// above give to certain round types.
			default:
				string[] clips = new string[]{
					"music1",
					"music2",
					"music4",
					"music5",
					"music7",
					"music8",
				};
				bgm = clips[Random.Range(0, clips.Length)];
				break;
			}
		}

		SetBGM(bgm);
	}

	private AudioClip GetAudioClip (string name)
	{
		// Returns null when no clip in m_bgms has exactly that name.
		return System.Array.Find ( m_bgms , (bgm) => {
			return bgm.name == name;
		});
	}

	public void SetBonusBGM() 
	{
		SetBGM("bonus1");
	}

	public void SetVolume(float value)
	{
		// Unlike SetBGMContorl, this ignores the music-on setting.
		m_BGMAudioSource.volume = value == 1.0f? m_fBGMInitVol : value;
	}
}
