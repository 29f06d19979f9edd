using UnityEngine;

public class UI_OPMainLobby_Character : MonoBehaviour
{
    public static UI_OPMainLobby_Character Instance;
   
    public UILabel       m_NickName;
    public UILabel       m_RankName;   
	
	public UISlot[]		m_MystiqueSlots;
	public UISlot[]   	m_ArtifactSlots;
	
	public UILabel 		m_MystiqueInven;
	public UILabel 		m_ArtifactInven;
    public UISprite      m_StanceEffect;
    public UILabel       m_StanceEnchant;
    public GameObject    m_Union_Effect;

    public CharAnimationLobby m_AniController;
    public GameObject    m_NewPresent;
    public UILabel       m_PresentPoint;
    public UILabel       m_Presentpercent;

    public GameObject    m_BtnGoogle;
    public GameObject    m_BtniOS;
    public GameObject    m_NewMail;

    public GameObject    m_StartBtns;
    
    public GameObject    m_StanceSaleIcon;
    public GameObject    m_MystiqueSaleIcon;
    public GameObject    m_TripleMoneyIcon;
    public UILabel       m_TripleMoneyLabel;
    public UILabel       m_TripleMoneyLabel_shadow;

    #region 강화 UI
    public GameObject   obj_100_Sprite_440;
               UISprite sprite_PointGageBarBG;
               UISprite sprite_PointGageBar;
               UILabel  label_PointGageLabel;
               UISprite sprite_EnchantStanceStar;
               UILabel  label_EnchantStanceStep;
    #endregion

    public UILabel m_InfinityLabel;

    public enum eButtonType
    {
        Stance = 0,
        Mystique,
        Artifact,
        Friend,
        Mission,
        Gatcha
    }

    public GameObject[] m_NewMarks;

    // 내가 무엇인가를 보유하고 있는 상태에서 클릭시, 보유 갯수를 초기갯수(밀림)부터 다시 계산해줘야 되기 때문에 처리
    public bool m_bNewStance = false;
    public bool m_bNewMystique = false;
    public bool m_bNewAritfact = false;

    public enum eSlotOpen
    {
        MystiqueSlot,
        ArtifactSlot
    }
    public eSlotOpen m_SlotOpen;

    #region MonoBehaviour
    bool bStart = true;

    void Start()
    {
        Instance = this;
        
        SetNewMark(eButtonType.Mission, false);

#if UNITY_ANDROID
        m_BtnGoogle.SetActive(true);
        m_BtniOS.SetActive(false);
#endif
#if UNITY_IPHONE
        m_BtnGoogle.SetActive(false);
        m_BtniOS.SetActive(true);
#endif

        #region 강화 UI
        if (GameInfo.ClientVersion >= GameInfo.VersionTrainStance)
        {
            if (obj_100_Sprite_440 != null)
            {
                obj_100_Sprite_440.SetActive(true);
                sprite_EnchantStanceStar = obj_100_Sprite_440.transform.FindChild("14_Sprite_Star")           .GetComponent<UISprite>();
                label_EnchantStanceStep  = sprite_EnchantStanceStar.transform .FindChild("15_Label_GradDigit").GetComponent<UILabel >();

                 sprite_PointGageBarBG   = obj_100_Sprite_440.transform.FindChild("12_Sprite_ExpBG")          .GetComponent<UISprite>();
                 sprite_PointGageBar     = sprite_PointGageBarBG.transform     .FindChild("13_Sprite_Exp")   .GetComponent<UISprite>();
                 label_PointGageLabel    = sprite_PointGageBarBG.transform     .FindChild("16_Label_ExpDigit").GetComponent<UILabel >();
            }
        }
        #endregion
    }

    void OnEnable()
    {
    }

    /// <summary>
    /// 할인정보가 있는지 체크 (강화상점)
    /// </summary>
    private void CheckSale()
    {
        bool bIsSale = false;
        foreach (GameInfo.StancePriceInfo info in GameInfo.m_StancePriceTable.Values)
        {
            if (info.saleFactor > 0)
            {
                bIsSale = true;
                break;
            }
        }

        m_StanceSaleIcon.SetActive(bIsSale);

        bIsSale = false;
        foreach(GameInfo.StancePriceInfo info in GameInfo.m_MystiqueLimitTable.Values)
        {
            if (info.saleFactor > 0)
            {
                bIsSale = true;
                break;
            }
        }

        m_MystiqueSaleIcon.SetActive(bIsSale);
    }

