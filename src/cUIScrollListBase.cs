/*
 * Holds references to one scroll list entry's floor, ranking and reward widgets.
 */
using UnityEngine;

public class cUIScrollListBase : MonoBehaviour
{
    public UIListItem ListItem;

    public GameObject FloorObject;
    public UILabel Floor_Label;
    public UISprite Floor_Logo;

    //랭킹 부분
    public UILabel User_Percent;
    public GameObject User_RankingBG;

	//보상 부분
    public GameObject User_Character;
    public UISprite Requital_Icon;
    public UILabel Requital_Value;
    public UISprite GameMode_infinity_Stage_Img;

    void Start()
    {
    }

    /// <summary>
    /// When a floor object is set, its label and logo are looked up by child name on every enable,
    /// replacing the assigned ones.
    /// </summary>
    void OnEnable()
    {
        if (FloorObject != null)
        {
            Floor_Label = FloorObject.transform.FindChild("14_Label_RankingDigit").GetComponent<UILabel>();
            Floor_Logo = FloorObject.transform.FindChild("15_Sprite_ModeIcon").GetComponent<UISprite>();
        }
    }
}
