/*
 * Sums the booster items a player brings into a run and reports how much of each bonus applies.
 * CheckStartItem, which acts only online, walks the booster inventory, maps each entry to an
 * eItemType and passes its survival-table value to SetItemValue. That method adds the value to a
 * per-type total and records the type in m_UseingItem. GetItemValue reads the totals back, and
 * GetUseItemList separately consumes the inventory entries.
 */
using UnityEngine;
using System.Collections;

public class StoreItemManager : MonoBehaviour {

	public enum eItemType
	{
		RandomItem = 0,
		HPUp = 1,
		ScoreUp = 2,
		Revival = 3,
		ExpUp = 4,
		ArmorUp = 5,
		MoneyUp = 6,
	}
	
	public static StoreItemManager Instance;
	public eItemType m_ItemType = eItemType.HPUp;
	public eItemType m_RandomItemType;
	public float m_iStrengthUpValue;
	private float m_iScoreUpValue;
	private float m_iRevivalValue;
	private float m_iExpUpValue;
	private float m_iArmorUpValue;
	private float m_iMoneyUpValue;
	private float m_iRandomItemValue;
	public ArrayList m_UseingItem;

	// 실제 적용값
	public bool m_bHpUpItemUse;
	/// <summary>
	/// Holds only the last HPUp value while m_iStrengthUpValue sums them, so entries of 10 and 20
	/// give 20 and 30. ClearItemValue does not reset this field.
	/// </summary>
	public float m_fHpUpValue;
	
	// Use this for initialization
	void Start () {
		Instance = this;
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void ClearItemValue()
	{
		m_iStrengthUpValue = 0;
		m_iScoreUpValue = 0;
		m_iRevivalValue = 0;
		m_iExpUpValue = 0;
		m_iArmorUpValue = 0;
		m_iMoneyUpValue = 0;
		m_iRandomItemValue = 0;
		m_bHpUpItemUse = false;
		m_UseingItem = new ArrayList();
	}

	// 게임 시작시 사용되는 아이템 체크
	public void CheckStartItem()
	{
		ClearItemValue();

		m_UseingItem.Clear();
		if (PlayerInfo.Instance.IsOnLine)
		{
			for (int i = 0; i < PlayerInfo.Instance.m_BoosterItemInventory.Count; i++) 
			{
				eItemType tItemType = eItemType.RandomItem;
				int itemID = PlayerInfo.Instance.m_BoosterItemInventory[i].instantItemID;
				int amount = PlayerInfo.Instance.m_BoosterItemInventory[i].amount;
				int randomItemID = PlayerInfo.Instance.m_BoosterItemInventory[i].randomItemID;

				// An entry with id 0 counts only if it has a randomItemID, which then serves as
				// both the type and the table key. Other entries need a positive amount, and their
				// ids map to eItemType by number.
				if( 0 == itemID )
				{	// 강제 지정 아이템 RandomItem
					if( 0 != randomItemID )
					{	// 랜덤 지정
						tItemType = (eItemType)randomItemID;
						itemID = randomItemID;
					}
				}
				else if( amount > 0 )
				{
					tItemType = (eItemType)(itemID);
				}

				if( eItemType.RandomItem != tItemType )	// tItemType is not (Number 0)
				{
					SetItemValue( tItemType , GameInfo.m_SuvivalItemTable[ itemID ].value );
				}
			}

		    // 온라인 경우 인벤토리 체크 해줌
		    PlayerInfo.SyncPlayerInfo(false);
		}
	}

	// 아이템 설정
	public void SetItemValue(eItemType eType, float fValue)
	{
		switch(eType)
		{
		case eItemType.HPUp:
			m_iStrengthUpValue += fValue;
			m_bHpUpItemUse = true;
			m_fHpUpValue = fValue;
			break;
		case eItemType.ScoreUp:
			m_iScoreUpValue += fValue;
			break;
		case eItemType.Revival:
			m_iRevivalValue += fValue;
			break;
		case eItemType.ExpUp:
			m_iExpUpValue += fValue;
			break;
		case eItemType.ArmorUp:
			m_iArmorUpValue += fValue;
			break;
		case eItemType.MoneyUp:
			m_iMoneyUpValue += fValue;
			break;
		}
		// Every call records the type, including types with no case above.
		m_UseingItem.Add((int)eType);
	}

	public float GetItemValue(eItemType eType)
	{
		float fValue = 0f;
		switch(eType)
		{
		case eItemType.HPUp:
			fValue = m_iStrengthUpValue;
			break;
		case eItemType.ScoreUp:
			fValue = m_iScoreUpValue;
			break;
		case eItemType.Revival:
			fValue = m_iRevivalValue;
			break;
		case eItemType.ExpUp:
			fValue = m_iExpUpValue;
			break;
		case eItemType.ArmorUp:
			fValue = m_iArmorUpValue;
			break;
		case eItemType.MoneyUp:
			fValue = m_iMoneyUpValue;
			break;
		}
		
		return fValue;
	}

	public void SetRevivalValue(float fNum)
	{
		// Overwrites the revival total instead of adding to it.
		m_iRevivalValue = fNum;
	}

	/// <summary>
	/// Unlike CheckStartItem, this is not gated on being online and it changes the inventory. A
	/// random entry records 0, its instantItemID, and has its randomItemID cleared. Any other
	/// nonzero amount, negative included, records its id and loses one, so id 2 with amount 3 is
	/// left with 2.
	/// </summary>
	public System.Collections.Generic.List<int> GetUseItemList()
	{
		System.Collections.Generic.List<int> itemList = new System.Collections.Generic.List<int>();
		
		for (int i = 0; i < PlayerInfo.Instance.m_BoosterItemInventory.Count; i++) 
		{
			int itemID = PlayerInfo.Instance.m_BoosterItemInventory[i].instantItemID;
			int amount = PlayerInfo.Instance.m_BoosterItemInventory[i].amount;
			int randomItemID = PlayerInfo.Instance.m_BoosterItemInventory[i].randomItemID;
			
			if( 0 == itemID )
			{	// 강제 지정 아이템 RandomItem 을 사용한 경우.
				if( 0 != randomItemID )
				{	
					itemList.Add(itemID);
					PlayerInfo.Instance.m_BoosterItemInventory[i].randomItemID = 0;
				}
			}
			else if( amount != 0 )
			{
				itemList.Add(itemID);
				PlayerInfo.Instance.m_BoosterItemInventory[i].amount--;
			}
		}
		
		return itemList;
	}
}