    void Update()
    {
        if (GameInfo.IsLoaded && PlayerInfo.Instance.m_bIsLogined)
        {
            if (bStart)
            {
                bStart = false;

                SetItemSlot();
                SendCheckCountInfo();
                CheckSale();

                if (Config.Instance.survivialCoinBonusFactor > 1f)
                {
                    m_TripleMoneyIcon.SetActive(true);
                    m_TripleMoneyLabel.text = Config.Instance.survivialCoinBonusFactor.ToString();
                    m_TripleMoneyLabel_shadow.text = Config.Instance.survivialCoinBonusFactor.ToString();
                }
            }
        }

        CheckNewMark();

        if (GameInfo.IsLoaded && PlayerInfo.Instance.m_bIsLogined)
        {
            if (m_iBeforeMoney < PlayerInfo.Instance.m_Money)
            {
                m_iBeforeMoney = PlayerInfo.Instance.m_Money;
                AchieveManager.CheckAchievements(AchieveManager.eType.Money);
            }
        }
    }

	public void Init()
	{
		for( int nIndex = 0; nIndex < 3; ++nIndex )
		{
			m_MystiqueSlots[nIndex].Clear();
			m_ArtifactSlots[nIndex].Clear();	
		}	
	}

    public void SendCheckCountInfo()
    {
        #region 서버에 데이터 요청

        PlayerInfo.Instance.Lobby((p, success) => 
        {
        });
        #endregion
    }

    public void CheckNewMark()
    {
        if (PlayerInfo.Instance != null)
        {
            SetMailMark(PlayerInfo.Instance.m_messageCount > 0);

            SetNewMark(eButtonType.Friend, PlayerInfo.Instance.m_friendRequestCount > 0);

            SetNewMark(eButtonType.Stance, m_bNewStance);
            SetNewMark(eButtonType.Mystique, (m_bNewMystique || PlayerInfo.Instance.m_MystiqueSlot > PlayerInfo.Instance.m_EquipedMystiques.Count) );
            SetNewMark(eButtonType.Artifact, (m_bNewAritfact || PlayerInfo.Instance.m_ArtifactSlot > PlayerInfo.Instance.m_EquipedArtifacts.Count) );

            SetNewMark (eButtonType.Gatcha, PlayerInfo.Instance.m_lotteryCoupon > 0 || PlayerInfo.Instance.m_lotteryHighCoupon > 0);
        }
	}

    public void SetMessageCount(bool bSet = false)
    {
        if (PlayerInfo.Instance != null)
        {
            if (PlayerInfo.Instance.m_messageCount > 0)
            {
                if (bSet)
                {
                    PlayerInfo.Instance.m_messageCount = 0;
                }
                else
                {
                    PlayerInfo.Instance.m_messageCount -= 1;
                }
            }
        }
    }

    public void SetFriendRequestCount()
    {
        if (PlayerInfo.Instance != null)
        {
            if (PlayerInfo.Instance.m_friendRequestCount > 0)
            {
                PlayerInfo.Instance.m_friendRequestCount -= 1;
            }
        }
    }
    #endregion

    #region UI
    long m_iBeforeMoney = 0;

    public void SetMailMark(bool bSet)
    {
        m_NewMail.SetActive(bSet);
    }

    public void SetNewMark(eButtonType eType, bool bActive)
    {
        m_NewMarks[(int)eType].SetActive(bActive);
    }

    public void SetItemSlot()
	{
        //메인장비 표시
		Init ();			     
		Item item = null;
		
		GameInfo.StancePriceInfo limitInfo;

		for (int i = 0; i < 3; i++)
		{
			if(i + 1 > PlayerInfo.Instance.m_MystiqueSlot)
			{
				limitInfo = GameInfo.m_MystiqueSlotLimitTable[i+1];
                
				m_MystiqueSlots[i].SetLock(PlayerInfo.Instance.m_Level < limitInfo.limitValue, "Lv " + limitInfo.limitValue);
			}
		}
		
		for (int i = 0; i < PlayerInfo.Instance.m_EquipedMystiquesSlot.Count; ++i)
		{
			if (i < PlayerInfo.Instance.m_EquipedMystiques.Count)
			{
				item = ItemManager.m_Mystiques[PlayerInfo.Instance.m_EquipedMystiques[i]];
				m_MystiqueSlots[PlayerInfo.Instance.m_EquipedMystiquesSlot[i]].Set(item);
			}
		}
		
		for (int i = 0; i < 3; i++)
		{
			if(i + 1 > PlayerInfo.Instance.m_ArtifactSlot)
			{
				limitInfo = GameInfo.m_ArtifactSlotLimitTable[i + 1];
				m_ArtifactSlots[i].SetLock(PlayerInfo.Instance.m_Level < limitInfo.limitValue, "Lv " + limitInfo.limitValue);
			}
		}
		
		for (int i = 0; i < PlayerInfo.Instance.m_EquipedArtifactsSlot.Count; ++i)
		{			
			if (i < PlayerInfo.Instance.m_EquipedArtifacts.Count)
			{
				item = ItemManager.m_Artifacts[PlayerInfo.Instance.m_EquipedArtifacts[i]];					
				m_ArtifactSlots[PlayerInfo.Instance.m_EquipedArtifactsSlot[i]].Set(item);
			}
		}
		
		SetNickName();
		
		GameInfo.RankRewardInfo rankInfo = System.Array.Find<GameInfo.RankRewardInfo>(GameInfo.m_RankInfoTable, (element) => { return element.index == PlayerInfo.Instance.m_LeagueGrade; });
		
		if( null != rankInfo )
		{
			m_RankName.text = Locale.Get( rankInfo.name );
		}
		
        SetStanceEffect();
		SetPresentLable();
		SetHaveCountLable();
    }

