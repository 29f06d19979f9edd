/*
 * Builds the infinity-tower floor list. Start asks the server for tower top info and, on success,
 * sets up a recycling scroll view with one row per tower table entry plus one unknown floor above
 * them. It then scrolls to the player's floor and marks that row. FillFloorInfo is the per-row
 * callback: it maps the row index to a floor counted from the top, shows that floor's reward and
 * mode icon, and places the player's ranking marker on the row for the next floor to clear.
 * SetResultItem and SetSprite turn reward and mode names into atlas sprite names.
 */
using UnityEngine;

public class UI_InfinityTowerScroll : MonoBehaviour {
	public static UI_InfinityTowerScroll Instance;
	public GameObject scrollViewTempGo;
	public GameObject scrollUIGird;
	
	public UIScrollView2 scrollView;
	
	void Awake ()
	{
		Instance = this;
	}
	
	void FillFloorInfo(UIListItem item, int index)
	{
		#region 무한탑 - 층 정보
		// Rows run from the top floor down. With 50 table entries, index 0 gives floor 51, which
		// is past the table and drawn as the question-mark floor, and index 49 gives floor 2.
		int _Floor = Config.m_InfinityTower.Length - index + 1;

		if(index > Config.m_InfinityTower.Length)
			_Floor = index - Config.m_InfinityTower.Length;
		
		item.Target.GetComponent<cUIScrollListBase>().Floor_Label.text = Locale.Get("~Eachfloor", _Floor);
		
		if(_Floor <= Config.m_InfinityTower.Length)
		{
			RequitalSet(item, _Floor);
			item.Target.GetComponent<cUIScrollListBase>().Floor_Logo.spriteName = SetSprite(Config.m_InfinityTower[_Floor-1].gameMode);
		} else {
			item.Target.GetComponent<cUIScrollListBase>().Floor_Logo.spriteName = SetSprite("Questionmark");
			QuestionFloor(item, false, _Floor);
		}
		
		
		//User Check
		if(_Floor == PlayerInfo.Instance.InfinityUserInfo.Floor+1)
		{
			// The row for the player's next floor, Floor+1, carries the ranking marker; past the
			// table it uses the question-mark layout instead.
			if(_Floor > Config.m_InfinityTower.Length && _Floor == PlayerInfo.Instance.InfinityUserInfo.Floor+1)
			{
				QuestionFloor(item, true, _Floor);
			} else {
				UserFloorRanking(item);
			}
		} else {
			// Rows are reused, so a marker left from an earlier floor is removed, and a reused
			// question-mark row is redrawn without it.
			if(item.Target.GetComponent<cUIScrollListBase>().User_RankingBG.activeSelf)
			{
				if(_Floor > Config.m_InfinityTower.Length)
				{
					QuestionFloor(item, false, _Floor);
				}
				
				item.Target.GetComponent<cUIScrollListBase>().User_RankingBG.SetActive(false);
				item.Target.GetComponent<cUIScrollListBase>().User_Character.SetActive(false);
			}
		}
        #endregion
	}
	
	void UserFloorRanking(UIListItem item = null)
	{
		if(item != null)
		{
			float fPercent;
			
			// The shown figure is 100 minus Floor as a percent of TopFloor. With Floor 30 and
			// TopFloor 120 the ratio is 0.25, shown as 75; Floor 0 shows 100.
			if(PlayerInfo.Instance.InfinityUserInfo.TopFloor != 0)
			{
				fPercent = (float)PlayerInfo.Instance.InfinityUserInfo.Floor / (float)PlayerInfo.Instance.InfinityUserInfo.TopFloor;
			} else {
				fPercent = 0.0f;
			}
			
			if(PlayerInfo.Instance.InfinityUserInfo.Floor == 0)
			{
				fPercent = 100;
			} else {
				if(fPercent == 0)
				{
					fPercent = 0;
				} else {
					fPercent = 100 - fPercent * 100;
				}
			}
			
			string Percent = string.Empty;
			// Values under 1 keep up to three decimals, so 0.1234 prints as 0.123; larger values
			// keep up to two, so 75.5 prints as 75.5.
			if(fPercent < 1)
			{
				Percent = fPercent.ToString("0.###");
			} else {
				Percent = fPercent.ToString("#0.##");
			}
			
			item.Target.GetComponent<cUIScrollListBase>().User_RankingBG.SetActive(true);
			item.Target.GetComponent<cUIScrollListBase>().User_Character.SetActive(true);
			item.Target.GetComponent<cUIScrollListBase>().User_Percent.text = Locale.Get("InfinityPercent", Percent);
		}
	}
	
