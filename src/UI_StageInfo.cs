/*
 * Each time it is enabled, and only if the world map exists, fills the stage info panel for the
 * stage at UIManager's m_iMapStart. It sets the minimap sprite, name, mission, best score, clear
 * count, the three grade reward slots and the clear progress bar. Clear data comes from PlayerInfo
 * by one-based stage number, and stage data from the hard or normal stage list by zero-based
 * index.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_StageInfo : MonoBehaviour {
    public UISprite m_MiniMap;
    public UIStartSlotInfo m_StartSlot1;
    public UIStartSlotInfo m_StartSlot2;
    public UIStartSlotInfo m_StartSlot3;
    public UILabel m_StageName;
    public UILabel m_StageMission;
    public UILabel m_StageScore;
    public UILabel m_StageSuccess;
    public UILabel m_Level1Limit;
    public UILabel m_Level2Limit;
    public UILabel m_Level3Limit;

    public UISprite m_ClearProcess;

    // Use this for initialization
    void Start () {
    
    }

    void OnEnable()
    {
        Init();

    }
    
    void Init()
    {
        if(UIWorldMap.Instance != null)
        {
            // 맵이미지
            string strMapImagName = "03_Scenario_Stage_Bg_0"+ (UIManager.Instance.m_iBGMapNum + 1);  
            // The map number in the sprite name is one-based, e.g. m_iBGMapNum 0 selects the name
            // ending in _01.
            m_MiniMap.spriteName = strMapImagName;

            // 현재 스테이지 총 값
            int iStage = UIManager.Instance.m_iMapStart;

            // Clear info is keyed by one-based stage number, so index 0 asks for stage 1. With no
            // record, score and counts stay 0.
            PlayerInfo.ClearStageInfo stageInfo = (PlayerInfo.Instance).GetClearStageInfo(iStage + 1);

            int iIsClear = 0;
            int iBestScore = 0;
            int iClearCount = 0;


            if (stageInfo != null)
            {
                iIsClear = stageInfo.isClear;
                iBestScore = stageInfo.bestScore;
                iClearCount = stageInfo.clearCount;
            }

            // The n0 format adds group separators and no decimals, e.g. 12345 shows as 12,345 in
            // an English culture.
            m_StageScore.text = string.Format("{0:n0}", iBestScore);
            
            m_StageSuccess.text = Locale.Get("TrySuccessCount", iClearCount);



            List<StageInfo> infos = new List<StageInfo>();
            if (GameMode.IsHard)
            {
                infos = Config.m_HardStages;
            }
            else
            {
                infos = Config.m_Stages;
            }
            

            // The displayed stage number is the index plus one.
            m_StageName.text =
                    Locale.Get(infos[iStage].gameMode) + "(" + (iStage + 1) + ")";

            m_StageMission.text =
                    Locale.Get(infos[iStage].desc, infos[iStage].GetStreamEnemy());


            m_Level1Limit.text = Locale.Get("TryClearCount", infos[iStage].gradeReward1Count);
            m_Level2Limit.text = Locale.Get("TryClearCount", infos[iStage].gradeReward2Count);
            m_Level3Limit.text = Locale.Get("TryClearCount", infos[iStage].gradeReward3Count);

            m_StartSlot1.Set(infos[iStage].gradeRewardType1, infos[iStage].gradeRewardValue1);
            m_StartSlot2.Set(infos[iStage].gradeRewardType2, infos[iStage].gradeRewardValue2);
            m_StartSlot3.Set(infos[iStage].gradeRewardType3, infos[iStage].gradeRewardValue3);

            // The progress fill is derived from the three grade thresholds and the player's clear
            // count.
            m_ClearProcess.fillAmount = Util.GetPercent(infos[iStage].gradeReward1Count, infos[iStage].gradeReward3Count, infos[iStage].gradeReward2Count, iClearCount);
                
        }
    }

    public void Exit () {
    }
}