    // 스탠스 번호로 좌표지정
    public void SetStancesPosition()
    {
        string stanceName = ItemManager.m_Stances[PlayerInfo.Instance.m_EquipedStance].m_Info.classType;
        float xPos = 0f;
        switch (stanceName)
        {
            case "Mantis":          xPos = 281f;    break;
            case "Drunken":         xPos = 252f;    break;
            case "Crane":           xPos = 222f;    break;
            case "Eagle":           xPos = 290f;    break;
            case "Tiger":           xPos = 265f;    break;
        }

        m_AniController.transform.localPosition = new Vector3(xPos, -193.7793f, 0f);
    }

    public void SetPresentLable()
    {
		if ( PlayerInfo.Instance.m_lotteryPoint < 10 * Config.Instance.usePresentPoint) {
			int cnt = (int)(PlayerInfo.Instance.m_lotteryPoint / Config.Instance.usePresentPoint);
			if(cnt > 0)
            {
				m_NewPresent.SetActive (true);
				m_PresentPoint.text = ((int)(PlayerInfo.Instance.m_lotteryPoint / Config.Instance.usePresentPoint)).ToString ();
			}
			else
            {
				m_NewPresent.SetActive (false);
			}
			m_Presentpercent.text = (PlayerInfo.Instance.m_lotteryPoint % Config.Instance.usePresentPoint).ToString () + "/" + Config.Instance.usePresentPoint;
		} else {
			m_NewPresent.SetActive (true);
			m_PresentPoint.text = "10";
			m_Presentpercent.text = "0/" + Config.Instance.usePresentPoint;
		}

        if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower)
        {
            if (PlayerInfo.Instance.InfinityUserInfo.CompleteTower)
            {
                m_InfinityLabel.text = Locale.Get("Ok");
            }
            else
            {
                m_InfinityLabel.text = Locale.Get("Not");
            }
        }

        Item equipedStance = ItemManager.m_Stances[PlayerInfo.Instance.m_EquipedStance];

        if (GameInfo.ClientVersion >= GameInfo.VersionTrainStance)
        {
            if (equipedStance != null && obj_100_Sprite_440 != null)
                UIManager.Instance.EnchantStanceUpgrade(sprite_EnchantStanceStar, label_EnchantStanceStep,
                                                        null                    , null                    ,
                                                        sprite_PointGageBar     , label_PointGageLabel    , equipedStance, null, false);
        }
    }

    /// <summary>
    /// 스탠스 정보 보여주기 + 스탠스 에니메이션 변경
    /// </summary>
    public void SetStanceEffect()
    {
        if (ItemManager.m_Stances != null && ItemManager.m_Stances.Count > 0)
        {
            Item item = ItemManager.m_Stances[PlayerInfo.Instance.m_EquipedStance];

            string classType = item.m_Info.classType;
            m_StanceEffect.spriteName = classType + "_effect";

            m_StanceEnchant.text = (item.m_UserInfo.IsFullEnchant) ? "[FFD34A]Max[-]" : (item.m_UserInfo.level-1 != 0) ? "+" + (item.m_UserInfo.level-1) : "";
            m_StanceEnchant.transform.parent.gameObject.SetActive((item.m_UserInfo.level - 1) == 0 ? false : true);

            SetUnionEffect(item);

            string stanceName = ItemManager.m_Stances[PlayerInfo.Instance.m_EquipedStance].m_Info.classType;
            if (m_AniController != null)
            {
                m_AniController.playIdle (stanceName);
            }
        }
    }

    public void SetUnionEffect(Item item)
    {
        m_Union_Effect.SetActive(false);

        foreach (Skill skill in item.m_AbilityList)
        {
            if(skill.CheckUnion())
            {
                m_Union_Effect.SetActive(true);
                break;
            }
        }

    }

    public void SetHaveCountLable()
    {
		int nMax = 0;
		System.Collections.Generic.Dictionary<int, Item> item = null;

		item = ItemManager.m_Mystiques;
		nMax = GameInfo.m_MystiqueList.Count;
		
		m_MystiqueInven.text = item.Count + "/" + nMax.ToString ();

		item = null;

		item = ItemManager.m_Artifacts;
		nMax = PlayerInfo.Instance.m_ArtifactInvenMax;
		m_ArtifactInven.text = item.Count + "/" + nMax.ToString ();
	}
	
	public void SetNickName()
	{
		m_NickName.text = PlayerInfo.Instance.m_Nickname;
	}
    #endregion
}
