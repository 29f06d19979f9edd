/*
 * Detects the two combo-triggered special modes from the hero's hits, runs them and pays out their
 * score. CheckActive passes each hit on an enemy to CheckSmashActive and then to
 * CheckTheOneActive. A run of hits inside a time window starts Smash_Begin or TheOne_Begin, which
 * stop the stream and switch special mode on. Update counts the windows and the running mode's
 * timer down in unscaled time and drives the gauge fills. The One ends through CheckTheOneEnd,
 * when its enemy count runs out or on timeout, and Smash ends through SmashClear, which scores the
 * held target via SpecialAttackReward.
 */
using UnityEngine;
using System;
public class SpecialAttackManager : MonoBehaviour
{
	public enum eType
	{
		Smash  = 0,
		FreeAttack,
		TheOne
	}

	/// <summary>
	/// Last hit direction for The One's combo; eDirection.Max marks that no previous hit is stored.
	/// </summary>
	private Unit.eDirection m_Direction;
	private Unit.eDirection m_SmashDirection;
	public float m_fAssaultHitCount;

	public float m_fTheOneStartTime;
	public int m_iTheOneStartCount;
	/// <summary>
	/// Hits needed for The One: six, each in a different direction from the one before, within the
	/// 3 second window.
	/// </summary>
	private int m_iTheOneCheckCount = 6;
	public int m_iTheOneEnemies;
	public int m_iTheOneEnemiesMin = 5;
	public int m_iTheOneCooldown;
	public int m_iTheOneCooldownMax = 10;
	public float m_fTheOneTime;
	public float m_fTheOneTimeMax;

	public float m_fSmashStartTime;
	public int m_iSmashStartCount;
	/// <summary>
	/// Hits needed for Smash: seven in the same direction within the 5 second window.
	/// </summary>
	private int m_iSmashCheckCount = 7;
	public float m_fSmashTime;

	public bool IsTheOneActive;
	public bool IsSmashActive;

    public static SpecialAttackManager Instance;

    SpriteRenderer m_Renderer;

	public eType m_Type;

	public float m_fAttDelay;
	public bool bShowTheOneArrow = true;
 
    // Use this for initialization
	void Start ()
	{
        Instance = this;
    }

	void Update ()
	{
	    // These timers use unscaled time, so Time.timeScale changes do not stretch them, and each
	    // stops once it has gone below zero.
	    if(0 <= m_fTheOneStartTime)
	    	m_fTheOneStartTime -= Time.unscaledDeltaTime;
	    if(0 <= m_fSmashStartTime)
	    	m_fSmashStartTime -= Time.unscaledDeltaTime;

	    if( 0 <= m_fAttDelay )
	    	m_fAttDelay -= Time.unscaledDeltaTime;

	    if(IsTheOneActive && (0 < m_fTheOneTime))
	    {
	    	m_fTheOneTime -= Util.SafeRealTime();
	    	// Remaining time over the starting maximum; for example, 4 s left of a 6 s maximum
	    	// starts the bars at about 0.67.
	    	float fFill = m_fTheOneTime / m_fTheOneTimeMax;
	    	UITheOne.Instance.m_TheOneArrow_Bar.fillAmount = fFill;
            UIUnitController.Instance.m_AniTheOneGage.fillAmount = fFill;

	    	// On timeout, zeroing the enemy count first makes CheckTheOneEnd take its teardown
	    	// branch instead of just decrementing.
	    	if(m_fTheOneTime <= 0)
	    	{
				m_iTheOneEnemies = 0;
				GameManager.Instance.SetEnemyAllSelect(false);
				CheckTheOneEnd();
	    	}

			// 적 체크 - 더 이상 적이 존재 않을 경우 UI 표기
			ShowTheOneUI();
	    }

	    if(IsSmashActive && (0 < m_fSmashTime))
	    {
	    	m_fSmashTime -= Time.unscaledDeltaTime;
	    	// The divisor 5 matches the duration set in Smash_Begin, so the shared bar drains from
	    	// 1 to 0.
	    	UITheOne.Instance.m_TheOneArrow_Bar.fillAmount = m_fSmashTime / 5f;
	    	if(m_fSmashTime <= 0)
	    	{
	    		SmashClear();
				UIGuide_Smash.Instance.SmashClear();
	    	}
	    }
	}

