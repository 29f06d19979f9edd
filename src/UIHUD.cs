/*
 * Refreshes the in-game HUD every frame: the score and money labels, the kill counter, and either
 * the stage layout or the boss layout, chosen by game mode. The stage layout is the player life
 * bar, with an optional HP-up segment, plus the fever bar; the boss layout is the hero and boss
 * life bars. SetActive sizes the life bars and must run before SetLifeBar and SetLifeBarEffect,
 * which read the pixel sizes it stores; OnEnable calls it. In speed mode the countdown label
 * pulses at 30 and 10 seconds, then blinks between white and red through an iTween value loop that
 * calls UpdateColor and CompleteChangeColor by name.
 */
using UnityEngine;
using System.Collections;

public class UIHUD : MonoBehaviour
{
	public UIHUD_RankScore m_UIHUD_RankScore;

	public Animator m_AnimatorSpeedMode;
	public UILabel m_LabelScore;
	public UILabel m_LabelMoney;
	public UILabel m_KillCount;
	public GameObject m_timeUI;
	public UILabel m_Time;
	public UILabel m_TimeEffectLabel;
	public UILabel m_Wave;
	private int m_WaveIndex = 0;
	public UISprite m_LifeBar;							//플레이어 HP 게이지
	public UISprite m_BossLifeBar;						//보스 HP 게이지 
	public UISprite m_BossLifeBar_Hero;					//주인공 보스 HP 게이지	
	public UISprite m_FeverBar;
	public UISprite m_LifeBarBG;						//플레이어 HP Size 변경을 위한 BackGround
	
	public UISprite	m_LifeBarItem;						//HP 아이템 게이지
	
	public GameObject m_HPGageBG;
	public GameObject m_HPPoisonGageBg;
	
	public static UIHUD Instance;
	
	public UILabel m_UseingItem;
	
	public GameObject m_KillCount_Obj;
	public GameObject m_FeverBarEffect;

	public GameObject m_LifeBarEffect;
	public GameObject m_BossLifeBarEffect;
	public GameObject m_BossLifeBarEffec_Hero;
	public GameObject m_StageBar_obj;
	public GameObject m_BossBar_obj;
	
	public GameObject m_WarningEffect;
	public UITexture m_WarningTexture;
	
	private TweenScale m_bonusTween;

	/// <summary>
	/// Full pixel width of the fever bar, read in Start; effect markers are placed at this width
	/// times the fill amount.
	/// </summary>
	public float m_fFeverBarEffect;
	private float m_fLifeBarEffect;

	/// <summary>
	/// Full widths for the boss markers. The hero's is stored negative, so its marker sits at minus
	/// the width when full and moves toward 0 as the bar empties.
	/// </summary>
	private float m_fBossLifeBarEffect;
	private float m_fBossLifeBarEffec_Hero;

	/// <summary>
	/// Pixel widths set by SetActive: the whole life bar and the HP-up segment at its right end.
	/// </summary>
	private int iTotal_LifeSize;
	private int iHPItemsize;
	private float m_fBossLife = 0f;
	/// <summary>
	/// Boss bars are updated only while this is true; SetActive(false) sets it and ClearBossLifeBar
	/// clears it.
	/// </summary>
	private bool m_bRefresh = false;
	
	private int prevActivePoint = -1;
	private int prevRemainTime = -1;
	

	
	/// <summary>
	/// Pixels per life point on the life bar.
	/// </summary>
	private float fHP1Size = 0.7f;
	
	private void Start ()
	{
		Instance = this;
		if(UIManager.Instance != null)
		{
			UIManager.Instance.m_InGame_HUD = gameObject;	
		}
	
		m_fFeverBarEffect = m_FeverBar.localSize.x;

		if (GameInfo.ClientVersion >= GameInfo.VersionPoisonEnemy)
		{
			PlayerInfo.Instance.IsPoisonHero = false;
		}
	}

