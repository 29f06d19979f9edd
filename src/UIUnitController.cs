/*
 * Drives the battle HUD's button-press flashes and the charge gauge for the special attack.
 * SetTheOneGage adds fill, slides a glow along the gauge, arms the button once fill reaches 0.33
 * and lights stack markers at 0.33, 0.66 and 0.99. The snap methods round fill down to the nearest
 * threshold, so charged levels survive a reset. StartTheOne checks the game state, tears down
 * running effects and hands off to SpecialAttackManager. Awake must run first, because the gauge
 * methods reuse the scale and width it caches.
 */
using UnityEngine;

public class UIUnitController : MonoBehaviour
{
	public static UIUnitController Instance;

	public GameObject	m_Effect_Button_Click_Left;
	public GameObject	m_Effect_Button_Click_Right;
	/// <summary>
	/// Each flag is paired with a countdown timer; SetButtonEffect sets both and Update clears the
	/// flag when its timer runs out.
	/// </summary>
	bool				bLeftClick;
	bool				bRightClick;
	float				fLeftClickTime;
	float				fRightClickTime;

	public GameObject	m_TheOne;
	public GameObject	m_TheOne_Touch;
	public Animation	m_AniTheOne;
	public UISprite		m_AniTheOneGage;
	public GameObject	m_TheOneGageEffect;
	/// <summary>
	/// Gauge width in local units, captured in Awake; multiplied by fill to place the glow, so a
	/// width of 200 at fill 0.5 puts it at x = 100.
	/// </summary>
	float				m_fTheOneGageEffect;
	/// <summary>
	/// Becomes true when SetTheOne arms the button, which stops SetTheOneGage from re-arming it on
	/// every call; only InitStartAniTheOneGage sets it back to false.
	/// </summary>
	bool				m_bTheOne;
	float				m_fTheOneSizeX;
	public GameObject	Button_TheOne;

	public GameObject	m_TheOneStack_1;
	public GameObject	m_TheOneStack_2;
	public GameObject	m_TheOneStack_3;
	public GameObject	m_TheOneStack_Max;

	void Awake()
	{
		Instance				= this;
		// Later methods restore the button to this width after its animation has changed the
		// scale.
		m_fTheOneSizeX			= m_TheOne.transform.localScale.x;
		m_fTheOneGageEffect		= m_AniTheOneGage.localSize.x;
	}

	// Update is called once per frame
	void Update()
	{
		if(bLeftClick == true)
		{
			// Unscaled time keeps the 0.25 s flash the same real length even while the time scale
			// is changed.
			fLeftClickTime -= Time.unscaledDeltaTime;
			if(fLeftClickTime <= 0)
			{
				bLeftClick = false;
				m_Effect_Button_Click_Left.SetActive(false);
			}
		}
		if(bRightClick == true)
		{
			fRightClickTime -= Time.unscaledDeltaTime;
			if(fRightClickTime <= 0)
			{
				bRightClick = false;
				m_Effect_Button_Click_Right.SetActive(false);
			}
		}
	}

	/// <summary>
	/// True flashes the left effect and false the right; calling again while a flash is showing
	/// restarts its 0.25 s timer.
	/// </summary>
	public void SetButtonEffect(bool bSet)
	{
		if(bSet == true)
		{
			fLeftClickTime = 0.25f;
			bLeftClick = true;
			m_Effect_Button_Click_Left.SetActive(true);
		}
		else
		{
			fRightClickTime = 0.25f;
			bRightClick = true;
			m_Effect_Button_Click_Right.SetActive(true);
		}
	}

	public void SetStartTheOneGage()
	{
		// Rounds fill down to a threshold, so 0.8 becomes 0.66; fill below 0.33 is left as it is.
		if(m_AniTheOneGage.fillAmount >= 0.99f)
		{
			m_AniTheOneGage.fillAmount = 1;
		}
		else if(m_AniTheOneGage.fillAmount >= 0.66f)
		{
			m_AniTheOneGage.fillAmount = 0.66f;
		}
		else if(m_AniTheOneGage.fillAmount >= 0.33f)
		{
			m_AniTheOneGage.fillAmount = 0.33f;
		}

		m_TheOneGageEffect.SetActive(false);
	}