	/// <summary>
	/// For FreeAttack the passed score is replaced by the Boss or Brawler table score; for example,
	/// 100 points with m_fAssaultHitCount 4 and a factor of 0.5 adds 200. The One multiplies the
	/// passed score by its factor, and Smash adds it unchanged.
	/// </summary>
	public void SpecialAttackReward(eType Type, int iEnemyScore = 0)
	{
		switch(Type)
		{
		case eType.FreeAttack:
			if( BossManager.IsActive )
			{
				iEnemyScore = GameInfo.GetScore("Boss", 1==GameMode.GameModeSet);
			}
			else
			{
				iEnemyScore = GameInfo.GetScore("Brawler", 1==GameMode.GameModeSet);
			}
			RewardManager.Instance.AddOriginScore((iEnemyScore) * ( m_fAssaultHitCount * Config.Instance.scpecialFreeAttackFactor));
			RewardManager.Instance.AddBonusFactor(PlayerInfo.Instance.m_Stat.m_fFreeheatPointFactor);
            break;
		case eType.TheOne:
			RewardManager.Instance.AddOriginScore(iEnemyScore * Config.Instance.scpecialTheOneFactor);
            break;
		case eType.Smash:
			RewardManager.Instance.AddOriginScore(iEnemyScore);
            break;
		}
	}

	public void Clear()
	{
		m_fAssaultHitCount = 0;
	}

	/// <summary>
	/// True only when no special is running, no bonus or fever phase is set up or active, the hero
	/// permits a special, neither GreyOut nor super is in effect, and the stream holds no ball.
	/// </summary>
	public bool IsSpecialActive()
	{
		return GetActive()
			&& !BonusManager.IsSetup
			&& !BonusManager.IsActive
			&& !FeverManager.IsActive
			&& GameManager.Instance.m_Hero.IsSpecialAttack()
			&& !SkillManager.Instance.CheckOccupied("GreyOut")
			&& !SkillManager.Instance.IsSuper
			&& null == StreamManager.Instance.GetBall
			;
	}

	/// <summary>
	/// Counts alternating hits: repeating the last direction restarts the 3 second window at count
	/// 1, and a change adds one. For example, L,R,L,R,L,R reaches 6 and starts The One if all six
	/// land within 3 seconds of the window start, while L,L drops back to 1.
	/// </summary>
	public void CheckTheOneActive(Unit.eDirection dir)
	{
		if(IsSpecialActive())
		{
			if(Unit.eDirection.Max == m_Direction)
			{
				m_Direction = dir;
				m_fTheOneStartTime = 3f;
				m_iTheOneStartCount++;
			}
			else
			{
				if( m_Direction == dir)
				{
					m_fTheOneStartTime = 3f;
					m_iTheOneStartCount = 1;
				}
				else
					m_iTheOneStartCount++;
				m_Direction = dir;
			}

		    if(m_iTheOneStartCount >= m_iTheOneCheckCount && m_fTheOneStartTime > 0)
		    {
		    	StartTheOneActive();
		    }
        }
	}

	/// <summary>
	/// Counts the live Enemy units at the start. Each later CheckTheOneEnd call removes one, so
	/// this is how many calls end the mode early.
	/// </summary>
	public void StartTheOneActive()
	{
		// 적을 셋팅하고
		m_iTheOneEnemies = 0;
		foreach(Unit pUnit in StreamManager.Instance.GetEnemyList())
		{
			Enemy pEnemy = pUnit as Enemy;
			if(null != pEnemy 
				&& false == pEnemy.IsDeath
				)
			{
				m_iTheOneEnemies++;
			}
		}

		TheOne_Begin();
	}

	void TheOne_Begin()
	{
		IsTheOneActive = true;
		m_iTheOneStartCount = 0;

		GameManager.Instance.SetStreamStop(true);
		GameManager.Instance.SetSpecialMode(true, true, false );
		// 히어로의 스로우 무기가 있으면 드랍시켜준다.
		GameManager.Instance.m_Hero.DropThrowWeapon();

		GameManager.Instance.SetEnemyAllSelect(true);

		// 백그라운드 
		BackgroundManager.Instance.SetTheOne(true);

		// The gauge fill picks a tier at 0.99, 0.66 or 0.33. Each tier pairs a run time with a bar
		// maximum so the bar starts near 1, 0.67 or 0.33, and the stat-based branch keeps the same
		// ratios. Both values are scaled by one time factor.
		float fFill = UIUnitController.Instance.m_AniTheOneGage.fillAmount;

		float fTime = 3f;
		float fMaxOneSecTime = 0f;

        if (GameInfo.ClientVersion >= GameInfo.VersionTrainStance)
        {
            if (fFill >= 0.99f)
            {
                fTime = PlayerInfo.Instance.m_Stat.m_fTheOneTime3;
                fMaxOneSecTime = fTime;
            }
            else if (fFill >= 0.66f)
            {
                fTime = PlayerInfo.Instance.m_Stat.m_fTheOneTime2;
                fMaxOneSecTime = fTime * 1.5f;
            }
            else if (fFill >= 0.33f)
            {
                fTime = PlayerInfo.Instance.m_Stat.m_fTheOneTime1;
                fMaxOneSecTime = fTime * 3f;
            }
        }
        else
        {
            if (fFill >= 0.99f)
            {
                fTime = 5f;
                fMaxOneSecTime = 5f;
            }
            else if (fFill >= 0.66f)
            {
                fTime = 4f;
                fMaxOneSecTime = 6f;
            }
            else if (fFill >= 0.33f)
            {
                fTime = 3f;
                fMaxOneSecTime = 9f;
            }
        }

        UIUnitController.Instance.SetStartTheOneGage();

        m_fTheOneTime = fTime * PlayerInfo.Instance.m_Stat.m_fTimeFactor;
        m_fTheOneTimeMax = fMaxOneSecTime * PlayerInfo.Instance.m_Stat.m_fTimeFactor;
		SoundManager.Instance.PlayLoopSingleSound("theone_loop");

        //BGM + 
        BGMManager.Instance.SetBGMContorl(0f);

        SetbShowTheOneArrow(true);
        DropObjManager.Instance.SetupTheOne(true);
		UIInGame_SlotManager.Instance.SetSlotActive(true);
    }

