/*
 * Runs the stage-select world map, paging through stages ten at a time in normal or hard mode.
 * SetMapOption picks the page from cleared and marked stages, and SetStartMap draws the name,
 * counter, arrows and background and initializes the stage buttons. Forward paging is gated on the
 * number of cleared normal stages, with hard mode needing one more chapter. The mode lives in the
 * static GameMode.IsHard, which every method here reads. Instance is set in Start.
 */
using System.Collections.Generic;
using LitJson;
using System;
using UnityEngine;

public class UIWorldMap : MonoBehaviour
{
	public static UIWorldMap Instance;

	public UIWorldMap_LockInfo	m_UIWorldMap_LockInfo;
	public UI_Stage_Button[] m_StageButtons;
	public UILabel 			m_WorldName;
	public UILabel 			m_WorldNum;
	public UISprite 		m_WorldName_BG;
	public GameObject 		m_LeftMapButton;
	public GameObject 		m_RightMapButton;

	public GameObject		m_StageLock;

	/// <summary>
	/// The background is chosen by page modulo the array length, so page 8 with seven sprites uses
	/// sprite 1.
	/// </summary>
	public Sprite[]  m_MapBGSprite = new Sprite[7];
	public GameObject m_ModeBtn;				// 노말, 하드 찾으려고.
	public int m_iPageIndex = 0;
	public int m_iMaxPage;
	public UI2DSprite m_MapBG;

	public UILabel m_ModeWorldName;

	public UILabel m_ModeBtnLab_Nomal;
	public UILabel m_ModeBtnLab_Hard;

	public GameObject m_MissionInfo;
	public UILabel m_MissionInfoLabel;

	public GameObject obj_v101;
	public UIButton btn_NormalMode;

	public UIButton btn_HardMode;
	public GameObject obj_10_Sprite_MapcountBG;

	/// <summary>
	/// Found by child name in OnEnable; setBtnGrade needs OnEnable to have run first.
	/// </summary>
	private GameObject btn_NormalEffect;
	private GameObject btn_HardEffect;

	void Start()
	{
		Instance = this;
		// Integer division counts full pages only: 95 stages give 9 pages.
		m_iMaxPage = Config.m_Stages.Count / 10;
		// An out-of-range mark is reset to 0, which SetMapOption treats as no mark.
		if (PlayerInfo.Instance.m_iMarkedStageIndex_Nomal >= Config.m_Stages.Count)
		{
			PlayerInfo.Instance.m_iMarkedStageIndex_Nomal = 0;
		}

		if (PlayerInfo.Instance.m_iMarkedStageIndex_Hard >= Config.m_HardStages.Count)
		{
			PlayerInfo.Instance.m_iMarkedStageIndex_Hard = 0;
		}

		SetStartMap();
	}

	void OnEnable()
	{
		m_ModeBtn.SetActive(false);
		obj_10_Sprite_MapcountBG.SetActive(false);
		
		obj_v101.SetActive(true);

		btn_NormalEffect = btn_NormalMode.transform.FindChild("17_Checkmark_ADD").gameObject;
		btn_HardEffect	= btn_HardMode.transform.FindChild ("15_Checkmark_ADD").gameObject;
		
		setBtnGrade();
		
		SetMapOption();

		Mathf.Clamp(m_iPageIndex, 0, (Config.m_Stages.Count - 1) / 10);
		UIManager.Instance.m_iBGMapNum = bgIndex;
		SetModeBtn();
		SetStartMap();

		// Raises the unlock value to the shown page if it is lower; this never lowers it.
		if(m_iPageIndex > PlayerInfo.Instance.m_iUnlockStage)
		{
			PlayerInfo.Instance.m_iUnlockStage  = m_iPageIndex;
		}

        SetNomalLockInfo();
		SetMissionInfo();
	}

