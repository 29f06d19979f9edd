/*
 * The player's own state: account, currencies, items, progress, tutorials and options. It is
 * loaded from PlayerPrefs the first time Instance is read and written back by Save. Money and cash
 * are kept encoded in memory and read back decoded. The requests to the game server report
 * through an OnResult callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

public class PlayerInfo
{
	public delegate void OnResult(HttpNetwork.Packet p, bool success);

	public enum eLoginType
	{
		Login_Null,
		Login_Manual,
		Login_Guest
	}

	public enum eTutorialStep
	{
		Sky = 1,
		END = 4,
		Angel,
		Brawler
	}

	public class ItemUserInfo
	{
		public int id;
		public string itemIndex;
		public int level = 1;
		public int trainValue;
		public bool useCharacter;
		public DateTime createTime;
		public DateTime serverTime;

		public ItemUserInfo()
		{
		}

		public ItemUserInfo(CustomNetwork.ServerItemInfo info)
		{
			id = info.i;
			itemIndex = info.o;
			level = info.l;
			trainValue = info.t;
		}

		public bool IsFullEnchant
		{
			get { return level > GameInfo.m_EnchantPriceTable.Length; }
		}
	}

	public class UserSimpleInfo
	{
		public int m_iUserID;
		public string m_NickName;
		public int m_ilevel;
		public int m_iRank;
		public int m_iScore;
		public string m_AccessTime = string.Empty;
		public DateTime m_PlayDate;
		public DateTime m_PresentDate;
		public ItemUserInfo m_StanceInfo;
		public List<ItemUserInfo> m_MystiqueInfos = new List<ItemUserInfo>();
		public List<ItemUserInfo> m_ArtifactInfos = new List<ItemUserInfo>();

		public UserSimpleInfo()
		{
		}

		public UserSimpleInfo(CustomNetwork.RankInfo info)
		{
			m_iUserID = info.userID;
			m_NickName = info.nickname;
			m_ilevel = info.level;
			m_iRank = info.rank;
			m_iScore = info.score;
			m_StanceInfo = new ItemUserInfo(info.character);
		}
	}

	public struct StatInfo
	{
		public float m_fLife = 0f;
		public float m_fDef = 0f;
		public float m_fDodge = 0f;
		public float m_fPointFactor = 1f;
		public float m_fMoneyFactor = 1f;
		public float m_fExpFactor = 1f;
		public float m_fHealFactor = 1f;
		public float m_fTimeFactor = 1f;
		public float m_fWeaponUsePoint = 0f;
		public float m_fMystiqueHeal = 0f;
		public float m_fFreeheatPointFactor = 0f;
		public float m_fBallUsePoint = 0f;
		public float m_fTheOneGageFactor = 1f;
		public float m_fFistPoint = 0f;
		public float m_fGreyPointFactor = 0f;
		public float m_fGreyMoneyFactor = 0f;
		public float m_fMissDelay = 0f;
		public float m_fTheOneNeedNumMob = 30f;
		public float m_fTheOneTime1 = 0f;
		public float m_fTheOneTime2 = 0f;
		public float m_fTheOneTime3 = 0f;

		public StatInfo()
		{
		}

		public void Reset()
		{
			this = new StatInfo();
		}
	}

	public class ClearStageInfo
	{
		public int isClear;
		public int isPerfect;
		public int bestScore;
		public int clearCount;
	}

	public class NoticeInfo
	{
		public string title;
		public string url;
		public DateTime createDate;
	}

	public class BoosterItemInfo
	{
		public int instantItemID;
		public int amount;
		public int randomItemID;
	}

	public class InfinityTowerInfo
	{
		public int Floor;
		public int StartFloor;
		public int TopFloor;
		public string TopUserName = string.Empty;
		public bool CompleteTower;
	}

	const string SaveKey = "PlayerInfo";

	static PlayerInfo _instance;
	public static PlayerInfo Instance
	{
		get
		{
			if (_instance == null)
			{
				string json = PlayerPrefs.GetString(SaveKey);
				_instance = string.IsNullOrEmpty(json) ? new PlayerInfo() : JsonMapper.ToObject<PlayerInfo>(json);
				_instance.m_ClearedStages = _instance.m_ClearedStages_Nomal;
			}
			return _instance;
		}
	}

	static readonly int m_iEncryptKey = new System.Random().Next();

	public int m_PlayerID = -1;
	public string m_LoginID = string.Empty;
	public string m_LoginPW = string.Empty;
	public string m_Nickname = string.Empty;
	public bool m_bGPGLogin;
	public bool m_bGusestStart;
	public bool m_bIsLogined;
	public int m_bLoginType;
	public int m_UserCode;
	public int m_idevelopment;
	public string m_ApplicationOpenURL = string.Empty;
	public string GCMID = string.Empty;
	public string m_PlayCode = string.Empty;

	public bool isBGSoundOn = true;
	public bool isEffectSoundOn = true;
	public bool isStaminaLacalPushOn = true;
	public long m_iVibrateValue;
	public bool isAdFree;
	public bool isStaminaFree;

	string m_strMoney = string.Empty;
	string m_strCash = string.Empty;
	public long m_Money { get { return GetEncryptionValue(m_strMoney); } set { m_strMoney = SetEncryptionValue((int)value); } }
	public long m_Cash { get { return GetEncryptionValue(m_strCash); } set { m_strCash = SetEncryptionValue((int)value); } }
	public int m_Level = 1;
	public int m_Exp;
	public int m_Stamina;
	public int m_StaminaMax = 5;
	float m_fStaminaChargeTime;
	public int m_lotteryPoint;
	public int m_lotteryCoupon;
	public int m_lotteryHighCoupon;
	public int m_iVipRemainSeconds;
	public int BuyID;

	public List<ItemUserInfo> m_StanceInfos = new List<ItemUserInfo>();
	public List<ItemUserInfo> m_MystiqueInfos = new List<ItemUserInfo>();
	public List<ItemUserInfo> m_ArtifactInfos = new List<ItemUserInfo>();
	public string m_EquipedStance = "1";
	public List<int> m_EquipedMystiques = new List<int>();
	public List<int> m_EquipedMystiquesSlot = new List<int>();
	public List<int> m_EquipedArtifacts = new List<int>();
	public List<int> m_EquipedArtifactsSlot = new List<int>();
	public int m_MystiqueSlot = 1;
	public int m_ArtifactSlot = 1;
	public int m_ArtifactInvenMax;
	public List<BoosterItemInfo> m_BoosterItemInventory = new List<BoosterItemInfo>();

	public StatInfo m_Stat = new StatInfo();
	public StatInfo m_BackupStat = new StatInfo();
	public bool IsPoisonHero;
	public bool IsPoisonDamageApply;
	public bool IsHardSuvival;

	public List<ClearStageInfo> m_ClearedStages;
	public List<ClearStageInfo> m_ClearedStages_Nomal = new List<ClearStageInfo>();
	public List<ClearStageInfo> m_ClearedStages_Hard = new List<ClearStageInfo>();
	public int m_iUnlockStage;
	public int m_iMarkedStageIndex_Nomal;
	public int m_iMarkedStageIndex_Hard;
	public int m_LastStage;
	public InfinityTowerInfo InfinityUserInfo = new InfinityTowerInfo();

	public int m_TutorialState;
	public bool m_Tutorial_Brawler;
	public bool m_Tutorial_TheOne;
	public bool m_Tutorial_Angel;
	public bool m_Tutorial_SmashRound;
	public bool m_Tutorial_Mystique;
	public bool m_Tutorial_Artifact;
	public bool m_Tutorial_Suvival;

	public Dictionary<string, int> m_AchievementInfos = new Dictionary<string, int>();
	public int m_LeagueGrade;
	public int m_LeagueRank;
	public List<UserSimpleInfo> m_RankingList = new List<UserSimpleInfo>();
	public List<string> m_LeaderboardRanks = new List<string>();
	public List<int> m_LeaderboardScores = new List<int>();

	public List<UserSimpleInfo> m_FriendInfos = new List<UserSimpleInfo>();
	public List<UserSimpleInfo> m_FriendRequestInfos = new List<UserSimpleInfo>();
	public List<UserSimpleInfo> m_FriendFindInfos = new List<UserSimpleInfo>();
	public UserSimpleInfo m_PlayFriend;
	public int m_friendRequestCount;
	public int m_messageCount;
	public int m_MesssageCount;

	public bool m_Attend;
	public int m_AttendCount;
	public int m_AttendRemainDays;
	public bool m_bShowNotice;
	public string m_NoticeText = string.Empty;
	public string m_NoticeTexUrl = string.Empty;
	public bool m_bShowSpecial;
	public string m_SpecialItemRemainTime = string.Empty;

	public List<HttpNetwork.Packet> m_OfflinePackets = new List<HttpNetwork.Packet>();

	public static void Save()
	{
		PlayerInfo p = Instance;
		PlayerPrefs.SetString(SaveKey, JsonMapper.ToJson(new Dictionary<string, object> {
			{ "m_PlayerID", p.m_PlayerID }, { "m_LoginID", p.m_LoginID }, { "m_LoginPW", p.m_LoginPW },
			{ "m_Nickname", p.m_Nickname }, { "m_bGPGLogin", p.m_bGPGLogin }, { "m_bGusestStart", p.m_bGusestStart },
			{ "m_UserCode", p.m_UserCode }, { "isBGSoundOn", p.isBGSoundOn }, { "isEffectSoundOn", p.isEffectSoundOn },
			{ "isStaminaLacalPushOn", p.isStaminaLacalPushOn }, { "m_iVibrateValue", p.m_iVibrateValue },
			{ "m_Money", p.m_Money }, { "m_Cash", p.m_Cash }, { "m_Level", p.m_Level }, { "m_Exp", p.m_Exp },
			{ "m_Stamina", p.m_Stamina }, { "m_lotteryPoint", p.m_lotteryPoint }, { "m_lotteryCoupon", p.m_lotteryCoupon },
			{ "m_lotteryHighCoupon", p.m_lotteryHighCoupon }, { "m_StanceInfos", p.m_StanceInfos },
			{ "m_MystiqueInfos", p.m_MystiqueInfos }, { "m_ArtifactInfos", p.m_ArtifactInfos },
			{ "m_EquipedStance", p.m_EquipedStance }, { "m_EquipedMystiques", p.m_EquipedMystiques },
			{ "m_EquipedMystiquesSlot", p.m_EquipedMystiquesSlot }, { "m_EquipedArtifacts", p.m_EquipedArtifacts },
			{ "m_EquipedArtifactsSlot", p.m_EquipedArtifactsSlot }, { "m_MystiqueSlot", p.m_MystiqueSlot },
			{ "m_ArtifactSlot", p.m_ArtifactSlot }, { "m_ArtifactInvenMax", p.m_ArtifactInvenMax },
			{ "m_BoosterItemInventory", p.m_BoosterItemInventory }, { "m_ClearedStages_Nomal", p.m_ClearedStages_Nomal },
			{ "m_ClearedStages_Hard", p.m_ClearedStages_Hard }, { "m_iUnlockStage", p.m_iUnlockStage },
			{ "m_iMarkedStageIndex_Nomal", p.m_iMarkedStageIndex_Nomal }, { "m_iMarkedStageIndex_Hard", p.m_iMarkedStageIndex_Hard },
			{ "m_TutorialState", p.m_TutorialState }, { "m_Tutorial_Brawler", p.m_Tutorial_Brawler },
			{ "m_Tutorial_TheOne", p.m_Tutorial_TheOne }, { "m_Tutorial_Angel", p.m_Tutorial_Angel },
			{ "m_Tutorial_SmashRound", p.m_Tutorial_SmashRound }, { "m_Tutorial_Mystique", p.m_Tutorial_Mystique },
			{ "m_Tutorial_Artifact", p.m_Tutorial_Artifact }, { "m_Tutorial_Suvival", p.m_Tutorial_Suvival },
			{ "m_AchievementInfos", p.m_AchievementInfos }, { "m_LeagueGrade", p.m_LeagueGrade },
			{ "m_LeagueRank", p.m_LeagueRank }, { "m_SpecialItemRemainTime", p.m_SpecialItemRemainTime }
		}));
	}

	public static void SyncPlayerInfo(bool bShowWait = true)
	{
		Save();
		if (Instance.IsOnLine)
			throw new NotImplementedException();
	}

	public void Reset()
	{
		m_PlayerID = -1;
		m_LoginID = string.Empty;
		m_LoginPW = string.Empty;
		m_bGPGLogin = false;
		m_bIsLogined = false;
		Save();
	}

	public bool IsOnLine { get { return m_bLoginType == (int)eLoginType.Login_Manual; } }
	public bool IsOffLine { get { return m_bLoginType == (int)eLoginType.Login_Guest; } }
	public bool IsGuest { get { return m_bLoginType == (int)eLoginType.Login_Null; } }

	public bool IsDataLoaded()
	{
		return Config.IsLoaded && GameInfo.IsLoaded;
	}

	public int GetEncryptionValue(string value)
	{
		return string.IsNullOrEmpty(value) ? 0 : int.Parse(value) ^ m_iEncryptKey;
	}

	public string SetEncryptionValue(int value)
	{
		return (value ^ m_iEncryptKey).ToString();
	}

	public string AddEncryptionValue(string value, int add)
	{
		return SetEncryptionValue(GetEncryptionValue(value) + add);
	}

	public string SerializeWithPlayCodeRC4(string value)
	{
		return RC4Crypt.EncryptRC4(m_PlayerID.ToString(), m_PlayCode + value);
	}

	public void AddMoney(int iMoney)
	{
		m_Money += iMoney;
		Save();
	}

	public void PayMoney(int iMoney)
	{
		AddMoney(-iMoney);
	}

	public void AddCash(int iCash)
	{
		m_Cash += iCash;
		Save();
	}

	public void PayCash(int iCash)
	{
		AddCash(-iCash);
	}

	public void AddExp(int iExp)
	{
		m_Exp += iExp;
		while (m_Level < GameInfo.m_LevelTable.Length && m_Exp >= GameInfo.CurrentLevelInfo.nextExp)
		{
			m_Exp -= GameInfo.CurrentLevelInfo.nextExp;
			m_Money += GameInfo.CurrentLevelInfo.rewardValueMoney;
			m_Cash += GameInfo.CurrentLevelInfo.rewardValueCash;
			m_Level++;
		}
		Save();
	}

	public void AddStamina(int iStamina)
	{
		m_Stamina += iStamina;
		Save();
	}

	public void UpdateStamina()
	{
		if (m_Stamina < m_StaminaMax)
		{
			m_fStaminaChargeTime += Time.unscaledDeltaTime;
			if (m_fStaminaChargeTime >= Config.Instance.staminaPerSec)
			{
				m_fStaminaChargeTime = 0f;
				AddStamina(1);
			}
		}
		else
		{
			m_fStaminaChargeTime = 0f;
		}
		int iRemain = m_Stamina < m_StaminaMax ? (int)(Config.Instance.staminaPerSec - m_fStaminaChargeTime) : 0;
		UIMainLobbyBG.Instance.UpdateStaminaLabel(Util.StaminaLabelToString(iRemain));
	}

	public void AddBoosterItem(int itemID, int amount)
	{
		BoosterItemInfo booster = m_BoosterItemInventory.Find(x => x.instantItemID == itemID);
		if (booster == null)
		{
			booster = new BoosterItemInfo { instantItemID = itemID };
			m_BoosterItemInventory.Add(booster);
		}
		booster.amount += amount;
		Save();
	}

	public void AddAchievementInfo(string type, int iStep)
	{
		int iCount;
		m_AchievementInfos.TryGetValue(type, out iCount);
		m_AchievementInfos[type] = iCount + iStep;
		Save();
	}

	public bool SetAchievementInfo(string type, int iStep)
	{
		int iCount;
		if (m_AchievementInfos.TryGetValue(type, out iCount) && iCount >= iStep)
			return false;
		m_AchievementInfos[type] = iStep;
		Save();
		return true;
	}

	public void Check_Tutorial(eTutorialStep step, bool bDone)
	{
		switch (step)
		{
		case eTutorialStep.Angel: m_Tutorial_Angel = bDone; break;
		case eTutorialStep.Brawler: m_Tutorial_Brawler = bDone; break;
		}
		SyncPlayerInfo();
	}

	public void SetBGSound(bool bOn)
	{
		isBGSoundOn = bOn;
		BGMManager.Instance.m_BGMAudioSource.volume = bOn ? BGMManager.Instance.m_fBGMInitVol : 0f;
		Save();
	}

	public void SetEffectSoundOn(bool bOn)
	{
		isEffectSoundOn = bOn;
		Save();
	}

	public void IsPoisonDamageApplySet(bool bApply)
	{
		IsPoisonDamageApply = bApply;
	}

	public Character.eStyle CurStyle
	{
		get { return (Character.eStyle)Enum.Parse(typeof(Character.eStyle), ItemManager.m_Stances[m_EquipedStance].m_Info.classType); }
	}

	public void CalculateCharacterStat()
	{
		m_Stat = SkillManager.Instance.CalculatePassiveStat(ItemManager.m_Stances[m_EquipedStance].m_UserInfo);
	}

	public List<ItemUserInfo> GetItemInfos(eItemType type)
	{
		return type == eItemType.Stance ? m_StanceInfos : type == eItemType.Mystique ? m_MystiqueInfos : m_ArtifactInfos;
	}

	public ItemUserInfo NewItem(string itemIndex)
	{
		ItemUserInfo info = new ItemUserInfo { itemIndex = itemIndex };
		foreach (ItemUserInfo owned in m_StanceInfos.Concat(m_MystiqueInfos).Concat(m_ArtifactInfos))
			info.id = Math.Max(info.id, owned.id + 1);
		return info;
	}

	public bool IsBoughtStance(string itemIndex)
	{
		return m_StanceInfos.Exists(x => x.itemIndex == itemIndex);
	}

	public bool IsHaveItem(Item item)
	{
		if (item.m_ItemType == eItemType.Stance)
			return IsBoughtStance(item.m_UserInfo.itemIndex);
		return GetItemInfos(item.m_ItemType).Exists(x => x.id == item.m_UserInfo.id);
	}

	public bool IsEquipedItem(Item item)
	{
		switch (item.m_ItemType)
		{
		case eItemType.Stance: return m_EquipedStance == item.m_UserInfo.itemIndex;
		case eItemType.Mystique: return m_EquipedMystiques.Contains(item.m_UserInfo.id);
		}
		return m_EquipedArtifacts.Contains(item.m_UserInfo.id);
	}

	public ClearStageInfo GetClearStageInfo(int iStage)
	{
		return iStage <= m_ClearedStages.Count ? m_ClearedStages[iStage - 1] : null;
	}

	public bool CanEnter(int iStage)
	{
		return iStage <= m_ClearedStages.Count + 1;
	}

	public void CheckVersion(OnResult callback) { throw new NotImplementedException(); }
	public void Join(string id, string pw, OnResult callback) { throw new NotImplementedException(); }
	public void Login(string id, string pw, OnResult callback) { throw new NotImplementedException(); }
	public void ChangeNickname(string nickname, OnResult callback) { throw new NotImplementedException(); }
	public void Lobby(OnResult callback) { throw new NotImplementedException(); }
	public void RefreshInfo(UIAtlasManager.eType type) { throw new NotImplementedException(); }
	public void CharacterList(OnResult callback) { throw new NotImplementedException(); }
	public void TreasureList(OnResult callback) { throw new NotImplementedException(); }
	public void SendPushID(string pushID) { throw new NotImplementedException(); }
	public void EnterGame(OnResult callback) { throw new NotImplementedException(); }
	public void GameResult(OnResult callback) { throw new NotImplementedException(); }
	public void InfinityTowerTopInfo(OnResult callback) { throw new NotImplementedException(); }
	public void InfinityTowerGameStart(OnResult callback) { throw new NotImplementedException(); }
	public void InfinityTowerGameResult(int stanceIndex, int startFloor, int endFloor, OnResult callback) { throw new NotImplementedException(); }
	public void UnlockStageCashOpen(int index, bool bCash, OnResult callback) { throw new NotImplementedException(); }
	public void BuyStance(string itemIndex, OnResult callback) { throw new NotImplementedException(); }
	public void EquipStance(int id, OnResult callback) { throw new NotImplementedException(); }
	public void UpgradeStance(int index, OnResult callback) { throw new NotImplementedException(); }
	public void BuyMysticque(string itemIndex, OnResult callback) { throw new NotImplementedException(); }
	public void BuyMysticqueSlot(OnResult callback) { throw new NotImplementedException(); }
	public void EquipMyticqe(int id, int slot, OnResult callback) { throw new NotImplementedException(); }
	public void UpgradeMyticqe(int id, int priceType, float enchantFactor, OnResult callback) { throw new NotImplementedException(); }
	public void BuyArtifact(int grade, float discount, OnResult callback) { throw new NotImplementedException(); }
	public void BuyArtifactSlot(OnResult callback) { throw new NotImplementedException(); }
	public void EquipArtifact(int id, int slot, OnResult callback) { throw new NotImplementedException(); }
	public void UpgradeArtifact(int id, int priceType, float enchantFactor, OnResult callback) { throw new NotImplementedException(); }
	public void SellArtifact(int id, OnResult callback) { throw new NotImplementedException(); }
	public void BuyBooster(int itemID, OnResult callback) { throw new NotImplementedException(); }
	public void BuyShopItem(int itemID, OnResult callback) { throw new NotImplementedException(); }
	public void BuyShopItem(GooglePurchase purchase, OnResult callback) { throw new NotImplementedException(); }
	public void LimitPackageItemTimeUpdate(int packageIndex, OnResult callback) { throw new NotImplementedException(); }
	public void MessageList(OnResult callback) { throw new NotImplementedException(); }
	public void MessageReceive(int messageID, OnResult callback) { throw new NotImplementedException(); }
	public void MessageReceiveAll(OnResult callback) { throw new NotImplementedException(); }
	public void Mission(int missionID, float factor, OnResult callback) { throw new NotImplementedException(); }
	public void Achievement(Dictionary<string, int> progress, OnResult callback) { throw new NotImplementedException(); }
	public void AchievementReward(int index, OnResult callback) { throw new NotImplementedException(); }
	public void RankingList(OnResult callback) { throw new NotImplementedException(); }
	public void RequestUserDetailInfo(int userID, OnResult callback) { throw new NotImplementedException(); }
	public void FriendList(OnResult callback) { throw new NotImplementedException(); }
	public void FriendSuggest(OnResult callback) { throw new NotImplementedException(); }
	public void FriendRequest(int userID, OnResult callback) { throw new NotImplementedException(); }
	public void FriendRequestAdmit(int userID, OnResult callback) { throw new NotImplementedException(); }
	public void FriendDelete(int userID, OnResult callback) { throw new NotImplementedException(); }
	public void FriendGift(int userID, OnResult callback) { throw new NotImplementedException(); }
}