	public void SetbShowTheOneArrow(bool bSet)
    {
		bShowTheOneArrow = bSet;
    }

    /// <summary>
    /// Runs every frame during The One, but bShowTheOneArrow latches it. The arrow is set once, on
    /// the first frame either IsEnemyApproach query returns zero, and stays until TheOne_Begin or
    /// the teardown re-enables the flag.
    /// </summary>
    public void ShowTheOneUI()
	{	// 스페셜 진행중일 경우 
		// 화면 앞에 적이 없으면
		if( IsTheOneActive && bShowTheOneArrow )
		{
			// UI 표기
			if(0 == GameManager.Instance.IsEnemyApproach(true))
			{
				UITheOne.Instance.SetTheOneArrowobj(false);
				SetbShowTheOneArrow(false);
			}
			// 화면 뒤에 적이 없다면
			else if(0 == GameManager.Instance.IsEnemyApproach(false))
			{	
				// UI 표기
				UITheOne.Instance.SetTheOneArrowobj(true);
				SetbShowTheOneArrow(false);
			}
        }

	}

	/// <summary>
	/// With enemies left, each call takes one off. Reaching zero goes through StopTheOne, which
	/// calls back here with zero to run the teardown; for example, with 3 enemies the third call
	/// ends the mode.
	/// </summary>
	public void CheckTheOneEnd()
	{
		if( m_iTheOneEnemies > 0)
		{
			m_iTheOneEnemies--;
			UITheOne.Instance.SetTheOneArrowobjActive(false);

			if( m_iTheOneEnemies <= 0 )
			{
				StopTheOne();
			}
		}
		else
		{
			UITheOne.Instance.Clear_UITheOne();
			IsTheOneActive = false;
			m_iTheOneStartCount = 0;
			m_iTheOneCooldown = 0;
			
			SoundManager.Instance.SetPlayLoop(false);

			//BGM + 
			BGMManager.Instance.SetBGMContorl(1f);
			
			BackgroundManager.Instance.SetTheOne(false);

            UITheOne.Instance.SetTheOneArrowobjActive(false);
			SetbShowTheOneArrow(true);
	
			GameManager.Instance.SetSpecialMode(false, true, false );
			GameManager.Instance.SetStreamStop(false);
			StreamManager.Instance.SetStreamAttackDelay(Config.Instance.streamAttackDelay);
			UIUnitController.Instance.InitStartAniTheOneGage();

			UIInGame_SlotManager.Instance.SetSlotActive(false);
			DropObjManager.Instance.SetupTheOne(false);
        }
    }

	public void StopTheOne()
	{
		if(IsTheOneActive)
		{
			m_fTheOneTime = 0f;
			m_iTheOneEnemies = 0;
			GameManager.Instance.SetEnemyAllSelect(false);
			CheckTheOneEnd();
		}
	}


	// 스매시로 갈 것인가 호출
	public void CheckActive(Unit.eDirection dir, Unit target)
	{
		// Non-enemy targets are ignored. Smash is checked first, so a hit that starts a Smash
		// makes GetActive false and the following The One check does nothing.
		Enemy pEnemy = target as Enemy;
		if(null != pEnemy)
		{
			CheckSmashActive(dir, target);
			CheckTheOneActive(dir);
		}
	}