	void OnEnable()
	{
		SetActive(GameMode.m_Mode != GameMode.eMode.BossRound && GameMode.m_Mode != GameMode.eMode.BossRound_Raid);

		// With the infinity tower version and GameModeSet 2, the score, money and fever panels are
		// hidden and the rank panel shows the floor; otherwise they show only when GameModeSet is
		// 1.
		if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower && GameMode.GameModeSet == 2)
		{
			m_FeverBar.transform.parent.parent.gameObject.SetActive(false);
			m_LabelScore.transform.parent.gameObject.SetActive(false);
            m_LabelMoney.transform.parent.gameObject.SetActive(false);
			m_UIHUD_RankScore.SetInfinityFloor();

		}
		else
		{
			bool infinity = (1 == GameMode.GameModeSet);
			m_FeverBar.transform.parent.parent.gameObject.SetActive(infinity);
			m_LabelScore.transform.parent.gameObject.SetActive(infinity);
			m_LabelMoney.transform.parent.gameObject.SetActive(infinity);
		}

		m_timeUI.SetActive( GameMode.m_Mode == GameMode.eMode.SpeedRound);
		
		// Resets the blink state so a new round starts with a white timer.
		colorValue = 1f;
		isCurrRed = false;
		m_Time.color = Color.white;