	//----------------------------------------------------------------------------
	public void setBtnGrade()
	{
		// The current mode's button is disabled so only the other mode can be chosen, and its
		// checkmark is shown.
		btn_NormalMode.isEnabled = GameMode.IsHard;
		btn_HardMode.isEnabled = !GameMode.IsHard;
		
		btn_NormalEffect.SetActive(!GameMode.IsHard);
		btn_HardEffect.SetActive(GameMode.IsHard);
	}
	//---------------------------------------------------------------------------
	public void SetMissionInfo()
	{
		m_MissionInfo.SetActive(false);
		MissionManager.Mission mission = MissionManager.Instance.m_MissionList.Find(obj => obj.m_Info.index == 70);      //70 우주 최종 스테이지 도전하기

		if (mission != null)
		{
			m_MissionInfo.SetActive(true);

			int nCount = mission.m_Count;
			// The count is capped at the target, so 120 of 100 displays as 100/100; the info stays
			// hidden when the mission is absent from the list.
			if (nCount >= mission.m_Info.targetValue)
				nCount = mission.m_Info.targetValue;
			m_MissionInfoLabel.text = Locale.Get("~UIMissionDescStage100") + "(" + nCount + "/" + mission.m_Info.targetValue + ")";


		}

	}
	//---------------------------------------------------------------------------
	public void SetMapOption()
	{
		List<PlayerInfo.ClearStageInfo> clearStage = new List<PlayerInfo.ClearStageInfo>();
		List<StageInfo> tmp = new List<StageInfo>();
		int iMarkStageIndex = 0;
		
		if(!GameMode.IsHard)
		{
			clearStage = PlayerInfo.Instance.m_ClearedStages_Nomal;
			iMarkStageIndex = PlayerInfo.Instance.m_iMarkedStageIndex_Nomal;
			tmp = Config.m_Stages;
		}
		else
		{
			clearStage = PlayerInfo.Instance.m_ClearedStages_Hard;
			iMarkStageIndex = PlayerInfo.Instance.m_iMarkedStageIndex_Hard;
			tmp = Config.m_HardStages;
		}
		
		m_iMaxPage = (tmp.Count / 10);
		// With no mark, the page comes from the clear count: 25 cleared gives page 2. When every
		// stage is cleared (30 of 30), the result of 3 is stepped back to the last page, 2.
		if(iMarkStageIndex == 0)
		{
			m_iPageIndex = clearStage.Count / 10;
			
			if(tmp.Count == clearStage.Count)
			{
				m_iPageIndex--;
			}
		}
		else
		{
			if(GameMode.IsHard)
			{
				// A mark is treated as 1-based, so mark 21 gives page 2. In hard mode, a mark on a
				// chapter's first stage falls back one page unless the next chapter is open. That
				// check reads m_iPageIndex before it is reassigned.
				if(CanHardChapterBeOpened() || iMarkStageIndex % 10 != 1)
				{
					m_iPageIndex = (iMarkStageIndex - 1) / 10;
				}
				else
				{
					m_iPageIndex = ((iMarkStageIndex - 1) / 10) - 1;	// 클리어를 하지 않았음으로 이전배경 사용
					if(m_iPageIndex < 0) m_iPageIndex = 0;
				}
			}
			else
			{
				m_iPageIndex = (iMarkStageIndex - 1) / 10;
			}
		}
	}

	private bool CanHardChapterBeOpened()
	{
		int delta = 1;
		// Page p requires (p + 2) * 10 normal clears, so page 0 needs 20.
		int nextChapterStartStage = ( m_iPageIndex + delta ) * 10 + 10;
		
		if(nextChapterStartStage <= PlayerInfo.Instance.m_ClearedStages_Nomal.Count)
		{
			return true;
		}
		return false;
	}
	
	//---------------------------------------------------------------------------
	public void SetStartMap()
	{
		// With fewer than 10 stages, m_iMaxPage is 0 and nothing is drawn.
		if(m_iMaxPage > 0)
		{
			UpdateMap();
			UpdateStageButtons();
		}
	}

	public void UpdateStageButtons()
	{
		for(int i = 0; i < m_StageButtons.Length; i++)
		{
			// Button i shows stage 10 * page + i, so page 2 shows stages 20–29.
			m_StageButtons[i].Init(10 * m_iPageIndex + i);
		}
	}

	//--------------------------------------------------------------------------
	public void SetNextPage()
	{
		// The last reachable page is m_iMaxPage - 1.
		if (m_iPageIndex >= m_iMaxPage - 1)
			return;

		m_iPageIndex++;
		UIManager.Instance.m_iBGMapNum = bgIndex;
		SetStartMap();
		
		SetNomalLockInfo();
		
		setMapName();
	}
	//----------------------------------------------------------------------------
	public void NextPage()
	{
		int delta = 0;
		if(GameMode.IsHard) delta = 1;
		
		// Normal page p moves on at (p + 1) * 10 normal clears and hard at (p + 2) * 10; page 3 in
		// normal mode needs 40.
		int nextChapterStartStage = ( m_iPageIndex + delta ) * 10 + 10;			// ex ch4-4 progress


		if(nextChapterStartStage <= PlayerInfo.Instance.m_ClearedStages_Nomal.Count)            // next map is open
		{
			SetNextPage();
		}
		else
		{
			// When locked, the popup names the chapter being blocked, one further ahead in hard
			// mode to match its extra chapter of lag.
			delta = 1;
			if(GameMode.IsHard) delta = 2;
			
			string chapterName = Locale.Get("WorldMapName" + (m_iPageIndex + delta).ToString());
			UIManager.Instance.OpenCompletePopUp(Locale.Get("~HardModeLockInfo", new object[] {chapterName} ), false);
			
		}
		
		setBtnGrade();
	}
	public void PreviousPage()
	{
		if (m_iPageIndex <= 0)
			return;

		m_iPageIndex--;
		UIManager.Instance.m_iBGMapNum = bgIndex;
		SetStartMap();
		
		// Going back hides the lock overlay.
		SetNomalLockInfo(false);
		
		setBtnGrade();
		setMapName();
	}