	/// <summary>
	/// Reverses The One's rule: a new direction restarts the 5 second window at count 1, and the
	/// same direction adds one. Seven same-direction hits start a Smash on the hit target.
	/// </summary>
	public void CheckSmashActive(Unit.eDirection dir, Unit target)
	{
		if(IsSpecialActive())
		{
			if(Unit.eDirection.Max == m_SmashDirection)
			{
				m_SmashDirection = dir;
				m_fSmashStartTime = 5f;
				m_iSmashStartCount++;
			}
			else
			{
				if( m_SmashDirection != dir)
				{
					m_fSmashStartTime = 5f;
					m_iSmashStartCount = 1;
				}
				else
					m_iSmashStartCount++;
				m_SmashDirection = dir;
			}

		    if(m_iSmashStartCount >= m_iSmashCheckCount && m_fSmashStartTime > 0)
		    {
		    	// 스매시 공격 활성화
				m_fAttDelay = 1f;
				
				Enemy pEnemy = target as Enemy;
		    	Smash_Begin(pEnemy);
		    }
        }
	}

	/// <summary>
	/// The target is held in the hero's temp_AssaultTaget, and SmashClear later reads it from there
	/// for scoring.
	/// </summary>
	public void Smash_Begin(Enemy target)
	{
		IsSmashActive = true;
		m_fSmashTime = 5f;
		m_iSmashStartCount = 0;

		GameManager.Instance.SetStreamStop(true);
		GameManager.Instance.SetSpecialMode(true, true, false );

		int iCount = 0;

		iCount = UnityEngine.Random.Range(1, 5);
		target.m_AniController.SetFatalityAnimation(Character.eFatalityType.Assault);
		target.DropAllWeapon();

        GameManager.Instance.m_Hero.temp_AssaultTaget = target;
		GameManager.Instance.m_Hero.m_IsFatalityActive = true; 

		GameManager.Instance.m_Hero.m_IsFatalityNo_Slow = true;
		GameManager.Instance.m_Hero.m_FatalityType = Character.eFatalityType.SpecialAttackSmash;
		
		TimeScaleManager.Instance.SetZoomForAssault();

		UIGuide_Smash.Instance.StartSmash();
    }

	/// <summary>
	/// Ends a Smash from the Update timeout or from SmashAttack. The table score is raised by
	/// m_fSmashVector and truncated, so 200 with 0.5 gives 300. Clearing temp_AssaultTaget means a
	/// later call pays nothing.
	/// </summary>
	public void SmashClear()
	{
		IsSmashActive = false;
		m_fSmashTime = 0;
		m_iSmashStartCount = 0;

		Enemy pEnemy = GameManager.Instance.m_Hero.temp_AssaultTaget as Enemy;
		if(null != pEnemy)
        {
			pEnemy.CurColor = pEnemy.BaseColor;

			EffectManager.Instance.SetEffectDelayStrikeWave(pEnemy.m_HitPosition);
			pEnemy.AssaultRigidbody_effect(); // Rigidbody 켜주기
			
			int iScore = 0;
			iScore = GameInfo.GetScore(pEnemy.EnemyType.ToString(), 1==GameMode.GameModeSet);
			
			if( 0 != UIGuide_Smash.Instance.m_fSmashVector )
			{
				iScore = iScore + (int)(iScore*UIGuide_Smash.Instance.m_fSmashVector);
			}
			SpecialAttackReward(eType.Smash, iScore);
		}
		
		GameManager.Instance.SetSpecialMode(false, true, false );
		GameManager.Instance.SetStreamStop(false);
		TimeScaleManager.Instance.SetZoomEffect(false, 0f, 0f);
		GameManager.Instance.m_Hero.m_IsFatalityActive = false; 
		GameManager.Instance.m_Hero.m_iAssaultHitCount = 0;
		GameManager.Instance.m_Hero.temp_AssaultTaget = null;
	}
	/// <summary>
	/// Shakes for 0.3 s and picks attack style 1 to 4, since the int Range upper bound is
	/// exclusive, then ends the Smash at once.
	/// </summary>
	public void SmashAttack()
	{
		float fTime = 0.3f;
		float fSpace = 0.3f;
		TimeScaleManager.Instance.SetShake(fTime, new Vector2(fSpace,fSpace));

		int iAniStyle = 0;

		iAniStyle = UnityEngine.Random.Range(1, 5);
		GameManager.Instance.m_Hero.m_AniController.SetAttackAnimation(GameManager.Instance.m_Hero.AttackStyle, iAniStyle);

		EffectManager.Instance.SetEffectAttack(this.gameObject.tag, GameManager.Instance.m_Hero.m_AttackPosition, GameManager.Instance.m_Hero.IsDirectionLeft, false);	

		GameManager.Instance.m_Hero.m_IsStyleHitActive = true;
		SmashClear();
	}

	/// <summary>
	/// True means idle: neither mode is running.
	/// </summary>
	public bool GetActive()
	{
		return ( !IsTheOneActive && !IsSmashActive );
	}

	/// <summary>
	/// Resets both combo counts but not the stored directions or windows.
	/// </summary>
	public void AttackCountClear()
	{
		m_iSmashStartCount = 0;
		m_iTheOneStartCount = 0;
	}
}
