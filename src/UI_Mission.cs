/*
 * Fills one shared grid with either daily mission rows or achievement rows, cloned from a template
 * item, depending on which tab toggle is checked. Each builder returns without doing anything
 * unless its own toggle is checked, so calling both only rebuilds the visible tab. A rebuild
 * clears the grid, activates the template while cloning, deactivates it again, and asks the grid
 * to lay out the new children. The rows (UI_MissionInfo) call SetGridClear and a builder again
 * after a reward is claimed.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Mission : MonoBehaviour
{
    public GameObject m_Item;
    public UIGrid m_Grid;
    public UIToggle m_MissionToggle;
    public UIToggle m_ToggleAchieve;
    public UILabel m_Mission_Title;
    public UILabel m_Achieve_Title;

    public GameObject m_MissionNewMark;
    public GameObject m_AchieveNewMark;

    /// <summary>
    /// The first enable only sets the tab titles; every later enable rebuilds the lists.
    /// </summary>
    bool m_bFirst = true;

    // Use this for initialization
    void Start()
    {
        
    }
	
	// Update is called once per frame
	void Update()
    {
	
	}

    void OnDisable() 
    {	
	}
	
    void OnEnable() 
    {
        // When offline, the panel shows the offline popup and closes itself before building
        // anything.
        if (!PlayerInfo.Instance.IsOnLine) 
        {
            UIManager.PopupDialog.ShowOfflinePopup();
            gameObject.SetActive(false);
            return;
        }

        if (m_bFirst)
        {
            m_bFirst = false;
            m_Mission_Title.text = Locale.Get("일일미션") + " (" + MissionManager.Instance.m_MissionList.Count + ")";
            m_Achieve_Title.text = Locale.Get("업적");
        }
        else
        {
            SetMissionList();
            SetAchieveList();
        }
	}
    
    public void SetGridClear()
    {
        // Unity's Destroy is deferred to the end of the frame, so childCount does not shrink
        // inside the loop and the index walk reaches every child. The destroyed rows stay in the
        // grid until that frame ends.
        if (m_Grid.transform.childCount > 0)
        {
            for (int a = 0; a < m_Grid.transform.childCount; a++)
            {
                Destroy(m_Grid.transform.GetChild(a).gameObject);
            }
        }
    }
    
    public void SetMissionList()
    {
        if (m_MissionToggle.isChecked)
        {
            SetGridClear();

            // The template is active while cloning so the copies start active, and it is hidden
            // again afterwards.
            m_Item.SetActive(true);

            bool bComplete = true;

            // There are two passes: the first (bComplete true) adds succeeded missions and the
            // second adds the rest, so finished missions come first. For example, with [A
            // unfinished, B finished] the order is B, A.
            for (int a = 0; a < 2; a++)
            {
                for (int i = 0; i < MissionManager.Instance.m_MissionList.Count; i++)
                {
                    if (MissionManager.Instance.m_MissionList[i].m_bSuccess == bComplete)
                    {
                        GameObject obj = Instantiate(m_Item);
                        obj.transform.parent = m_Grid.transform;
                        obj.transform.localPosition = Vector3.zero;
                        obj.transform.localScale = Vector3.one;

                        UI_MissionInfo Info = obj.GetComponent<UI_MissionInfo>();
                        Info.Set(MissionManager.Instance.m_MissionList[i]);
                    }
                }

                bComplete = false;
            }

            m_Item.SetActive(false);

            // Flagging a reposition and resetting the grid position lays out the freshly added
            // rows.
            m_Grid.repositionNow = true;
            UIManager.Instance.UIGridResetPosition(m_Grid);

            m_Mission_Title.text = Locale.Get("일일미션") + " (" + MissionManager.Instance.m_MissionList.Count + ")";
        }
    }

    public void SetAchieveList()
    {
        if (m_ToggleAchieve.isChecked)
        {
            SetGridClear();

            // Keeps at most one achievement per type, keyed by info.type.
            Dictionary<string, GameInfo.AchievementInfo> achievementDic = new Dictionary<string, GameInfo.AchievementInfo>();

            // Sorts the shared static table in place, so the new order persists for any other
            // reader of m_AchievementTable.
            System.Array.Sort(GameInfo.m_AchievementTable, Sorting);

            foreach(GameInfo.AchievementInfo info in GameInfo.m_AchievementTable)
            {
                if(info.id != null)
                {
                    if (achievementDic.ContainsKey(info.type))
                    {
                        // A stored entry is replaced by an unfinished candidate with a lower step,
                        // or by a finished candidate with a higher step. For example, if step 10
                        // is stored and an unfinished step 5 arrives, step 5 replaces it.
                        if ((!info.bIsDone && achievementDic[info.type].step > info.step) || (info.bIsDone && achievementDic[info.type].step < info.step))
                            achievementDic[info.type] = info;
                    }
                    else
                        achievementDic.Add(info.type, info);
                }
            }

            m_Item.SetActive(true);

            foreach (var item in achievementDic.Values)
            {
                GameObject obj = Instantiate(m_Item);
                obj.transform.parent = m_Grid.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;

                UI_MissionInfo Info = obj.GetComponent<UI_MissionInfo>();
                Info.Set(item);
            }

            // The count in the title is the number of distinct types shown, not the table size.
            m_Achieve_Title.text = Locale.Get("업적") + " (" + achievementDic.Count + ")";

            m_Item.SetActive(false);

            m_Grid.repositionNow = true;
            UIManager.Instance.UIGridResetPosition(m_Grid);
        }
    }

    /// <summary>
    /// Orders unfinished before finished (false sorts before true), then entries whose progress has
    /// reached their step before those that have not, then by ascending index. For example, if a is
    /// at 12/10 and b is at 3/10, both unfinished, the result is -1, so a comes first.
    /// CheckAchievement runs on every comparison.
    /// </summary>
    int Sorting(GameInfo.AchievementInfo a, GameInfo.AchievementInfo b)
    {
        // Comparing the same reference returns 0 without computing any keys.
        if (a == b)
            return 0;

        int[] ret = { a.bIsDone.CompareTo(b.bIsDone), 
                        (AchieveManager.CheckAchievement(a, false) >= a.step ? -1 : 1).CompareTo(AchieveManager.CheckAchievement(b, false) >= b.step ? -1 : 1), 
                        a.index.CompareTo(b.index) 
                      };

        // The first non-zero key decides the order.
        foreach (int value in ret)
        {
            if (value != 0)
                return value;
        }

        return 0;
    }

    #region 갱신
    public void SetMissionNewMarkVisible(bool visible)
    {
        m_MissionNewMark.SetActive(visible);
    }

    public void SetAchieveNewMarkVisible(bool visible)
    {
        m_AchieveNewMark.SetActive(visible);
    }

    #endregion

}