	private int bgIndex { get { return m_iPageIndex % m_MapBGSprite.Length; } }
	public void UpdateMap()
	{
		m_WorldName.text = GetWorldName();
		// The counter is capped at the page count, for example "3/9".
		int temp = m_iPageIndex + 1;
		if (temp > m_iMaxPage)
			temp = m_iMaxPage;

		m_WorldNum.text = temp + "/" + m_iMaxPage;

		// Page 0 hides the left arrow and the last page hides the right one. With a single page,
		// the first branch wins, so the right arrow still shows.
		if (m_iPageIndex == 0)
		{
			m_LeftMapButton.SetActive(false);
			m_RightMapButton.SetActive(true);
		}
		else if (m_iPageIndex == m_iMaxPage - 1)
		{
			m_LeftMapButton.SetActive(true);
			m_RightMapButton.SetActive(false);
		}
		else
		{
			m_LeftMapButton.SetActive(true);
			m_RightMapButton.SetActive(true);
		}

		m_MapBG.sprite2D = m_MapBGSprite[bgIndex];

	}

	public string GetWorldName()
	{
		return Locale.Get("WorldMapName" + (m_iPageIndex + 1).ToString());
	}

	//-------------------------------------------------------------------
	public string SetSprite(GameMode.eMode eMode)
	{
		string temp = string.Empty;

		// Unlisted modes return an empty string; TrapRound reuses the mob icon.
		switch(eMode)
		{
		case GameMode.eMode.MobRound		: temp = "Icon_StageMob"; 			break;
		case GameMode.eMode.BossRound		: temp = "Icon_StageBoss"; 			break;
		case GameMode.eMode.BossRound_Raid	: temp = "Icon_StageBoss"; 			break;
		case GameMode.eMode.DefenderRound	: temp = "Icon_StageDefend"; 		break;
		case GameMode.eMode.DaggerRound		: temp = "Icon_Stagedagger";		break;
		case GameMode.eMode.BombRound		: temp = "Icon_StageBomb";			break;
		case GameMode.eMode.RetroFilmRound	: temp = "Icon_Retro";				break;
		case GameMode.eMode.ThunderStormRound: temp = "Icon_Thunder";			break;

		case GameMode.eMode.LightSwordRound	: temp = "Icon_StageLightSword";	break;
		case GameMode.eMode.NunchakuRound	: temp = "Icon_StageNunchaku";		break;
		case GameMode.eMode.SmashRound		: temp = "Icon_StageSmash";			break;
		case GameMode.eMode.SpeedRound		: temp = "Icon_StageSpeed";			break;
		case GameMode.eMode.TrapRound		: temp = "Icon_StageMob";			break;
		}

		return temp;
	}

	void setMapName()
	{
		m_ModeBtnLab_Nomal.text	= Locale.Get("~Normal Mode") + " " + (m_iPageIndex + 1);
		m_ModeBtnLab_Hard.text	= Locale.Get("~Hard Mode") + " " + (m_iPageIndex + 1);
	}

	public void SetHardMode()
	{
		// Switching needs 10 cleared normal stages; otherwise a popup is shown and the toggle is
		// set back to true.
		if(PlayerInfo.Instance.m_ClearedStages_Nomal.Count >= 10)
		{
			GameMode.IsHard = !GameMode.IsHard;
			
			SetModeBtn();
			SetMapOption();
			SetStartMap();

			SetNomalLockInfo();
		}
		else
		{
			// “노말 모드(( ))를 클리어하여야 도전할 수 있습니다.”
			string chapterName = Locale.Get("WorldMapName" + (m_iPageIndex + 1).ToString());
			UIManager.Instance.OpenCompletePopUp(Locale.Get("~HardModeLockInfo", new object[] {chapterName} ), false);
			
			UIToggle btn = m_ModeBtn.GetComponent<UIToggle>();
			btn.value = true;
		}
		setBtnGrade();
		setMapName();
	}
	//--------------------------------------------------------------------------
	public void SetModeBtn()
	{
		string modeSprite = "03_Scenario_Sub_Tittle_BG";

		// Points the shared cleared-stage list at the current mode's list for other code that
		// reads it.
		PlayerInfo.Instance.m_ClearedStages = PlayerInfo.Instance.m_ClearedStages_Nomal;
		
		if(GameMode.IsHard)
		{
			modeSprite = "03_Scenario_Sub_Tittle_BG_02";
			PlayerInfo.Instance.m_ClearedStages = PlayerInfo.Instance.m_ClearedStages_Hard;
		}
		
		setMapName();
		m_WorldName_BG.spriteName = modeSprite;
		m_ModeBtnLab_Nomal.gameObject.SetActive(!GameMode.IsHard);
		m_ModeBtnLab_Hard.gameObject.SetActive(GameMode.IsHard);
	}


    public void SetNomalLockInfo(bool bSet = true)
	{
		// The lock overlay is forced off in hard mode or when offline; otherwise it is initialized
		// for the current page.
		if(GameMode.IsHard || PlayerInfo.Instance.IsOnLine == false)
		{
			bSet = false;
		}

		m_StageLock.SetActive(bSet);
        if (bSet) m_UIWorldMap_LockInfo.Init(m_iPageIndex);
    }
}
