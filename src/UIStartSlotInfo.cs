/*
 * Fills one reward slot from a type string and a value. "Item" shows the item's icon, grade frame
 * and name, with value as the item table key. Every other type shows a currency or booster icon
 * with value as the count.
 */
using UnityEngine;

public class UIStartSlotInfo : MonoBehaviour
{	
	//new
	public GameObject m_Item;
	public GameObject m_NoItem;
	
	public UISprite m_IconSprite;
	public UISprite m_FrameSprite;
	public UISprite m_FrameBGSprite;
	public UILabel m_LableName;
	
	public UISprite m_NoItemIcon;
	public UILabel m_NoItemCount;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void Set( string type, int value )
	{
		m_Item.SetActive(false);
		m_NoItem.SetActive(false);
		
		if(type == "Item")
		{
			m_Item.SetActive(true);
			
			string key = value.ToString();
			m_IconSprite.spriteName = GameInfo.m_ItemTable[key].icon;
			m_FrameSprite.spriteName = "Frame_" + GameInfo.m_ItemTable[key].grade;
			m_FrameBGSprite.spriteName = "Frame_" + GameInfo.m_ItemTable[key].grade + "BG";
			m_LableName.text = Locale.Get( GameInfo.m_ItemTable[key].name );
			return;
		}
		else
		{
			m_NoItem.SetActive(true);
			
			if(type.Contains("Booster"))
			{
				// This takes the single character after the seven-letter "Booster" prefix, so
				// "Booster3" gives booster 3.
				string boosterNum = type.Substring(7,1);
				UIAtlasManager.Instance.SetBoosterIcon(m_NoItemIcon, int.Parse(boosterNum));
			}
			else
			{
				// These renames map reward type names onto UIAtlasManager.eType member names;
				// Enum.Parse throws on a name with no match.
				if( type == "Gold" )
				{
					type = "Money";
				}
				else if( type == "LotteryPoint" )
				{
					type = "PresentPoint";
				}
				
				UIAtlasManager.eType aType = (UIAtlasManager.eType)System.Enum.Parse(typeof(UIAtlasManager.eType), type);
				UIAtlasManager.Instance.SetPackageIcon(m_NoItemIcon, aType, 0);
			}
			
            m_NoItemCount.text = value.ToString();
		}
	}
}
