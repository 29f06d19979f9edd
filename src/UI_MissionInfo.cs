/*
 * Shows one row of the mission panel, either a daily mission or an achievement. Each Set overload
 * stores one source, nulls the other, and calls SetInfo, which runs both fillers; each filler
 * skips when its own source is null. Clicking the reward button sends a server claim for whichever
 * source is set. On success, the claim makes the owning UI_Mission clear and rebuild its grid.
 * m_bSuccess, set by the fillers, gates whether a click claims anything.
 */
using UnityEngine;

public class UI_MissionInfo : MonoBehaviour
{
    public UI_Mission         m_UI_Mission;
    public UISprite           m_Mission_Icon;
    public UILabel            m_Mission_Desc;
    public UILabel            m_Mission_CountMax;
    public UISprite           m_Mission_Reward_Icon;
    public UILabel            m_Mission_Reward_Money;
    public UISprite           m_MissionButtion_Icon;
    public GameObject         m_EventMark;

    /// <summary>
    /// Static info cached from m_Mission on each refresh.
    /// </summary>
    GameInfo.DailyMissionInfo m_DailyMission = null;
    MissionManager.Mission    m_Mission      = null;

    GameInfo.AchievementInfo m_AchieveInfo = null;

    public bool               m_bSuccess;
    public float              m_Count;

    /// <summary>
    /// One-shot flag so Update refreshes a mission row only once.
    /// </summary>
    private bool bStartInfo = true;

    #region MonoBehaviour
    void Start()
    {
    }

    void Update()
    {
        // Only mission rows get this first-frame refresh; achievement rows rely on Set alone.
        if (m_Mission != null)
        {
            if (bStartInfo)
            {
                bStartInfo = false;
                SetInfo();
            }
        }
    }

    void OnDisable() 
    {	
	}
    #endregion

    #region 기본설정
    public void Set(GameInfo.AchievementInfo info)
    {
        m_AchieveInfo = info;

        // Clearing the mission source makes both filling and claiming treat this row as an
        // achievement only.
        m_Mission = null;

        SetInfo();
    }

    public void Set(MissionManager.Mission info)
    {
        // Clearing the achievement source makes this row a mission only.
        m_AchieveInfo = null;

        m_Mission = info;

        SetInfo();
    }

    public void SetInfo()
    {
        SetMissionInfo();
        SetAchieveInfo();
    }

    void SetMissionInfo()
    {
        if (m_Mission != null)
        {
            m_DailyMission = m_Mission.m_Info;
            m_bSuccess = m_Mission.m_bSuccess;
            m_Count    = m_Mission.m_Count;

            m_Mission_Icon.spriteName = UIAtlasManager.Instance.GetMissionIcon(m_DailyMission.missionType1);
            m_Mission_Desc.text       = m_DailyMission.localizedDesc;

            // Progress at or past the target is clamped for display and counts as success. For
            // example, a count of 7.6 against a target of 5 truncates to 7, which is at least 5,
            // so the row shows 5/5. A count of 4.9 truncates to 4 and stays unfinished.
            if ((int)m_Count >= m_DailyMission.targetValue)
            {
                m_Count = m_DailyMission.targetValue;
                m_bSuccess = true;
            }

            m_Mission_CountMax.text   = string.Format("{0}/{1}", m_Count, m_DailyMission.targetValue);

            m_Mission_Reward_Icon.spriteName = UIAtlasManager.Instance.GetMissionIconReward(m_DailyMission.rewardType);
            m_Mission_Reward_Icon.gameObject.SetActive(true);

            // For these reward types, rewardValue1 is a key into the item table, and the label
            // shows the item's localized name instead of an amount.
            if (m_DailyMission.rewardType == "Mystique" || m_DailyMission.rewardType == "Artifact" || m_DailyMission.rewardType == "Stance")
            {
                GameInfo.ItemInfo info = GameInfo.m_ItemTable[m_DailyMission.rewardValue1.ToString()];

                m_Mission_Reward_Money.text = Locale.Get(info.name);
            }
            else
            {
                m_Mission_Reward_Money.text = m_DailyMission.rewardValue1.ToString();
            }

            UIButton BtnSprite = m_MissionButtion_Icon.GetComponent<UIButton>();
            // Setting both normalSprite and spriteName keeps the idle button look consistent with
            // the success state.
            if (m_bSuccess)
            {
                BtnSprite.normalSprite = "02_Store__Kungfu_Btn_Buy";
                m_MissionButtion_Icon.spriteName = "02_Store__Kungfu_Btn_Buy";
            }
            else
            {
                BtnSprite.normalSprite = "02_PupUp_Btn_Store_02";
                m_MissionButtion_Icon.spriteName = "02_PupUp_Btn_Store_02";
            }
        }
    }