	public void ClearTheOneStack()
	{
		m_TheOneStack_1.SetActive(false);
		m_TheOneStack_2.SetActive(false);
		m_TheOneStack_3.SetActive(false);
		m_TheOneStack_Max.SetActive(false);
	}
	public void SetTheOneStack()
	{
		// Clearing first lets a lower fill turn markers off: 0.33–0.66 lights one, 0.66–0.99
		// lights two, and 0.99 or more lights all three plus the max marker.
		ClearTheOneStack();
		if(m_AniTheOneGage.fillAmount >= 0.99f)
		{
			m_TheOneStack_1.SetActive(true);
			m_TheOneStack_2.SetActive(true);
			m_TheOneStack_3.SetActive(true);
			m_TheOneStack_Max.SetActive(true);
		}
		else if(m_AniTheOneGage.fillAmount >= 0.66f)
		{
			m_TheOneStack_1.SetActive(true);
			m_TheOneStack_2.SetActive(true);
		}
		else if(m_AniTheOneGage.fillAmount >= 0.33f)
		{
			m_TheOneStack_1.SetActive(true);
		}
	}

	public void SetTheOne()
	{
		// Below 0.33 nothing happens; at 0.99 or more fill is snapped to exactly 1 so the glow
		// check in SetTheOneGage keeps the glow hidden.
		if(m_AniTheOneGage.fillAmount >= 0.33f)
		{
			m_TheOne.transform.localScale = new Vector3(m_fTheOneSizeX, 1, 1);
			m_AniTheOne.Stop();
			m_AniTheOne.Play("TheOne_Button_Ani");

			if(m_AniTheOneGage.fillAmount >= 0.99f)
			{
				m_AniTheOneGage.fillAmount = 1;
				m_TheOneGageEffect.SetActive(false);
			}
			m_bTheOne = true;

			SetTheOneTouchActive(true);
		}
	}

	public void SetTheOneGage(float fNum)
	{
		// The gauge does not charge while the special is running, in the dagger, defender or bomb
		// rounds, or during a bonus round.
		if(SpecialAttackManager.Instance.IsTheOneActive == false &&
			GameMode.m_Mode != GameMode.eMode.DaggerRound &&
			GameMode.m_Mode != GameMode.eMode.DefenderRound &&
			GameMode.m_Mode != GameMode.eMode.BombRound &&
			BonusManager.IsActive == false)
		{
			{
				// Only the sign of fNum matters. Zero or a negative value adds nothing but still
				// moves the glow and refreshes the markers. With the default of 90 and a factor of
				// 1, each call adds 1/90, so 30 calls reach 0.33.
				if(fNum > 0)
				{
					float TheOneNum = 90;
					if(GameInfo.ClientVersion >= GameInfo.VersionTrainStance) TheOneNum = PlayerInfo.Instance.m_Stat.m_fTheOneNeedNumMob * 3;

					m_AniTheOneGage.fillAmount += 1.0f / TheOneNum * PlayerInfo.Instance.m_Stat.m_fTheOneGageFactor;
				}

				m_TheOneGageEffect.transform.localPosition = new Vector2(m_fTheOneGageEffect * m_AniTheOneGage.fillAmount, 0);
				// The glow is hidden at exactly 1 and turned on for any other positive fill; this
				// block never turns it off.
				if(m_AniTheOneGage.fillAmount > 0 && m_AniTheOneGage.fillAmount != 1)
				{
					m_TheOneGageEffect.SetActive(true);
				}

				// Arms the button on the first crossing of 0.33 only, guarded by m_bTheOne.
				if(m_AniTheOneGage.fillAmount >= 0.33f && m_bTheOne == false)
				{
					SetTheOne();
				}
				SetTheOneStack();
			}
		}
	}
	/// <summary>
	/// Skipped during a bonus round; otherwise it keeps whole charge levels and then refreshes the
	/// markers to match.
	/// </summary>
	public void ClearTheOneGage()
	{
		if(BonusManager.IsActive == false)
		{
			InitAniTheOneGage();

			SetTheOneStack();
		}
	}

