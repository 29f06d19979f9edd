/*
 * Runs fever mode in two stages. Setup clears enemies, blocks skills and fades to black. When
 * Update's countdown ends, StartFever fades back in, turns on special and retro modes and spawns
 * one enemy. After Config.feverTime real seconds, Update forces a hit on one foe, and EndFever
 * restores normal play. Flags and timers are static, so every instance shares them.
 */
using UnityEngine;

public class FeverManager : MonoBehaviour
{

	public static FeverManager Instance;
	
	private static bool  m_bFever = false;

	private static bool  m_bFeverTime = false;

	private static bool m_bSpecialFever = false;
	private static float m_fFeverCount = 0;
	private int m_Life = 0;

	//格鬥中斷次數.
	private int m_iActivePoint = 0;

	//格鬥中斷最大次數.
	private int m_iActivePointMax = 150;

	private int m_LifeMax = 3;

	//狂歡時間最大數.
	private static float m_FeverSetupTimeMax = 1f;

	//狂歡時間累計.
	private static float m_fFeverSetupTime = 0;

	
	//狂歡爆發時間累計.
	private static float m_fFeverTime = 0;

	//特殊狂歡數值.
	private static float m_fSpecialFeverValue = 0.2f;

	//狂歡復歸次數.
	private static int m_iFeverBackNum = 0;

	public static bool IsActive { get { return m_bFever; } }

	public static bool IsSetup { get { return m_fFeverSetupTime > 0; } }

		
    public static float SetupTime { get { return m_fFeverSetupTime; } }

	public int Life { get { return m_Life; } }

	public bool LifeFull { get { return m_Life == m_LifeMax; } }

	public int ActivePoint { get { return m_iActivePoint; } }
	

	/// <summary>
	/// Instance stays null until this Start runs.
	/// </summary>
	private void Start()
	{
		Instance = this;
	}

    private void Update()
	{
		if (IsSetup)
		{
			// The setup countdown uses scaled time, so it stretches under slow motion; the fever
			// countdown below uses unscaled time.
			m_fFeverSetupTime -= Time.deltaTime;
			if (m_fFeverSetupTime < 0)
			{
				// Example: Setup sets 1 s. Once the countdown passes below zero it is clamped to
				// 0, IsSetup turns false, and StartFever runs exactly once.
				m_fFeverSetupTime = 0;
                StartFever();
			} 
		} 
		
		if(m_bFeverTime)
		{
			m_fFeverTime -=  Time.unscaledDeltaTime;
			if (m_fFeverTime <= 0)
			{
				m_bFeverTime = false;
				// Only one target is hit: the current brawler if there is one, otherwise the first
				// Enemy in the stream list, which is first reset to Normal type.
				if(BrawlController.Instance.Brawler != null)
				{
					BrawlController.Instance.Brawler.Life = 1f;
					BrawlController.Instance.Brawler.GetHit(GameManager.Instance.m_Hero);
				}
				else
				{
					foreach (var item in StreamManager.Instance.GetEnemyList()) 
					{
						var _Enemy = item as Enemy;
						if(_Enemy != null)
						{
							_Enemy.Life = 1f;
							_Enemy.EnemyType = Enemy.eEnemyType.Normal;
							_Enemy.GetHit(GameManager.Instance.m_Hero);
							break;
						}
					}
				}
				EndFever();
			}
		}
	}

	public void Setup()
	{
		// The fade runs over the same time as the countdown, so the screen is fully black when
		// StartFever fires.
		m_fFeverSetupTime = m_FeverSetupTimeMax;
		
		GameManager.Instance.StartEnemyRunawaySetup();
		GameManager.Instance.Enemy_Clear();
		
		BackgroundManager.Instance.SetFadeBlack(0f, 1f, m_FeverSetupTimeMax, true);
		
		SkillManager.Instance.SetSkillUse(false);
	}

	public void StartFever()
	{
		m_bFever = true;
		m_bFeverTime = true;
		
		// Read once here, so changing Config during fever has no effect until the next start.
		m_fFeverTime = Config.Instance.feverTime;
		
		//消除光幕.
		BackgroundManager.Instance.SetFadeBlack(1f, 0f, 1f, false);
		
		GameManager.Instance.SetSpecialMode(true, true, true);
		
		GameManager.Instance.m_Hero.DropAllWeapon();

		EffectManager.Instance.SetRetroMode(true);

		if(GameMode.GameModeSet == 1)
		{
			GameManager.Instance.OnBonusMode(true);
		}
		
		//判斷是否有特別的狂歡可以執行
		m_bSpecialFever = CheckSpecialFever();
		
		StreamManager.Instance.CreateEnemy(1, 0);
	}

	public void EndFever()
	{
		StreamManager.Instance.SetStreamAttackDelay(Config.Instance.streamAttackDelay);
		m_bFever = false;
		GameManager.Instance.SetSpecialMode(false, true, false);
		GameManager.Instance.m_Hero.DropAllWeapon();
		GameManager.Instance.m_Hero.CurColor = Color.white;
		StreamManager.Instance.Speed = 0;

		EffectManager.Instance.SetRetroMode(false);
		
		GameManager.Instance.m_Hero.Heal(0.5f, true);

		SkillManager.Instance.SetSkillUse(true);
	}

	public void SetFeverPoint()
	{
		float fPustRemainder = GameManager.Instance.m_iComboCount - Config.Instance.feverMaxCount * m_fFeverCount;
		float fPoint = fPustRemainder / Config.Instance.feverMaxCount;
	}
	
	//確定是否可以行動.
	public bool CheckActive()
	{
		return false;
	}

	public void Reset()
	{
		// Only the fever count is cleared; the timers and fever flags keep their values.
		m_fFeverCount = 0;
	}

	//判斷是否為特殊狂歡.
	public bool CheckSpecialFever()
	{
		//獲得HP小於設定時.
		bool bRet = false;
		// Example: with the threshold at 0.2, a life bar of 0.15 or exactly 0.2 makes the fever
		// special, while 0.25 does not.
		if(GameManager.Instance.m_Hero.fHeroLifeBarValue <= m_fSpecialFeverValue)
		{
			bRet = true;
		}
		
		return bRet;
	}

	public void AddMoney()
	{
		int iValue = 0;
		if(m_bSpecialFever) iValue *= 2;
		PlayerInfo.Instance.AddMoney(iValue);
	}
}
