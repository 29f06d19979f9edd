/*
 * Drives the infinity tower lobby screen: it shows the equipped stance's stars, defence and HP,
 * the equipped item slots, the top-ranked player, and a cooldown timer for each owned stance. Each
 * time the screen is enabled it asks the server for tower info, and only on success does it
 * rebuild the UI sections in a fixed order. Cooldown end times are worked out once in
 * `setStanceUseEndTime`, and `Update` counts them down each frame. When a cooldown runs out, the
 * code requests a character refresh. The flags `IsStanceList` and `IsGameStart` keep that request
 * from firing twice or while a game start is pending.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UI_InfinityTower_Lobby : MonoBehaviour
{

	/// <summary>
	/// Set in `Start`; other screens reach the lobby through this static field.
	/// </summary>
	public static UI_InfinityTower_Lobby Instance = null;

	public UISprite m_MainStarBG;
	public UILabel m_MainStarText; 
	public UISprite m_SideStarBG;
	public UILabel m_SideStarText;
	public UISprite m_SideGageBar;
	public UILabel m_SideGageText;
	public UISprite m_StanceEffect;
	public UILabel m_StanceEnchant;
	public UILabel m_DefLabel;
	public UILabel m_HPLabel;

	public UILabel m_OneCombo;
	public UILabel m_OneComboTime;

	public UISlot[] m_MystiqueSlots;		   // 신비한 수정 슬롯s
	public UISlot[] m_ArtifactSlots;

	public List<UISprite> m_StanceHaveList = new List<UISprite>(); //인피니티 타워로비
	public bool InfinityTowerLobby = false;

	public UIButton		StartBtn;			   // 시작 버튼
	public UILabel	StartBtn_Label;  		   // 시작버튼 Label
	public UILabel	StartBtn_Label_enable;   // 시작버튼 불가능 Label

	public UILabel 	Infinity_Label;	  		   // 인피니티타워 선택 Label

	public GameObject TopInfinityTower;		   // TOP1 Inifinity
	UILabel Top_Label;
	UILabel Top_NickName;
	UILabel Top_Floor;

	public int EndFloor = 0; //결과 아이템 표기 보여주기 층 수 체크

	public UILabel[] StanceTimerList; // Stancelist Timer
	/// <summary>
	/// One end time per stance slot. Slot index i holds the stance whose key is (i+1) as a string,
	/// and `m_StanceHaveList` is iterated against this fixed 7-element array.
	/// </summary>
	DateTime[] StanceUseEndTime = new DateTime[7]; //사용가능할때

	bool IsStanceList = false;
	bool IsGameStart = false;

	void Start ()
	{
		// `Top_Label` is looked up here and only once. `Top_NickName` and `Top_Floor` are found in
		// `OnEnable` instead, because `OnEnable` runs before `Start` on the first activation.
		Instance = this;
		StartBtn_Label.text 		   = Locale.Get("게임시작");
		StartBtn_Label_enable.text   = Locale.Get("게임시작");


		Top_Label 	 = TopInfinityTower.transform.FindChild("07_Label_TopIT").GetComponent<UILabel>();
		Top_Label.text 		= 	Locale.Get("TOP1");

		setStanceUseEndTime();
	}


	/// <summary>
	/// Each frame, refreshes the timer text of every owned stance that is in use. An expired one
	/// starts a character refresh through `SetStanceTimeValue`.
	/// </summary>
	void Update()
	{
		//타이머 체크
		for(int i=0; i<m_StanceHaveList.Count; ++i)
		{
			if(PlayerInfo.Instance.IsBoughtStance((i+1).ToString()))//가지고 있을때
			{
				if(ItemManager.m_Stances[(i+1).ToString()].m_UserInfo.useCharacter)
					SetStanceTimeValue(i, ItemManager.m_Stances[(i+1).ToString()]);	
			}
			
		}
	}


	/// <summary>
	/// End time = now + the configured cooldown hours + (createTime − serverTime). For example,
	/// with a 2-hour cooldown, createTime 10:00 and serverTime 11:30, the offset is −1:30, so the
	/// stance is ready 30 minutes from now. Stances that are not owned, or not in use, get "now",
	/// so they read as already expired.
	/// </summary>
	public void setStanceUseEndTime()
	{
		for(int i=0; i<m_StanceHaveList.Count; ++i)
		{
			if(PlayerInfo.Instance.IsBoughtStance((i+1).ToString()))//가지고 있을때
			{
				if(ItemManager.m_Stances[(i+1).ToString()].m_UserInfo.useCharacter)
				{
					TimeSpan createTimeOffset = ItemManager.m_Stances[(i+1).ToString()].m_UserInfo.createTime - ItemManager.m_Stances[(i+1).ToString()].m_UserInfo.serverTime;
					DateTime now_date = DateTime.Now.AddHours(Config.Instance.InfinityTowerStanceCoolTime); 
					StanceUseEndTime[i] = now_date.Add(createTimeOffset); //쿨타임 타이머 설정
				//로컬푸쉬
					if(PlayerInfo.Instance.isStaminaLacalPushOn)
					{
						// A local notification is scheduled only while time remains; its delay is
						// the remaining time in milliseconds, cast to int.
						TimeSpan RemainingTime = StanceUseEndTime[i]-DateTime.Now;
						if(RemainingTime.TotalSeconds>0)
						{
							double remain = RemainingTime.TotalMilliseconds;
							PushManager.Instance.CreateScheduledNotifications(Locale.Get("LocalPushMain_InfinityText",Locale.Get(ItemManager.m_Stances[(i+1).ToString()].m_Info.name)),(int)remain);
						}
					}	
				}
				else	
				{
					StanceUseEndTime[i] = DateTime.Now;
				}
			}
			else	
			{
				StanceUseEndTime[i] = DateTime.Now;
			}
		}
	}


	/// <summary>
	/// Every refresh step runs inside the success callback, so nothing changes if the request
	/// fails. `LastFloor` must come after `SetStanceEffect`: `SetStanceEffect` can re-enable the
	/// start button, and `LastFloor` may then disable it again.
	/// </summary>
	public void UserInfoSet()
	{
		PlayerInfo.Instance.InfinityTowerTopInfo((HttpNetwork.Packet p, bool success) =>
		{
			if (success)
			{
				SetTOP1UI();
				ClearInfinityTower();
				SetItemSlot();
				SetStanceHaveList();
				SetStanceEffect();
				LastFloor();
				UIManager.Instance.CheckInfinityStart(); //조각체크

				if(UI_InfinityTowerScroll.Instance != null)
				{
					UI_InfinityTowerScroll.Instance.scrollReflash(); //층수
					UI_InfinityTowerScroll.Instance.UserScrollInfo(); //유저정보
				}
			}
		});
	}

	void OnEnable()
	{
		// Both labels are resolved together, so the child lookup happens only on the first enable.
		if(Top_NickName == null && Top_Floor == null)
		{
			Top_NickName 	 = TopInfinityTower.transform.FindChild("05_Label_TopITNick").GetComponent<UILabel>();
			Top_Floor		 = TopInfinityTower.transform.FindChild("06_Label_TopITFloor").GetComponent<UILabel>();
		}
		InfinityTowerLobby = true;
		// Clears any earlier start attempt so expired cooldowns can trigger a refresh again.
		IsGameStart = false;
		UserInfoSet();
	}


	public void SetTOP1UI()
	{
		if(PlayerInfo.Instance != null)
		{
			Top_NickName.text = PlayerInfo.Instance.InfinityUserInfo.TopUserName;
	    	Top_Floor.text    = Locale.Get("~Floor",PlayerInfo.Instance.InfinityUserInfo.TopFloor);
		}
	}


	/// <summary>
	/// Fills the main star display (with combo labels) and the side star display (with gauge bar)
	/// from the same equipped stance. It returns early when no stances are loaded.
	/// </summary>
	public void ClearInfinityTower()
	{
		if(ItemManager.m_Stances == null || ItemManager.m_Stances.Count==0) return;
		Item stance 		 = ItemManager.m_Stances[PlayerInfo.Instance.m_EquipedStance];
		UIManager.Instance.EnchantStanceUpgrade(m_MainStarBG, m_MainStarText,m_OneCombo,m_OneComboTime, null, null, stance);
		UIManager.Instance.EnchantStanceUpgrade(m_SideStarBG, m_SideStarText,null,null, m_SideGageBar, m_SideGageText, stance);
		}	
	
	//인피니티 마지막 층 도달 시 게임시작 불가
	public void LastFloor()
	{
		// A floor number past the last index of the tower table means every floor is cleared. For
		// example, with 100 entries, floor 100 disables the start button. This method only
		// disables the button; re-enabling is left to `SetStanceEffect`.
		if(PlayerInfo.Instance.InfinityUserInfo.Floor > Config.m_InfinityTower.Length -1)
		{
			StartBtn.isEnabled 	 					= false;
			StartBtn_Label_enable.transform.gameObject.SetActive(true);
			StartBtn_Label.transform.gameObject.SetActive(false);
		}

	}


	public void SetStanceEffect()
	{
		int DefValue  	= 0; //방어력
   		int HPValue 	= 0; 
		if(ItemManager.m_Stances == null || ItemManager.m_Stances.Count==0) return;
		Item stance 		 = ItemManager.m_Stances[PlayerInfo.Instance.m_EquipedStance];

		// An equipped stance that is in use (on cooldown) cannot start a run, so the button
		// switches to its disabled label.
		if(stance.m_UserInfo.useCharacter)
		{
			StartBtn.isEnabled 	 					= false;
			StartBtn_Label_enable.transform.gameObject.SetActive(true);
			StartBtn_Label.transform.gameObject.SetActive(false);

		}
		else
		{
			StartBtn.isEnabled 	 					= true;
			StartBtn_Label_enable.transform.gameObject.SetActive(false);
			StartBtn_Label.transform.gameObject.SetActive(true);
		}

		string statType = stance.m_Info.classType;////미들,롱,샷
		m_StanceEffect.spriteName = statType+"_effect";
		// The level is shown minus one. Level 1 shows nothing, and its badge parent is hidden;
		// level 4 shows "+3"; a fully enchanted stance shows "Max" in NGUI colour markup.
		m_StanceEnchant.text = stance.m_UserInfo.IsFullEnchant? "[FFD34A]Max[-]" : stance.m_UserInfo.level-1 != 0?"+"+(stance.m_UserInfo.level-1):string.Empty;
		m_StanceEnchant.transform.parent.gameObject.SetActive(!(stance.m_UserInfo.level-1 == 0));
		
		// Base DEF and HP come from the stance's skill values. `EnchantStanceHPdef` then gets the
		// same labels and the stance to adjust them.
		DefValue  = DefValue  + (int)stance.GetSkillValue("DEF");
		HPValue   = HPValue   + (int)stance.GetSkillValue("HP");

		m_DefLabel.text 	= DefValue.ToString();
		m_HPLabel.text 		= HPValue.ToString();

		UIManager.Instance.EnchantStanceHPdef(int.Parse(stance.m_Info.index),stance, m_HPLabel, m_DefLabel);
	}



	/// <summary>
	/// Each owned stance gets an on or off icon depending on whether it is in use, and its timer is
	/// visible only while in use. Unowned stances get the off icon with the "not have" overlay and
	/// no timer.
	/// </summary>
	public void SetStanceHaveList()
	{
		Item stance 		 = ItemManager.m_Stances[PlayerInfo.Instance.m_EquipedStance];
	   for(int i=0; i<m_StanceHaveList.Count; ++i)
		{
			if(PlayerInfo.Instance.IsBoughtStance((i+1).ToString()))//가지고 있을때
			{
				StanceUseChack(m_StanceHaveList[i],true,ItemManager.m_Stances[(i+1).ToString()].m_UserInfo.useCharacter);

				if(ItemManager.m_Stances[(i+1).ToString()].m_UserInfo.useCharacter)
				{
					SetStanceTimeValue(i, ItemManager.m_Stances[(i+1).ToString()]);
					StanceTimerList[i].gameObject.SetActive(true);
				}
				else 
					StanceTimerList[i].gameObject.SetActive(false);
			}
			else
			{
				StanceUseChack(m_StanceHaveList[i],false);
				StanceTimerList[i].gameObject.SetActive(false);
			}
		}
	}




	/// <summary>
	/// Shows hours:minutes while at least one whole hour-component remains, and minutes:seconds
	/// below that, each padded to two digits. For example, 1h05m → "01:05" and 0h07m42s → "07:42".
	/// When time is up, it sends a single `CharacterList` request; `IsStanceList` blocks repeats
	/// until the callback clears it, whatever the result.
	/// </summary>
	private void SetStanceTimeValue(int _stanceIndex, Item _item = null)
	{
		TimeSpan RemainingTime = StanceUseEndTime[_stanceIndex] -  DateTime.Now;

		if(RemainingTime.TotalSeconds <= 0)
		{//캐릭터 갱신
			// No refresh while one is already pending, or while a game start is in progress.
			if(IsStanceList || IsGameStart) return; 
			IsStanceList = true;

			PlayerInfo.Instance.CharacterList((HttpNetwork.Packet p, bool success) =>
			{
				IsStanceList = false;
			});
		}
		else
		{
			int hour = RemainingTime.Hours;
			int min  = RemainingTime.Minutes;

			if(RemainingTime.Hours <= 0)
			{
				hour = RemainingTime.Minutes;
				min  = RemainingTime.Seconds;
			}

			if(hour < 10 && min < 10)
				StanceTimerList[_stanceIndex].text =  string.Format("0{0}:0{1}",hour,min);
			else if(hour < 10 && min >= 10)
				StanceTimerList[_stanceIndex].text =  string.Format("0{0}:{1}",hour,min);
			else if(hour >= 10 && min < 10)
				StanceTimerList[_stanceIndex].text =  string.Format("{0}:0{1}",hour,min);
			else
				StanceTimerList[_stanceIndex].text =  string.Format("{0}:{1}",hour,min);
		}
	}



	/// <summary>
	/// Three visual states: owned and idle shows the ON icon; owned and in use shows the OFF icon
	/// without the overlay; not owned shows the OFF icon with the black "not have" overlay.
	/// </summary>
	void StanceUseChack(UISprite stance,bool Have, bool Use = false)
	{
		if(Have)
		{
			stance.transform.FindChild("51_Sprite_FistIconON").gameObject.SetActive(!Use);
			stance.transform.FindChild("51_Sprite_FistIconOFF").gameObject.SetActive(Use);
			stance.transform.FindChild("51_Sprite_FistIconOFF").transform.FindChild("52_Sprite_BlackNotHave").gameObject.SetActive(false);
		}
		else
		{
			stance.transform.FindChild("51_Sprite_FistIconON").gameObject.SetActive(false);
			stance.transform.FindChild("51_Sprite_FistIconOFF").gameObject.SetActive(true);
			stance.transform.FindChild("51_Sprite_FistIconOFF").transform.FindChild("52_Sprite_BlackNotHave").gameObject.SetActive(true);
		}
	}


	/// <summary>
	/// Assumes exactly three mystique and three artifact slots; both arrays must hold at least
	/// three entries.
	/// </summary>
	public void SlotInit()
	{
		for (int i = 0; i < 3; ++i)
		{
			m_MystiqueSlots[i].Clear();
			m_ArtifactSlots[i].Clear();
		}
	}


	/// <summary>
	/// Slots at or beyond the unlocked count are locked first. Equipped items are then placed using
	/// two parallel lists: one gives the slot index and the other the item key. Pairs beyond the
	/// shorter list are skipped.
	/// </summary>
	public void SetItemSlot()
	{
		// 슬롯 초기화
		SlotInit();
		Item item = null;
		GameInfo.StancePriceInfo GetLock;

		// 신비한수정 빈 슬롯
		for (int i = 0; i < 3; ++i)
		{
			// The lock tables are keyed 1 to 3. For example, with one unlocked slot, slots 1 and 2
			// read keys 2 and 3. Each is marked locked only while the player's level is below that
			// key's `limitValue`, and it is labelled "Lv N".
			if((i+1) > PlayerInfo.Instance.m_MystiqueSlot)//해금아직 못했을 때
			{
				GetLock   = GameInfo.m_MystiqueSlotLimitTable[(i+1)];
				m_MystiqueSlots[i].SetLock(PlayerInfo.Instance.m_Level < GetLock.limitValue ? true : false,"Lv "+GetLock.limitValue);
			}
		}

		for (int i = 0; i < PlayerInfo.Instance.m_EquipedMystiquesSlot.Count; ++i)
		{
			if(i < PlayerInfo.Instance.m_EquipedMystiques.Count)
			{
				item = ItemManager.m_Mystiques[PlayerInfo.Instance.m_EquipedMystiques[i]];
				m_MystiqueSlots[PlayerInfo.Instance.m_EquipedMystiquesSlot[i]].Set(item);
			}
		}

		// 유물

		for (int i = 0; i < 3; ++i)
		{
			if((i+1) > PlayerInfo.Instance.m_ArtifactSlot)//해금아직 못했을 때
			{
				GetLock   = GameInfo.m_ArtifactSlotLimitTable[(i+1)];
				m_ArtifactSlots[i].SetLock(PlayerInfo.Instance.m_Level < GetLock.limitValue ? true : false,"Lv "+GetLock.limitValue);
			}
		}

		for (int i = 0; i < PlayerInfo.Instance.m_EquipedArtifactsSlot.Count; ++i)
		{
			if(i < PlayerInfo.Instance.m_EquipedArtifacts.Count)
			{
				item = ItemManager.m_Artifacts[PlayerInfo.Instance.m_EquipedArtifacts[i]];
				m_ArtifactSlots[PlayerInfo.Instance.m_EquipedArtifactsSlot[i]].Set(item);
			}
		}
	}

	public void InfinityGameStart()
	{
		// Set before the request so `Update` won't start a character refresh meanwhile. It is
		// cleared again if the tower is already finished or the server call fails.
		IsGameStart = true;
		if(PlayerInfo.Instance.InfinityUserInfo.Floor > Config.m_InfinityTower.Length -1)
		{
			IsGameStart = false;
			return;
		}
		PlayerInfo.Instance.InfinityTowerGameStart((HttpNetwork.Packet p, bool success) =>
		{
			IsGameStart = success;
			if (success) 	
			{
				GAHelper.GAScreen("InfinityT Enter",0);
				// The current floor is recorded as the run's start floor, both here and on
				// `UIManager`, before the game scene is launched.
				EndFloor = PlayerInfo.Instance.InfinityUserInfo.Floor;
				UIManager.Instance.m_iMapStart = EndFloor;
				UIManager.Instance.m_StoreType = UIManager.eStoreType.InfinityTower;
				UIManager.Instance.UI_GameStart3();
			}
		}); 
	}

}
