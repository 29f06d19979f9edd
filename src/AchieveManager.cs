/*
 * Tracks achievement progress between the player's saved state and two outbound queues. Kill and
 * pickup counters fill up during play, and AddAchievementStep or SetAchievementStep first updates
 * the saved per-type count in PlayerInfo. CheckAchievements then recomputes progress for every
 * table entry of that type and queues it. SendAchieveProgress posts the server queue, and on
 * success reports the platform queue through Social. CheckHaveReward reuses the same calculation
 * without queuing anything.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchieveManager
{
    /// <summary>
    /// These per-play counters are static and shared by every caller; only GameAchieveCountClear or
    /// Reset sets them back to zero.
    /// </summary>
    static int			m_iPickWeapon		= 0;
    static int			m_iKill				= 0;
    static int			m_iKillNormal		= 0;
    static int			m_iKillColour		= 0;
    static int			m_iKillBrawler		= 0;


    /// <summary>
    /// Server queue, keyed by achievement type name, holding the latest computed count. A later
    /// check of the same type overwrites the earlier value.
    /// </summary>
    static Dictionary<string, int>      m_DicSendProgress = new Dictionary<string, int>();

    /// <summary>
    /// Platform queue, keyed by the table entry's id, holding the computed ratio. It keeps its
    /// entries until a successful authenticated report clears it.
    /// </summary>
    static Dictionary<string, float>    m_DicGoogleProgress = new Dictionary<string, float>();

    public static int KillCount { get { return m_iKill; } }

    public static int PickWeaponCount { get { return m_iPickWeapon; } }

    public static int KillNormal { get { return m_iKillNormal; } }

    public static int KillColour { get { return m_iKillColour; } }

    public static int KillBrawler { get { return m_iKillBrawler; } }

    /// <summary>
    /// Unlike GameAchieveCountClear, this also drops any progress still queued for sending or
    /// reporting.
    /// </summary>
    public static void Reset()
    {
        GameAchieveCountClear();

        m_DicSendProgress.Clear();
        m_DicGoogleProgress.Clear();
    }

    public static void GameAchieveCountClear()
    {
        m_iPickWeapon = 0;
        m_iKill = 0;
        m_iKillNormal = 0;
        m_iKillColour = 0;
        m_iKillBrawler = 0;
    }

    public static void AddKillCount(Enemy enemy)
    {
        ++m_iKill;
        // Brawler is tested first, so an enemy that is both brawler and colour counts only as a
        // brawler.
        if(enemy.IsBrawler) ++m_iKillBrawler;
        else if(enemy.IsColour) ++m_iKillColour;
        else ++m_iKillNormal;
    }

    public static void AddPickWeaponCount(int iCount = 1) { m_iPickWeapon += iCount; }
    
    public enum eType
    {
        Clear,
        Star,
        Perfect,
        Artifact,
        Mystique,
        MantisMaster,
        DrunkenMaster,
        CraneMaster,
        EagleMaster,
        TigerMaster,
        Kill,
        KillNormal,
        KillColour,
        KillBrawler,
        Heart,
        League,
        SurvivalScore,
        PickWeapon,
        MystiqueSlot,
        ArtifactSlot,
        Mission,
        Lottery,
        FriendPoint,
        Enchant,
        Money,
        FriendRequest,
        EquipSkill,
        EquipArtifact,
        StanceEnchant,
        InfinityTower
    }

    public enum eShowType
    {
        Nomal,
        StageLock
    }

    /// <summary>
    /// Matches table entries by the enum's name, so an eType member must be spelled exactly like
    /// the table's type strings.
    /// </summary>
    public static void CheckAchievements(eType type, bool bSend = false)
    {
        foreach (GameInfo.AchievementInfo info in GameInfo.m_AchievementTable)
        {
            if(info.type == type.ToString())
            {
                CheckAchievement(info);
            }
        }

    }

    public static void AddAchievementStep(eType type, int iStep = 1, bool bSend = false)
    {

        // Zero or negative steps are ignored, so neither the saved count nor the queues change.
        if (iStep > 0)
        {
            PlayerInfo.Instance.AddAchievementInfo(type.ToString(), iStep);

            CheckAchievements(type);
         }
    }

    public static void SetAchievementStep(eType type, int iStep, bool bSend = false)
    {
        // Entries are rechecked only when PlayerInfo reports that the stored value was accepted.
        if (PlayerInfo.Instance.SetAchievementInfo(type.ToString(), iStep))
        {
            CheckAchievements(type);
        }
    }

    /// <summary>
    /// Returns the progress count for one entry. Most types derive it from live player state; the
    /// default case takes the saved counter. When bAddforSend is true, it queues the count for the
    /// server and the ratio to step for the platform.
    /// </summary>
    public static int CheckAchievement(GameInfo.AchievementInfo info, bool bAddforSend = true)
    {
        float fResult = 0;
        int iCurrentCount = 0;
        int iMaxCount = 0;
        bool bCheckSend = false;

        if (PlayerInfo.Instance.m_AchievementInfos.ContainsKey(info.type))
        {
            iCurrentCount = PlayerInfo.Instance.m_AchievementInfos[info.type];
        }

        if (info.type.Contains("Master"))
        {
            // For example, MantisMaster becomes Mantis and is matched against each stance item's
            // class type.
            string strWeaponType = info.type.Replace("Master",string.Empty);
            PlayerInfo.ItemUserInfo targetItemInfo = null;
            foreach (PlayerInfo.ItemUserInfo item in PlayerInfo.Instance.m_StanceInfos)
            {
                if (GameInfo.m_ItemTable[item.itemIndex].classType == strWeaponType)
                {
                    targetItemInfo = item;
                    break;
                }
            }

            // Stance level minus one is the progress, so a level 4 stance gives 3. If no stance
            // matches, the progress is 0.
            iMaxCount = targetItemInfo != null ? targetItemInfo.level - 1 : 0;
            fResult = iMaxCount / info.step;
        }
        else
        {
            switch (info.type)
            {
                case "Clear" :
                    iMaxCount = PlayerInfo.Instance.m_ClearedStages_Nomal.Count;
                    fResult = iMaxCount / info.step;
                    break;

                case "Artifact":
                    iMaxCount = PlayerInfo.Instance.m_ArtifactInfos.Count;
                    fResult = iMaxCount / info.step;
                    break;

                case "Mystique" :
                    iMaxCount = PlayerInfo.Instance.m_MystiqueInfos.Count;
                    fResult = iMaxCount / info.step;
                    break;

                case "ArtifactSlot" :
                    iMaxCount = PlayerInfo.Instance.m_ArtifactSlot;
                    fResult = iMaxCount / info.step;
                    break;

                case "MystiqueSlot":
                    iMaxCount = PlayerInfo.Instance.m_MystiqueSlot;
                    fResult = iMaxCount / info.step;
                    break;

                case "League" :
                    // This is all or nothing: grade 1 gives 1, any other grade gives 0, and step
                    // is not applied.
                    iMaxCount = PlayerInfo.Instance.m_LeagueGrade == 1 ? 1 : 0;
                    fResult = iMaxCount;
                    break;

                case "Money" :
                    iMaxCount = (int)PlayerInfo.Instance.m_Money;
                    //보유골드가 현재기록보다 적다
                    if (iCurrentCount > iMaxCount)
                    {
                        //현재기록을 확보한다
                        iMaxCount = iCurrentCount;
                    }
                    // Because of the clamp above, a saved count of 5000 with 3000 gold stays at
                    // 5000, so it is not queued again.
                    fResult = iMaxCount / info.step;
                    break;

                case "EquipSkill" :
                    iMaxCount = PlayerInfo.Instance.m_EquipedMystiques.Count;
                    fResult = iMaxCount / info.step;
                    break;

                case "EquipArtifact":
                    iMaxCount = PlayerInfo.Instance.m_EquipedArtifacts.Count;
                    fResult = iMaxCount / info.step;
                    break;

                case "StanceEnchant":
                    int iTempLevel = 0;
                    for (int i = 0; i < PlayerInfo.Instance.m_StanceInfos.Count; ++i)
                    {
                        // Levels are summed across all stances, so levels 2 and 3 give 5.
                        iTempLevel += PlayerInfo.Instance.m_StanceInfos[i].level;
                    }
                    iMaxCount = iTempLevel;
                    fResult = iMaxCount / info.step;
                    break;
                    
                default:
                    {
                        fResult = iCurrentCount / info.step;
                        iMaxCount = iCurrentCount;
                        // Counter-based types are queued on every check, even when the count is
                        // unchanged.
                        bCheckSend = true;
                    }
                    break;
            }
        }

        if (bAddforSend)
        {
            // Derived types are queued only when live state is above the saved count, so an
            // unchanged or lower value sends nothing.
            if (bCheckSend || iMaxCount > iCurrentCount)
            {
                m_DicSendProgress[info.type] = iMaxCount;

                if (!string.IsNullOrEmpty(info.id))
                {
                    m_DicGoogleProgress[info.id] = fResult;
                }
            }
        }
    
        return iMaxCount;
    }

    public static void SendAchieveProgress()
    {
        if (m_DicSendProgress.Count > 0)
        {

            // The platform report happens only inside this callback: after a successful post,
            // outside KDDI builds, and with a signed-in local user. Otherwise the platform queue
            // waits for the next send.
            PlayerInfo.Instance.Achievement(m_DicSendProgress, delegate (HttpNetwork.Packet p, bool success)
            {
                if (success)
                {
                    if (GameInfo.IsKDDI == false)
                    {
                        if (Social.localUser.authenticated == true)
                        {
                            foreach (var item in m_DicGoogleProgress)
                            {
                                // Each report's result is ignored, and the whole queue is cleared
                                // even if individual reports fail.
                                Social.ReportProgress(item.Key, item.Value, (bool bOk) => { });
                            }

                            m_DicGoogleProgress.Clear();
                        }
                    }
                    
                }
            });

            // The server queue is cleared right after the request is issued, without waiting for
            // the callback's result.
            m_DicSendProgress.Clear();
        }
    }

    public static bool CheckHaveReward()
    {
        foreach (GameInfo.AchievementInfo info in GameInfo.m_AchievementTable)
        {
            // Passing false keeps this check from queuing anything.
            int iAchievementProgress = CheckAchievement(info,false);

            if (iAchievementProgress / info.step >= 1)
            {
                // An entry counts only when it is not yet claimed and has a platform id. The loop
                // returns at the first such entry.
                if (!info.bIsDone && !string.IsNullOrEmpty(info.id))
                {
                    return true;
                }
            }
        }

        return false;
    }
}
