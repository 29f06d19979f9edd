/*
 * Shows the infinity tower result: each time the panel is enabled it fills the floor labels and
 * builds one reward icon for each distinct reward type over the floors cleared, summing the
 * amounts of repeated types. OnEnable resolves the labels once, writes the floor digits, hides
 * every icon, and then shows and fills only the icons in use. TempList holds reward type names in
 * icon order, so a type's position in it is also the index of its sprite and digit label. It is
 * emptied after each result so the next enable starts fresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ui_InfinityTower_Result : MonoBehaviour {

    public UILabel m_ResultTitle;
    public GameObject m_LastFloor;

    UILabel m_LastFloor_Label;
    UILabel m_LastFloor_Digit;

    public UILabel m_TrackFloor_Label;
    public UILabel m_TrackFloor_Digit;

    public UISprite[] m_Result_Sprite;
    UILabel[] m_PlusPoint_Digit;

    bool m_SetLabelCheck = false;
    List<string> TempList;

    void LabelSet()
    {
        // Sized to match m_Result_Sprite, so each sprite has one digit label at the same index.
        if (m_PlusPoint_Digit == null)
        {
            m_PlusPoint_Digit = new UILabel[m_Result_Sprite.Length];
        }

        m_LastFloor_Label = m_LastFloor.transform.FindChild("09_Label_FloorTitle").GetComponent<UILabel>();
        m_LastFloor_Digit = m_LastFloor.transform.FindChild("09_Label_FloorDigit").GetComponent<UILabel>();
        m_ResultTitle.text = Locale.Get("resultTitle", 100);
        m_LastFloor_Label.text = Locale.Get("LastFloor");
        m_TrackFloor_Label.text = Locale.Get("TrackFloor");
       
        m_SetLabelCheck = true;

        for (int i = 0; i < m_Result_Sprite.Length; i++)
        {
            // Each digit label is a named child of its sprite, so every sprite must have that
            // child.
            m_PlusPoint_Digit[i] = m_Result_Sprite[i].transform.FindChild("14_Label_FistRewardDigit").GetComponent<UILabel>();
        }

        TempList = new List<string>();
    }

    void IconActivity()
    {
        // Hides every icon first, so icons from an earlier result stay hidden unless SetResultItem
        // shows them again.
        for (int i = 0; i < m_Result_Sprite.Length; i++)
        {
            m_Result_Sprite[i].transform.gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        // Runs only on the first enable, and must run before FloorReflash, which writes to
        // m_LastFloor_Digit.
        if(!m_SetLabelCheck)
        {
            LabelSet();
        }

        FloorReflash();
        IconActivity();
        Result_Requital();

        GAHelper.GAScreen("InfinityT Result", 0);
    }

    void FloorReflash()
    {
        // Counts the floors climbed this run. For example, a start of 10 and an end of 14 gives 4,
        // while the last floor label shows 14.
        int StageNumber = UI_InfinityTower_Lobby.Instance.EndFloor - PlayerInfo.Instance.InfinityUserInfo.StartFloor;

        m_LastFloor_Digit.text = Locale.Get("~Eachfloor", UI_InfinityTower_Lobby.Instance.EndFloor);
        m_TrackFloor_Digit.text = Locale.Get("~Eachfloor", StageNumber);
    }

    void Result_Requital()
    {
        int StageNumber = UI_InfinityTower_Lobby.Instance.EndFloor - PlayerInfo.Instance.InfinityUserInfo.StartFloor;
        int IconIndex = 0;
        // Walks the tower config from StartFloor up to, but not including, EndFloor. The search
        // finds the reward type's index in TempList, which is also its icon index. For example,
        // Gold 100, Cash 5 and then Gold 50 give icon 0 showing 150 and icon 1 showing 5. The
        // number of distinct types must not exceed the number of sprites.
        for (int i = PlayerInfo.Instance.InfinityUserInfo.StartFloor; i < UI_InfinityTower_Lobby.Instance.EndFloor; i++)
        {
            int StringIndex = 0;
            bool ListChackStr = false;
            foreach (string ListStr in TempList)
            {
                if (ListStr.Equals(Config.m_InfinityTower[i].rewardType1.ToString()))
                {
                    ListChackStr = true;
                    break;
                }
                StringIndex++;
            }

            if (ListChackStr == true)
            {
                SetResultItemValue(StringIndex, i);
            }
            else
            {
                TempList.Add(Config.m_InfinityTower[i].rewardType1.ToString());
                SetResultItem(Config.m_InfinityTower[i].rewardType1.ToString(), i, IconIndex);
                IconIndex++;
            }
        }

        // Formatting waits until every sum is complete, because SetResultItemValue reads the
        // running total back from the label with int.Parse.
        for (int i = 0; i < TempList.Count; i++)
        {
            int Digit = int.Parse(m_PlusPoint_Digit[i].text);
            m_PlusPoint_Digit[i].text = Locale.Get("Plus", Digit);
        }
        TempList.Clear();
    }

    void SetResultItem(string item, int TowerIndex, int Iconindex)
    {
        // Setting Transform.parent keeps the world scale, so detaching the label before the sprite
        // is rescaled keeps its on-screen size. 0.6 is the default scale.
        m_PlusPoint_Digit[Iconindex].transform.parent = m_Result_Sprite[Iconindex].transform.parent;
        m_Result_Sprite[Iconindex].transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        m_PlusPoint_Digit[Iconindex].transform.parent = m_Result_Sprite[Iconindex].transform;

        // Reward types not listed here leave the sprite name unchanged.
        switch (item)
        {
            case "MasteryPoint":
                m_Result_Sprite[Iconindex].spriteName = "Icon_SkillPoint";
                break;
            // Cash, Gold and Stamina repeat the detach, rescale and reattach steps with their own
            // scales in place of the default.
            case "Cash":
                m_Result_Sprite[Iconindex].spriteName = "Main_Top_Icon_02";
                m_PlusPoint_Digit[Iconindex].transform.parent = m_Result_Sprite[Iconindex].transform.parent;
                m_Result_Sprite[Iconindex].transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                m_PlusPoint_Digit[Iconindex].transform.parent = m_Result_Sprite[Iconindex].transform;
                break;
            case "Gold":
                m_Result_Sprite[Iconindex].spriteName = "Main_Top_Icon_01";
                m_PlusPoint_Digit[Iconindex].transform.parent = m_Result_Sprite[Iconindex].transform.parent;
                m_Result_Sprite[Iconindex].transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                m_PlusPoint_Digit[Iconindex].transform.parent = m_Result_Sprite[Iconindex].transform;
                break;
            case "Item":
                // Item rewards take their icon from the item table, keyed by the reward value as a
                // string.
                m_Result_Sprite[Iconindex].spriteName = GameInfo.m_ItemTable[Config.m_InfinityTower[TowerIndex].rewardValue1.ToString()].icon;
                break;
            case "Ticket":
                m_Result_Sprite[Iconindex].spriteName = "Event_Icon_07";
                break;
            case "HighTicket":
                m_Result_Sprite[Iconindex].spriteName = "Event_Icon_06";
                break;
            case "Sticket":
                m_Result_Sprite[Iconindex].spriteName = "Icon_GM_DrawTicket";
                break;
            case "Mticket":
                m_Result_Sprite[Iconindex].spriteName = "Icon_S_DrawTicket";
                break;
            case "LotteryPoint":
                m_Result_Sprite[Iconindex].spriteName = "11_Mission_06_PresentPoint";
                break;
            case "Stamina":
                m_Result_Sprite[Iconindex].spriteName = "Noodles_Icon_01";
                m_PlusPoint_Digit[Iconindex].transform.parent = m_Result_Sprite[Iconindex].transform.parent;
                m_Result_Sprite[Iconindex].transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                m_PlusPoint_Digit[Iconindex].transform.parent = m_Result_Sprite[Iconindex].transform;
                break;
        }

        if (m_Result_Sprite[Iconindex] != null)
        {
            m_Result_Sprite[Iconindex].transform.gameObject.SetActive(true);
        }

        // Starts the running total for this type; later floors with the same type add to it.
        m_PlusPoint_Digit[Iconindex].text = Config.m_InfinityTower[TowerIndex].rewardValue1.ToString();
    }

    void SetResultItemValue(int Iconindex, int TowerIndex)
    {
        int Digit = int.Parse(m_PlusPoint_Digit[Iconindex].text) + Config.m_InfinityTower[TowerIndex].rewardValue1;
        m_PlusPoint_Digit[Iconindex].text = Digit.ToString();
    }
}