    void SetAchieveInfo()
    {
        if (m_AchieveInfo != null)
        {
            // Progress is read from AchieveManager and succeeds once it reaches the achievement's
            // step.
            m_Count = AchieveManager.CheckAchievement(m_AchieveInfo, false);
            m_bSuccess = (m_Count >= m_AchieveInfo.step);
            m_Mission_Icon.spriteName = m_AchieveInfo.icon;
            m_Mission_Desc.text = "[" + Locale.Get(m_AchieveInfo.name.Replace("\"", string.Empty)) + "]" + "\n" + Locale.Get(m_AchieveInfo.desc, m_AchieveInfo.step);
            // After success the shown count is capped at the step. For example, progress 15 with
            // step 10 displays 10/10.
            m_Mission_CountMax.text = string.Format("{0}/{1}", ((m_bSuccess) ? m_AchieveInfo.step : m_Count), m_AchieveInfo.step);

            UIAtlasManager.Instance.SetIconName(m_Mission_Reward_Icon, UIAtlasManager.eType.Cash, 0);
            // After a claim (bIsDone) the reward icon is hidden and the label shows the localized
            // completion text instead of the amount.
            m_Mission_Reward_Icon.gameObject.SetActive(!m_AchieveInfo.bIsDone);
            m_Mission_Reward_Money.text = (m_AchieveInfo.bIsDone) ? Locale.Get("~Complete") : m_AchieveInfo.reward.ToString();

            UIButton BtnSprite = m_MissionButtion_Icon.GetComponent<UIButton>();
            // The claimable button sprite appears only when the step is reached and the reward is
            // not yet claimed.
            BtnSprite.normalSprite = ((m_AchieveInfo.bIsDone || !m_bSuccess) ? "02_PupUp_Btn_Store_02" : "02_Store__Kungfu_Btn_Buy");
            m_MissionButtion_Icon.spriteName = ((m_AchieveInfo.bIsDone || !m_bSuccess) ? "02_PupUp_Btn_Store_02" : "02_Store__Kungfu_Btn_Buy");
            
            m_EventMark.SetActive (false);
        }
    }
    #endregion

    #region 보상처리
    public void OnClickReward()
    {
        // Both claim calls run, but each sends a request only when its own source is set.
        if (m_bSuccess)
        {
            GetMissionReward();
            GetAchieveReward();
        }
    }

    void GetMissionReward()
    {
        #region 보상처리

        if (m_Mission != null)
        {
            // The reward multiplier is the daily-event factor while that event is active,
            // otherwise 1.
            float Factor = (DaliyEventManager.Instance.IsDaliyEventActive(DaliyEventManager.eDaliyEventType.DaliyMissionRewardUp))
                                ?
                            DaliyEventManager.Instance.GetFactor() : 1f;

            // The wait message stays up until the server callback hides it.
            UIManager.ShowWaitMessage(true);
            PlayerInfo.Instance.Mission(m_Mission.m_missionID, Factor, (p, success) =>
            {
                UIManager.ShowWaitMessage(false);
                if (success)
                {
                    UIManager.Instance.OpenCompletePopUp(Locale.Get("~MissionOK"));
                    AchieveManager.AddAchievementStep(AchieveManager.eType.Mission, 1);

                    // The mission is removed from the manager's list before the rebuild, so the
                    // rebuilt grid no longer contains it.
                    MissionManager.Instance.RemoveMission(m_Mission);

                    gameObject.SetActive(false);

                    m_UI_Mission.SetGridClear();
                    m_UI_Mission.SetMissionList();
                }
                else
                {
                    // On failure the code refreshes lobby counts, shows the server's error message
                    // and closes the whole mission panel.
                    UI_OPMainLobby_Character.Instance.SendCheckCountInfo();

                    UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);

                    UIManager.Instance.m_Mission.gameObject.SetActive(false);
                }
            });
        }

        #endregion
    }

    void GetAchieveReward()
    {
        #region 보상처리

        // An already claimed achievement sends no request.
        if (m_AchieveInfo != null && !m_AchieveInfo.bIsDone)
        {
            UIManager.ShowWaitMessage(true);
            PlayerInfo.Instance.AchievementReward(m_AchieveInfo.index, (p, success) => 
            {
                UIManager.ShowWaitMessage(false);
                if (success)
                {
                    string result = Locale.Get("~AchieveOK");

                    UIManager.Instance.OpenCompletePopUp(result);

                    // Rebuilding re-reads progress and bIsDone through SetAchieveList, so the
                    // claimed row updates.
                    m_UI_Mission.SetGridClear();
                    m_UI_Mission.SetAchieveList();
                }
                else
                {
                    UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
                }
            });
        }

        #endregion
    }
    #endregion
}