		InitSpeedMode();
	}

	public void SetInfinityTowerUI()
	{
		SetActive(GameMode.m_Mode != GameMode.eMode.BossRound && GameMode.m_Mode != GameMode.eMode.BossRound_Raid);

		m_timeUI.SetActive( GameMode.m_Mode == GameMode.eMode.SpeedRound);
		
		colorValue = 1f;
		isCurrRed = false;
		m_Time.color = Color.white;
	}

	/// <summary>
	/// One-shot flags so each warning pulse and the blink loop start only once per countdown;
	/// InitSpeedMode clears them.
	/// </summary>
	bool isWarningAniPlayed30 = false;
	bool isWarningAniPlayed10 = false;
	bool isChangeColorStart = false;
	void InitSpeedMode()
    {
		isWarningAniPlayed30 = false;
		isWarningAniPlayed10 = false;
		isChangeColorStart = false;
	}

	private void Update()
	{
		if (GameManager.Instance == null)
			return;

		// The infinity tower lobby hides score and money. Otherwise they are re-shown when
		// GameModeSet is 1 and formatted with thousands separators, so 1234567 shows as 1,234,567.
		if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower && UI_InfinityTower_Lobby.Instance != null && UI_InfinityTower_Lobby.Instance.InfinityTowerLobby)
		{
			m_LabelScore.transform.parent.gameObject.SetActive(false);
			m_LabelMoney.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			if (GameMode.GameModeSet == 1 && !m_LabelScore.transform.parent.gameObject.activeSelf)
			{
				m_LabelScore.transform.parent.gameObject.SetActive(true);
				m_LabelMoney.transform.parent.gameObject.SetActive(true);
			}
			m_LabelScore.text = string.Format("{0:#,##0}", RewardManager.Instance.RewardScore);
			// Money is shown divided by 1000.
			m_LabelMoney.text = string.Format("{0:#,##0}", RewardManager.Instance.RewardMoney / 1000);
		}
		
		SetKillCountLable();

		if (m_WaveIndex != Config.Instance.wave + 1)
		{
			m_WaveIndex = Config.Instance.wave + 1;
		}
		
		if(GameMode.m_Mode != GameMode.eMode.BossRound && GameMode.m_Mode != GameMode.eMode.BossRound_Raid)
		{
			SetLifeBar();
			SetLifeBarEffect();
			
			int iLeftCount = 0;
			
			// The remaining count comes from dropped objects in smash mode and from enemies
			// otherwise, and is clamped at 0.
			if(GameMode.m_Mode == GameMode.eMode.SmashRound)
			{
				iLeftCount = StreamManager.Instance.DropObjMax - GameManager.Instance.KillCount;
			}
			else
			{
				iLeftCount = StreamManager.Instance.EnemyMax - GameManager.Instance.KillCount;
			}
			
			if( iLeftCount < 0)
				iLeftCount = 0;
			

			if(!BonusManager.IsActive && GameMode.GameModeSet == 1)
			{
				// Fill is the fraction of enemies killed: 30 kills of 60 gives 0.5, which on a
				// 200-pixel bar puts the effect at x = 100. This is skipped while a bonus is
				// active, because FeverBarEffect drives the bar then.
				m_FeverBar.fillAmount = (float) GameManager.Instance.KillCount /(float) StreamManager.Instance.EnemyMax ;
				
				if(m_FeverBar.fillAmount == 0f)
				{
					m_FeverBarEffect.SetActive(false);
				}
				else
				{
					m_FeverBarEffect.SetActive(true);
					m_FeverBarEffect.transform.localPosition = new Vector2(m_fFeverBarEffect * m_FeverBar.fillAmount,0f);
				}
				
			}

			if(!BonusManager.IsActive && GameMode.GameModeSet == 2)
			{
				m_FeverBar.fillAmount = (float) GameManager.Instance.KillCount /(float) StreamManager.Instance.EnemyMax ;
				
				if(m_FeverBar.fillAmount == 0f)
				{
					m_FeverBarEffect.SetActive(false);
				}
				else
				{
					m_FeverBarEffect.SetActive(true);
					m_FeverBarEffect.transform.localPosition = new Vector2(m_fFeverBarEffect * m_FeverBar.fillAmount,0f);
				}

			}

			if (prevActivePoint != iLeftCount)
			{
				prevActivePoint = iLeftCount;
			}
		
		}
		else
		{
			m_BossLifeBar_Hero.fillAmount = GameManager.Instance.m_Hero.fHeroLifeBarValue;
			m_BossLifeBarEffec_Hero.transform.localPosition = new Vector2(m_fBossLifeBarEffec_Hero * m_BossLifeBar_Hero.fillAmount,0);
			
			if(m_BossLifeBar_Hero.fillAmount == 0f)
			{
				m_BossLifeBarEffec_Hero.SetActive(false);
			}
			
			if (GameMode.m_Mode == GameMode.eMode.BossRound)
			{
				if (StreamManager.Instance.GetEnemyList().Count > 0)
				{
					// Each boss adds BossLife + 1 to the total, which is then divided by
					// BossManager.Instance.Life.
					m_fBossLife = 0f;
					foreach (Unit unit in StreamManager.Instance.GetEnemyList())
					{
						Enemy enemy = unit as Enemy;
						m_fBossLife += enemy.BossLife + 1;
					}
					if (m_fBossLife > 0f)
					{
						if(m_bRefresh)
						{
							m_BossLifeBar.fillAmount = m_fBossLife / BossManager.Instance.Life;
							m_BossLifeBarEffect.transform.localPosition = new Vector2(m_fBossLifeBarEffect * m_BossLifeBar.fillAmount,0);
						}
					}
				}
			}
			else if (GameMode.m_Mode == GameMode.eMode.BossRound_Raid)
			{
				// The raid bar waits for both SetActive(false) and the start of the game.
				if (m_bRefresh && GameManager.Instance.m_IsGameStart)
                {
					m_BossLifeBar.fillAmount = (float)StreamManager.Instance.m_Boss_Raid.Life / BossManager.Instance.Life;
					m_BossLifeBarEffect.transform.localPosition = new Vector2(m_fBossLifeBarEffect * m_BossLifeBar.fillAmount, 0);
				}
			}
		}

		// Timer work happens only while the time UI is shown; in tower mode it also stops once
		// every enemy has been killed.
		if (!m_timeUI.activeInHierarchy)
			return;

		if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower && GameMode.GameModeSet == 2)
		{
			if (StreamManager.Instance.EnemyMax - GameManager.Instance.KillCount > 0)
			{
				UpdateSpeedModeTimeAni();
			}
		}
		else
		{
			UpdateSpeedModeTimeAni();
		}
	}

	//타임 연출(색,사이즈) 
	void UpdateSpeedModeTimeAni()
	{
		float remainTime = GameManager.Instance.remainTime;
		
		// The else-if chain runs at most one step per frame. Below 31 seconds the first pulse
		// plays; on a later frame below 11 the second plays; then below 10 the blink starts, and
		// from then on the label's green and blue follow colorValue.
		if (remainTime <= 0) return;

		if (remainTime < 31 && !isWarningAniPlayed30)
        {
			m_AnimatorSpeedMode.Play("UI_SM_CountSize");
			isWarningAniPlayed30 = true;
		}
		else if (remainTime < 11 && !isWarningAniPlayed10)
        {
			m_AnimatorSpeedMode.Play("UI_SM_CountSize");
			isWarningAniPlayed10 = true;
		}
		else if (remainTime < 10 && !isChangeColorStart)
        {
			ChangeColor(0.1f,0);
			isChangeColorStart = true;
		} 
		else if (remainTime < 10)
		{
			m_Time.color = new Color(1, colorValue, colorValue);
		}
		
		// One decimal place, so 9.46 shows as 9.5.
		m_Time.text = string.Format("{0:0.0}", remainTime);
	}

	float colorValue = 1f;
	/// <summary>
	/// The iTween onupdate target. This value feeds the green and blue channels, so 1 gives white
	/// and 0 gives red.
	/// </summary>
	void UpdateColor(float value)
	{
		colorValue = value;
	}

	bool isCurrRed = false;
	/// <summary>
	/// The iTween oncomplete target. While time remains it reverses direction and starts another
	/// half-cycle of the same length, so blinking continues at 0.1 seconds per half-cycle. Once
	/// time is up it leaves the label red and rearms the warnings.
	/// </summary>
	void CompleteChangeColor(float time)
	{
		if (GameManager.Instance.remainTime > 0)
		{
			isCurrRed = !isCurrRed;
			ChangeColor(time);
		}
		else
		{
			m_Time.color = Color.red;
			InitSpeedMode();
		}
	}
	
	/// <summary>
	/// Tweens colorValue from 1 to 0, or from 0 to 1 when isCurrRed is set. iTween finds the
	/// callbacks by method name, so renaming UpdateColor or CompleteChangeColor breaks the loop.
	/// </summary>
	void ChangeColor(float time, float delay = 0)
	{
		Hashtable args = new Hashtable();
		args["from"] = isCurrRed?0:1;
		args["to"] = isCurrRed?1:0;
		args["time"] = time;
		args["delay"] = delay;
		args["easetype"] = iTween.EaseType.linear;
		args["onupdate"] = "UpdateColor";
		args["oncomplete"] = "CompleteChangeColor";
		args["oncompleteparams"] = time;

		iTween.ValueTo(gameObject, args);
	}
	
	
	public void SetKillCountLable()
	{
		// GameModeSet 1 shows the running total; other sets count down what remains, and a
		// negative remainder leaves the label unchanged.
		if(GameMode.GameModeSet == 1)
		{
			m_KillCount.text = GameManager.Instance.TotalKillCount.ToString();
		}
		else
		{
			int iEnemyCnt = 0;
			
			iEnemyCnt = StreamManager.Instance.EnemyMax;
			
			if(GameMode.m_Mode == GameMode.eMode.SmashRound)
				iEnemyCnt = StreamManager.Instance.DropObjMax;
			
			if(iEnemyCnt - GameManager.Instance.KillCount >= 0)
			{
				m_KillCount.text = (iEnemyCnt - GameManager.Instance.KillCount).ToString();
			}
		}
	}

	/// <summary>
	/// Switches between the stage and boss layouts and resets the bars.
	/// </summary>
	public void SetActive(bool bSet)
	{
		m_StageBar_obj.SetActive(bSet);
		m_BossBar_obj.SetActive(!bSet);
		
		//체력 기본 상태로 변경
		m_LifeBar.spriteName = "In_G_Gage_Life_On";
		m_KillCount_Obj.SetActive(bSet);
		if(bSet)
		{
			m_LifeBarEffect.SetActive(bSet);
			
			if (GameManager.Instance != null)
			{
				iTotal_LifeSize = 0;
				iHPItemsize = 0;
				int iWarningSize = 15;
				
				if (GameManager.Instance.m_Hero != null)
				{
					// The bar width is max life times 0.7, capped at 420: 500 life gives 350,
					// while 700 would give 490 and is capped.
					iTotal_LifeSize = (int)(GameManager.Instance.m_Hero.fLifeMax * fHP1Size);
				}
				if (iTotal_LifeSize > 420)
				{
					iTotal_LifeSize = 420;
				}
				
				//hp 아이템 OFF
				m_LifeBarItem.fillAmount = 0f;
				m_LifeBar.fillAmount = 1f;
				
				//체력 전체 Size중 HPUp 아이템을 Size를 보여주지 않으므로 표시해야할 Size
				if(StoreItemManager.Instance.m_bHpUpItemUse)
				{
					//체력 아이템 ON상태로 변경
					m_LifeBar.spriteName = "In_G_Gage_Life_OnCut"; 
					
					// An HP-up item splits the bar. For a 350 total and 100 bonus life, the item
					// segment is 70 wide at x = 280 and the main bar is 280 wide; the background
					// gets 15 extra pixels, making 365.
					iHPItemsize = (int)(StoreItemManager.Instance.m_fHpUpValue * fHP1Size);
					
					
					m_LifeBarItem.fillAmount = 1f;
					m_LifeBarItem.transform.localPosition = new Vector2(iTotal_LifeSize - iHPItemsize,0);
					m_LifeBarItem.width = iHPItemsize;
				}
				
				m_LifeBarBG.width = iTotal_LifeSize + iWarningSize;
				m_LifeBar.width = iTotal_LifeSize - iHPItemsize;
				m_WarningTexture.width = m_LifeBarBG.width;
			}
		}
		else
		{
			m_BossLifeBarEffect.SetActive(!bSet);
			m_BossLifeBarEffec_Hero.SetActive(!bSet);
			
			m_BossLifeBar.fillAmount = 1f;
			m_BossLifeBar_Hero.fillAmount = 1f;
			
			// Boss markers start at the full-bar position.
			m_fBossLifeBarEffect = m_BossLifeBar.localSize.x;
			m_BossLifeBarEffect.transform.localPosition = new Vector2(m_fBossLifeBarEffect,0);
			
			m_fBossLifeBarEffec_Hero = - m_BossLifeBar_Hero.localSize.x;
			
			m_bRefresh = true;
		}
	}

	public void SetLifeBarEffect()
	{
		float fValue = 0f;
		
		
		// The marker sits at the end of the filled length, across both segments when an HP-up item
		// is used, capped at 420; it hides when the hero's life is 0 or less.
		if(GameManager.Instance.m_Hero.Life <= 0)
		{
			fValue = 0f;
			m_LifeBarEffect.SetActive(false);
		}
		else
		{
			if(StoreItemManager.Instance.m_bHpUpItemUse)
			{
				fValue = (iTotal_LifeSize - iHPItemsize) * m_LifeBar.fillAmount + iHPItemsize * m_LifeBarItem.fillAmount;
			}
			else
			{
				fValue = iTotal_LifeSize * m_LifeBar.fillAmount;
			}
		
			if(fValue > 420f)
				fValue = 420f;
			
			m_LifeBarEffect.SetActive(true);
			m_LifeBarEffect.transform.localPosition = new Vector2(fValue,0);
		}
	}

	public void SetLifeBar()
	{
		//히어로 체력별 게이지 변경
		if (GameInfo.ClientVersion >= GameInfo.VersionPoisonEnemy && PlayerInfo.Instance.IsPoisonHero)
        {
			m_HPGageBG.SetActive(false);
			m_HPPoisonGageBg.SetActive(true);
			m_LifeBar.spriteName = "In_G_Gage_Poison_On";
		}
		else
		{
			if(!m_HPGageBG.activeSelf)
			{
				m_HPGageBG.SetActive(true);
				m_HPPoisonGageBg.SetActive(false);
			}
			if (StoreItemManager.Instance.m_bHpUpItemUse)
			{
				m_LifeBar.spriteName = "In_G_Gage_Life_OnCut"; 
			}
			else
			{
				m_LifeBar.spriteName = "In_G_Gage_Life_On";
			}
		}
		
			// With an HP-up item, life above fLifeMax minus the bonus fills the item segment. Take
			// fLifeMax 600, a bonus of 100 and Life 550: that is 385 px against 350, so the main
			// bar is full and the item segment is 50/100 = 0.5. At Life 400 the main bar is
			// 400/500 = 0.8 and the item segment is empty.
			if (StoreItemManager.Instance.m_bHpUpItemUse)
			{
				int i_HpLifeSize 	= (int)((GameManager.Instance.m_Hero.fLifeMax - StoreItemManager.Instance.m_fHpUpValue) * fHP1Size);
				int i_MyHeroSzie 	= (int)(GameManager.Instance.m_Hero.Life * fHP1Size);
				
				
				float fHpItemSzie	= GameManager.Instance.m_Hero.Life - (GameManager.Instance.m_Hero.fLifeMax - StoreItemManager.Instance.m_fHpUpValue);
				
				
				if(i_MyHeroSzie > i_HpLifeSize)
				{
					m_LifeBar.fillAmount = 1f;
					m_LifeBarItem.fillAmount = fHpItemSzie / StoreItemManager.Instance.m_fHpUpValue;
				}
				else
				{
					m_LifeBar.fillAmount = GameManager.Instance.m_Hero.Life / (GameManager.Instance.m_Hero.fLifeMax - StoreItemManager.Instance.m_fHpUpValue);
					m_LifeBarItem.fillAmount = 0;		
				}
			}
			else
			{
				m_LifeBar.fillAmount = GameManager.Instance.m_Hero.fHeroLifeBarValue;
			}
		// The warning effect shows when the main bar is at 20 percent fill or less.
		if(m_LifeBar.fillAmount <= 0.2f) {
			m_WarningEffect.SetActive(true);
		} else {
			m_WarningEffect.SetActive(false);
		}
	}
	
	/// <summary>
	/// Used while a bonus runs, when Update leaves the fever bar alone; the bar shows BonusTime as
	/// a fraction of BonusTimeMax.
	/// </summary>
	public void FeverBarEffect(float BonusTime, float BonusTimeMax) {
		m_FeverBarEffect.SetActive(true);
		m_FeverBar.fillAmount = BonusTime / BonusTimeMax;
		
		m_FeverBarEffect.transform.localPosition = new Vector2(m_fFeverBarEffect * m_FeverBar.fillAmount,0f);
		
	}
	
	/// <summary>
	/// Stops Update from refilling the boss bar until SetActive(false) runs again.
	/// </summary>
	public void ClearBossLifeBar() {
		m_bRefresh = false;
		m_fBossLife = 0f;
		m_BossLifeBar.fillAmount = 0;
		m_BossLifeBarEffect.SetActive(false);
	}
	
	public void ChangeToRed() {
		m_Time.color = Color.red;
	}
	
	public void ChangeToWhite() {
		m_Time.color = Color.white;
	}
}
