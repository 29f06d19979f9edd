/*
 * Configures one world-map stage button from its zero-based index. It sets the background sprite
 * by game mode, the lock state, the clear or perfect mark, the star sprites for the clear grade,
 * and a move effect on the player's current stage. Init reads the hard or normal stage list
 * according to GameMode.IsHard, and SelectStage passes the index and the last open index to
 * UIManager.OpenShop.
 */
using UnityEngine;

/// <summary>
/// 월드맵 위에 존재하는 스테이지 버튼 UI
/// </summary>
public class UI_Stage_Button : MonoBehaviour {
	public UIWorldMap	m_UIWorldMap;
	public UISprite		bgSprite;
	public UISprite		specialStageSprite;
	public UILabel		stageNumLabel;
	public UISprite		lockSprite;
	public UISprite[]	m_ClearLevel;
	public GameObject	m_MoveEffect;
    public GameObject m_ClearMark;
    public GameObject m_PerfectMark;
    public GameObject m_HardModeMark;

	int				lockStage;
	int				m_Index;
	// Use this for initialization
	void Start () {
	}

	void OnDisable()
	{
		m_MoveEffect.SetActive(false);
	}

	public void Init (int index) {
		m_Index = index;
		// 스테이지 숫자 지정
		if(stageNumLabel != null)
		{
			// The label shows the index as passed, not the index plus one.
			stageNumLabel.text = index.ToString();
		}	

		StageInfo stageInfo = GameMode.IsHard ? Config.m_HardStages[m_Index] : Config.m_Stages[m_Index];
		GameMode.eMode kind = stageInfo.GetGameMode();

		bgSprite.spriteName = m_UIWorldMap.SetSprite(kind);


		UIButton btn = gameObject.GetComponent<UIButton>();
		// Copying the mode sprite into the button keeps the same background in the button's normal
		// state.
		btn.normalSprite = bgSprite.spriteName;
		// 스테이지 열림 여부
		bool isOpen = (m_Index == 0) || (PlayerInfo.Instance.CanEnter(m_Index + 1));
		// The first stage is always open; other stages ask PlayerInfo with the one-based stage
		// number. lockStage changes only for open stages, so a locked button keeps its previous
		// value, 0 at first.
		lockSprite.enabled = (isOpen == false);

		if(isOpen)
			lockStage = index;
		if(m_Index == UIManager.Instance.m_iMapStart)
			UIManager.Instance.m_Lobby_GameStore_StartButton.isEnabled = isOpen;

		m_PerfectMark.SetActive(false);
        m_ClearMark.SetActive(false);

        PlayerInfo.ClearStageInfo stage = PlayerInfo.Instance.GetClearStageInfo(m_Index + 1);
        int iClear = 0;

        if(stage != null)
        {
            iClear = stage.isClear;

            if (stage.isPerfect > 0)
            {
                m_PerfectMark.SetActive(true);
            }
            else
            {
                m_ClearMark.SetActive(true);
            }
        }

        // 엘리트, 보스라운드 아이콘 활성여부
        specialStageSprite.enabled = (kind != GameMode.eMode.MobRound);
		string textBossStar = "03_Scenario_Icon_BossStar_0";
        for(int i = 0; i < m_ClearLevel.Length; i++)
        {
            // All stars start as the unearned sprite, and then the first iClear are switched, e.g.
            // iClear 2 with three stars gives sprites 1, 1, 2. iClear must not exceed the number
            // of stars.
            m_ClearLevel[i].spriteName = textBossStar + "2";
        }

        if (iClear != 0)
        {
            for (int i = 1; i < iClear + 1; i++)
            {
                m_ClearLevel[i - 1].spriteName = textBossStar + "1";
            }
        }





        int markedStageIdx = 0;
		if(GameMode.IsHard)
		{
			markedStageIdx = PlayerInfo.Instance.m_iMarkedStageIndex_Hard;
		}
		else
		{
			markedStageIdx = PlayerInfo.Instance.m_iMarkedStageIndex_Nomal;
		}
		// A marked index of 0 means no mark, so the count of cleared stages is used as the current
		// index. Otherwise the mark is one-based, e.g. 5 selects index 4.
		int currIdx = (markedStageIdx == 0)? PlayerInfo.Instance.m_ClearedStages.Count : (markedStageIdx-1);

		if (currIdx == m_Index)
		{
			m_MoveEffect.SetActive(true);
            // The current stage shows the move effect in place of the clear mark.
            if (m_ClearMark.activeInHierarchy)
            {
                m_ClearMark.SetActive(false);
            }
        } 
		else
		{
			m_MoveEffect.SetActive(false);
		}

		m_HardModeMark.SetActive(GameMode.IsHard);


        

    }

	public void SelectStage()
	{
		Util.DebugLog("Selected Stage : " + m_Index);
		UIManager.Instance.OpenShop(false, m_Index, lockStage);
	}
}