	void RequitalSet(UIListItem item = null, int Index = 0)
	{
		item.Target.GetComponent<cUIScrollListBase>().Requital_Icon.transform.parent.gameObject.SetActive(true);
		// Index is a one-based floor, so the table entry used is Index-1.
		item.Target.GetComponent<cUIScrollListBase>().Requital_Icon.spriteName = SetResultItem(item, Config.m_InfinityTower[Index-1].rewardType1.ToString());
		item.Target.GetComponent<cUIScrollListBase>().Requital_Value.text = Locale.Get("Plus", Config.m_InfinityTower[Index-1].rewardValue1);


			// Floors up to the player's next one use the reached stage image; higher floors use
			// the other image.
			if(Index <= PlayerInfo.Instance.InfinityUserInfo.Floor+1)
			{
				item.Target.GetComponent<cUIScrollListBase>().GameMode_infinity_Stage_Img.spriteName = "GameMode_Infinte_Stage_Img";
			} else {
				item.Target.GetComponent<cUIScrollListBase>().GameMode_infinity_Stage_Img.spriteName = "GameMode_Infinte_Stage_Img_02";
			}
	}
	
	void QuestionFloor(UIListItem item = null, bool bSet = false, int index = 0)
	{
		// Only the first floor past the table gets the question-mark reward.
		if(Config.m_InfinityTower.Length+1 == index)
		{
			item.Target.GetComponent<cUIScrollListBase>().Requital_Icon.transform.parent.gameObject.SetActive(true);
			item.Target.GetComponent<cUIScrollListBase>().Requital_Icon.spriteName = SetResultItem(item, "Questionmark");
			item.Target.GetComponent<cUIScrollListBase>().Requital_Value.text = Locale.Get("Plus", Locale.Get("QuestionFloor"));
		}

		if(bSet)
		{
			item.Target.GetComponent<cUIScrollListBase>().GameMode_infinity_Stage_Img.spriteName = "GameMode_Infinte_Stage_Img";
			UserFloorRanking(item);
		} else {
			item.Target.GetComponent<cUIScrollListBase>().GameMode_infinity_Stage_Img.spriteName = "GameMode_Infinte_Stage_Img_02";
		}
	}