	/// <summary>
	/// Full reset to an empty gauge, including the armed flag and the touch area.
	/// </summary>
	public void InitStartAniTheOneGage()
	{
		m_bTheOne							= false;
		m_AniTheOneGage.fillAmount			= 0;
		m_TheOneGageEffect.SetActive(false);

		SetTheOneTouchActive(false);

		m_TheOneGageEffect.transform.localPosition	= new Vector2(0, 0);

		ClearTheOneStack();
	}

	/// <summary>
	/// Like SetStartTheOneGage, but fill below 0.33 drops to 0 with the glow and touch area hidden,
	/// and the glow is moved to the new fill position.
	/// </summary>
	public void InitAniTheOneGage()
	{
		if(m_AniTheOneGage.fillAmount >= 0.99f)
		{
			m_AniTheOneGage.fillAmount = 1;
		}
		else if(m_AniTheOneGage.fillAmount >= 0.66f)
		{
			m_AniTheOneGage.fillAmount = 0.66f;
		}
		else if(m_AniTheOneGage.fillAmount >= 0.33f)
		{
			m_AniTheOneGage.fillAmount = 0.33f;
		}
		else
		{
			m_AniTheOneGage.fillAmount			= 0;
			m_TheOneGageEffect.SetActive(false);

			SetTheOneTouchActive(false);
		}

		m_TheOneGageEffect.transform.localPosition	= new Vector2(m_fTheOneGageEffect * m_AniTheOneGage.fillAmount, 0);
	}

	public void SetTheOneTouchActive(bool bSet)
	{
		m_TheOne_Touch.SetActive(bSet);
	}

	public void SetTheOneActive(bool bSet)
	{
		m_TheOne.SetActive(bSet);
		// Showing the button re-arms it through SetTheOne, which does nothing below 0.33; the
		// full-gauge animation replay below runs whether or not bSet is true.
		if(bSet) SetTheOne();

		if(m_AniTheOneGage.fillAmount == 1)
		{
			m_AniTheOne.Stop();
			m_AniTheOne.Play("TheOne_Button_Ani");
		}
	}

	public void StartTheOne()
	{
		// Every condition must hold: gauge at 0.33 or more, game started and not finished, hero
		// alive, and no bonus, brawl, glory or super skill in progress.
		if(SpecialAttackManager.Instance.IsTheOneActive == false &&
		   m_AniTheOneGage.fillAmount >= 0.33f &&
		   BonusManager.IsActive == false &&
		   GameManager.Instance.m_IsGameStart &&
		   GameManager.Instance.m_Hero.IsDeath == false &&
		   GameManager.Instance.GameFinished == false &&
		   BrawlController.IsBrawling == false &&
		   GameManager.Instance.m_bGlory == false &&
		   BonusManager.IsSetup == false &&	//보너스 라운드 준비 중엔 사용 불가
		   SkillManager.Instance.IsSuper == false &&
		   SkillManager.Instance.CheckOccupied(Skill.eActiveType.Super) == false)
		{
			//적들이 도망가는 중이면 멈춰라.
			if(GameManager.Instance.IsEnemyRunaway)
			{
				// While enemies are running away, the runaway setup flag and both iron-fist values
				// are zeroed before the special starts.
				if(GameManager.Instance.IsEnemyRunawaySetup)
				{
					GameManager.Instance.IsEnemyRunawaySetup = false;
				}

				if(GameManager.Instance.IronFistMove > 0 ||
				   SkillManager.Instance.IronFistTime > 0)
				{
					GameManager.Instance.IronFistMove  = 0;
					SkillManager.Instance.IronFistTime = 0;
				}
			}
			// Running effects, moving weapons, skills, slow motion and held weapons are all
			// cleared before SpecialAttackManager takes over. The markers are cleared here, but
			// the gauge fill is left unchanged.
			EffectManager.Instance.ClearEffectBackRay();
			StreamManager.Instance.ClearMovingWeapon();
			SkillManager.Instance.SkillCancel();

			TimeScaleManager.Instance.TimeSlowEnd();
			GameManager.Instance.m_Hero.DropAllWeapon();
			m_AniTheOne.Stop();
			m_TheOne.transform.localScale = new Vector3(m_fTheOneSizeX, 1, 1);
			SpecialAttackManager.Instance.StartTheOneActive();

			ClearTheOneStack();
		}
	}

	public void SetTheOneButtonActive(bool bSet)
	{
		Button_TheOne.SetActive(bSet);
	}
}
