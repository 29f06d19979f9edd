/*
 * Turns reward and item types into sprite names on the icon atlas, and builds the three-card
 * reward list used for gambling draws. Icon setters write straight into the given UISprite.
 * SetPackageIcon and SetBoosterIcon fall back to SetIconName for the cases they don't handle.
 * GetGamblingNum and GetTypeNum share the same numbering of reward-type strings, 0 to 5, from
 * Money to Artifact.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAtlasManager : MonoBehaviour
{
    public static UIAtlasManager Instance;
    public UIAtlas m_02_OPStore;
    public UIAtlas m_06_Icon;
    public enum eType
    {
        Money,
        Cash,
        Stamina,
        Item,
        temp1,
        temp2,
        PresentPoint,
        ExpPoint,
        InstantItem,
        HighTicket,
        Ticket,
        GMText,
        Stance,
        STicket,
        MTicket,
        None = -1
    }
    public enum eIconSize { Small }

    public string m_ResultInfoCount;
    public eType m_Type;
    public int iListKeyNum = -1;

    void Start()
    {
        // Callers that reach Instance before this Start runs get null.
        Instance = this;
        m_ResultInfoCount = string.Empty;
    }

    void Update()
    {

    }

    public UIAtlas GetAtlas()
    {
        // Always returns m_06_Icon.
        return m_06_Icon;
    }

    public string SetIconName(UISprite _sprite, eType _Type, int iItemId = 0)
    {
        string strPlus = string.Empty;
        // The atlas is switched to m_06_Icon before the type is checked. A type with no case
        // below, such as Stance, keeps its old sprite name on the new atlas.
        _sprite.atlas = m_06_Icon;

        // temp1 and temp2 are drawn the same way as Item.
        if(_Type == eType.temp1 || _Type == eType.temp2)
            _Type = eType.Item;

        switch (_Type)
        {
            case eType.Money:
                _sprite.spriteName = "Main_Top_Icon_01";

                break;
            case eType.Cash:
                _sprite.spriteName = "Main_Top_Icon_02";

                break;
            case eType.Stamina:
                _sprite.spriteName = "Main_Top_Icon_03";

                break;
            case eType.Item:
                // Item looks the id up in GameInfo.m_ItemTable by its string form. It is the only
                // case that returns text: the item's localized name. Every other case returns an
                // empty string.
                GameInfo.ItemInfo itemInfo = GameInfo.m_ItemTable[iItemId.ToString()];
                _sprite.spriteName = itemInfo.icon;
                strPlus += Locale.Get(itemInfo.name);
                break;
            case eType.PresentPoint:
                _sprite.spriteName = "11_Mission_06_PresentPoint";
                break;

            case eType.ExpPoint:
                _sprite.spriteName = "11_Mission_08_ExpPoint";
                break;

            case eType.InstantItem:
                // The id is appended after a fixed "0", so id 3 gives "01_Game_Mode_Icon_03".
                _sprite.spriteName = "01_Game_Mode_Icon_0" + iItemId.ToString();
                break;
            case eType.Ticket:
                _sprite.spriteName = "Event_Icon_07";
                break;

            case eType.HighTicket:
                _sprite.spriteName = "Event_Icon_06";
                break;

            case eType.GMText:
                _sprite.spriteName = "11_Mission_Icon_04_Action";

                break;
            case eType.STicket:
                _sprite.spriteName = "Icon_S_DrawTicket";
                break;
            case eType.MTicket:
                _sprite.spriteName = "Icon_GM_DrawTicket";
                break;

        }
        return strPlus;
    }

    public void SetBoosterIcon(UISprite _sprite, int iNum)
    {
        // Booster 4 shows the ExpPoint icon and booster 6 the Money icon. Any other number n gets
        // "01_Game_Mode_Icon_0" followed by n.
        if (iNum == 4)
        {
            SetIconName(_sprite, UIAtlasManager.eType.ExpPoint, 0);
        }
        else if (iNum == 6)
        {
            SetIconName(_sprite, UIAtlasManager.eType.Money, 0);
        }
        else
        {
            _sprite.atlas = UIAtlasManager.Instance.m_06_Icon;
            _sprite.spriteName = "01_Game_Mode_Icon_0" + iNum.ToString();
        }
    }

    public void SetPackageIcon(UISprite _sprite, eType _Type, int iItemId = 0)
    {
        // Money and Stamina use package-specific sprites and don't touch the atlas, so the sprite
        // keeps whatever atlas it already had. All other types go through SetIconName, which sets
        // the atlas.
        switch (_Type)
        {
            case eType.Money:
                _sprite.spriteName = "Silver_Icon_03";
                break;

            case eType.Stamina:
                _sprite.spriteName = "Noodles_Icon_02";
                break;

            default:
                SetIconName(_sprite, _Type, iItemId);
                break;
        }
    }

    /// <summary>
    /// Returns three distinct entries from list. The first is the entry matching the actual reward,
    /// when one exists, and the other two are random picks. For example, with reward type 1 and
    /// amount 50, the first entry of type "Cash" and count 50 leads the result.
    /// </summary>
    public List<GameInfo.GamblingInfo> GetGamblingNum(List<GameInfo.GamblingInfo> list, int iRewardType, int iRewardAmount)
    {
        List<int> checkArr = new List<int>();
        string _type = string.Empty;
        // Reward types outside 0 to 5 leave _type empty, so only entries with an empty type can
        // match.
        switch (iRewardType)
        {
            case 0:
                _type = "Money";
                break;
            case 1:
                _type = "Cash";
                break;
            case 2:
                _type = "Stamina";
                break;
            case 3:
                _type = "Mystique";
                break;
            case 4:
                _type = "Stance";
                break;
            case 5:
                _type = "Artifact";
                break;
        }

        for (int i = 0; i < list.Count; i++)
        {
            if( list[i].type == _type &&  list[i].count == iRewardAmount)
            {
                checkArr.Add(i);
                // Only the first match is taken. With no match, all three indices are random.
                break;
            }
        }

        int iRand = 0;
        // The loop ends only once three distinct indices are collected, so the list must hold at
        // least three entries.
        for (bool randchk = true; randchk; )
        {
            iRand = UnityEngine.Random.Range(0, list.Count);
            if (!checkArr.Contains(iRand))
            {
                checkArr.Add(iRand);
                if (checkArr.Count == 3)
                    randchk = false;
            }
        }

        List<GameInfo.GamblingInfo> listGam = new List<GameInfo.GamblingInfo>();

        listGam.Add(list[checkArr[0]]);
        listGam.Add(list[checkArr[1]]);
        listGam.Add(list[checkArr[2]]);
        return listGam;
    }

    public string GetMissionIcon(string type)
    {
        // Unknown mission types are returned unchanged as the icon name.
        string iconName = type;

        switch (type)
        {
            case "Survivor":
                iconName = "11_Mission_Icon_05_Survival";
                break;

            case "Stage":
                iconName = "11_Mission_Icon_06_Stage";
                break;

            case "Shop":
                iconName = "11_Mission_Icon_02_Store";
                break;

            case "Event":
                iconName = "11_Mission_Icon_01_Attendance";
                break;
        }

        return iconName;
    }

    public string GetMissionIconReward(string type)
    {
        // Unknown reward types give an empty icon name.
        string iconName = string.Empty;

        switch (type)
        {
            case "Money":
                iconName = "Main_Top_Icon_01";
                break;

            case "Cash":
                iconName = "Main_Top_Icon_02";
                break;

            case "Stamina":
                iconName = "Main_Top_Icon_03";
                break;

            case "Stance":
                iconName = "11_Mission_03_Stance";
                break;
                    
            case "Mystique":
                iconName = "11_Mission_04_Mystique";
                break;

            case "Artifact":
                iconName = "11_Mission_05_Artifact";
                break;

            case "PresentPoint":
                iconName = "11_Mission_06_PresentPoint";
                break;

            case "Coupon":
                iconName = "11_Mission_07_Coupon";
                break;

            case "ExpPoint":
                iconName = "11_Mission_08_ExpPoint";
                break;
        }

        return iconName;
    }

    /// <summary>
    /// Inverse of the mapping in GetGamblingNum. Unknown strings give 0, the same as "Money".
    /// </summary>
    public int GetTypeNum(string _Type)
    {
        int num = 0;

        switch(_Type)
        {
            case "Money":
                num = 0;
                break;
            case "Cash":
                num = 1;
                break;
            case "Stamina":
                num = 2;
                break;
            case "Mystique":
                num = 3;
                break;
            case "Stance":
                num = 4;
                break;
            case "Artifact":
                num = 5;
                break;
        }

        return num;
    }

}