	void OnEnable()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
        if(Config.Instance != null)
		{
			PlayerInfo.Instance.InfinityTowerTopInfo(delegate (HttpNetwork.Packet p, bool success)
			{
				if(success)
				{
					// The extra item makes room for the unknown floor above the table.
					int iNumItems = Config.m_InfinityTower.Length+1;
					scrollView.Init(iNumItems, FillFloorInfo, scrollViewTempGo);
					
					Instance.scrollReflash();
					Instance.UserScrollInfo();
				}
			});
		}
    }
	
	public void scrollReflash()
	{
		if(scrollView.panel.gameObject == null)
			return;
		
		// When Floor is above Length-2, the panel scrolls to cellHeight times 3 minus the panel
		// height. Otherwise it scrolls to cellHeight times (Length - Floor + 1) minus the panel
		// height, e.g. 41 cells for 50 entries and Floor 10.
		if(PlayerInfo.Instance.InfinityUserInfo.Floor > Config.m_InfinityTower.Length-2)
		{
			SpringPanel.Begin(scrollView.panel.gameObject, new Vector3(0f, scrollView.cellHeight * (Config.m_InfinityTower.Length - Config.m_InfinityTower.Length + 3) - scrollView.panel.height, 0f), 13f, scrollView.UpdateCurrentPosition);
		} else {
			SpringPanel.Begin(scrollView.panel.gameObject, new Vector3(0f, scrollView.cellHeight * (Config.m_InfinityTower.Length - PlayerInfo.Instance.InfinityUserInfo.Floor+1) - scrollView.panel.height, 0f), 13f, scrollView.UpdateCurrentPosition);
		}
			
	}
	
	public void UserScrollInfo()
	{
		// Rows are named by list index, and Length - Floor is the index of floor Floor+1, e.g. 40
		// for 50 entries and Floor 10.
		int index = Config.m_InfinityTower.Length - PlayerInfo.Instance.InfinityUserInfo.Floor;
		string TargetName = "item index:" + index;
		if(gameObject.transform.FindChild(TargetName)  != null)
		{
			if(PlayerInfo.Instance.InfinityUserInfo.Floor < Config.m_InfinityTower.Length)
			{
				UserFloorRanking(gameObject.transform.FindChild(TargetName).GetComponent<cUIScrollListBase>().ListItem);
				RequitalSet(gameObject.transform.FindChild(TargetName).GetComponent<cUIScrollListBase>().ListItem, PlayerInfo.Instance.InfinityUserInfo.Floor+1);
			} else {
				QuestionFloor(gameObject.transform.FindChild(TargetName).GetComponent<cUIScrollListBase>().ListItem, true, Config.m_InfinityTower.Length+1);
			}
			
			// Near the top, the row for the player's current floor may still show a marker, so it
			// is hidden.
			if(PlayerInfo.Instance.InfinityUserInfo.Floor >= Config.m_InfinityTower.Length-2)
			{
				int index2 = Config.m_InfinityTower.Length - PlayerInfo.Instance.InfinityUserInfo.Floor + 1;
				string TargetName2 = "item index:" + index2;
				if(gameObject.transform.FindChild(TargetName2)  != null)
				{
					gameObject.transform.FindChild(TargetName2).GetComponent<cUIScrollListBase>().User_RankingBG.SetActive(false);
					gameObject.transform.FindChild(TargetName2).GetComponent<cUIScrollListBase>().User_Character.SetActive(false);
				}
			}
		}
	}
	
	string SetResultItem(UIListItem item, string eMode)
	{
		string Str = eMode;
		// Scale resets first because Gold and Stamina enlarge the icon and rows are reused. A name
		// not listed is returned unchanged as the sprite name.
		item.Target.GetComponent<cUIScrollListBase>().Requital_Icon.transform.localScale = Vector3.one;
		switch(Str)
		{
		case "MasteryPoint" : //마스터리 포인트
			Str = "Icon_SkillPoint";
			break;
		case "Cash" : //현금
			Str = "Main_Top_Icon_02";
			break;
		case "Gold" : //골드
			Str = "Main_Top_Icon_01";
			item.Target.GetComponent<cUIScrollListBase>().Requital_Icon.transform.localScale += new Vector3(0.2f, 0.2f, 0.2f);
			break;
		case "Ticket" : //고급 유산뽑기권(다이아)
			Str = "Event_Icon_07";
			break;
		case "HighTicket" : //고급 유산뽑기권(골드)
			Str = "Event_Icon_06";
			break;
		case "Sticket" : //찌르기
			Str = "Icon_GM_DrawTicket";
			break;
		case "Mticket" : //유산
			Str = "Icon_S_DrawTicket";
			break;
		case "LotteryPoint" : //뽑기권
			Str = "11_Mission_06_PresentPoint";
			break;
		case "Stamina" : //스태미나
			Str = "Noodles_Icon_01";
			item.Target.GetComponent<cUIScrollListBase>().Requital_Icon.transform.localScale += new Vector3(0.8f, 0.8f, 0.8f);
			break;
		case "Questionmark" :
			Str = "01_Game_Mode_Icon_06";
			break;
		}
		return Str;
	}
	
	public string SetSprite(string eMode)
	{
		// An unlisted mode returns an empty sprite name.
		string Str = string.Empty;
		
		switch(eMode)
		{
		case "MobRound":
			Str = "Icon_StageMob";
			break;
		case "BossRound":
			Str = "Icon_StageBoss";
			break;
		case "BossRound_Raid":
			Str = "Icon_StageBoss";
			break;
		case "DefenderRound":
			Str = "Icon_StageDefend";
			break;
		case "DaggerRound":
			Str = "Icon_Stagedagger";
			break;
		case "BombRound":
			Str = "Icon_StageBomb";
			break;
		case "RetroFilmRound":
			Str = "Icon_Retro";
			break;
		case "ThunderStormRound":
			Str = "Icon_Thunder";
			break;
		case "LightSwordRound":
			Str = "Icon_StageLightSword";
			break;
		case "NunchakuRound":
			Str = "Icon_StageNunchaku";
			break;
		case "SmashRound":
			Str = "Icon_StageSmash";
			break;
		case "SpeedRound":
			Str = "Icon_StageSpeed";
			break;
		case "TrapRound":
			Str = "Icon_StageMob";
			break;
		case "Questionmark":
			Str = "Main_Lobby_Icon_08_Mission";
			break;
		}
		return Str;
	}
}
