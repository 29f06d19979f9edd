/*
 * The player's own state: account, currencies, items, progress, tutorials and options. It is
 * loaded from PlayerPrefs the first time Instance is read, with the device's push registration ID
 * (GCMID), and written back by Save. Money and cash are kept encoded in memory and read back
 * decoded. The requests to the game server report through an OnResult callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

/// <summary>
/// PlayerInfo is the one save file for the player: Instance loads it, Save writes a chosen set of
/// its fields, and the request methods below either change it locally and queue the request (when
/// not online) or leave the change to the server's reply.
/// </summary>
public class PlayerInfo
{
	/// <summary>
	/// Every request method reports through this; when a request is queued by SendOrQueue it is
	/// called at once with success true and the queued packet, whose m_Reply is still null.
	/// </summary>
	public delegate void OnResult(HttpNetwork.Packet p, bool success);

	public enum eLoginType
	{
		Login_Null,
		Login_Manual,
		Login_Guest
	}

	/// <summary>
	/// Angel and Brawler follow END, so they are 5 and 6; Check_Tutorial sets a flag only for those
	/// two steps.
	/// </summary>
	public enum eTutorialStep
	{
		Sky = 1,
		END = 4,
		Angel,
		Brawler
	}

	/// <summary>
	/// One owned stance, mystique or artifact; the three kinds share one id space when ids come
	/// from NewItem, and level starts at 1.
	/// </summary>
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

		/// <summary>
		/// Copies the server's short-named fields as they map here (i, o, l, t); useCharacter and
		/// both times keep their defaults.
		/// </summary>
		public ItemUserInfo(CustomNetwork.ServerItemInfo info)
		{
			id = info.i;
			itemIndex = info.o;
			level = info.l;
			trainValue = info.t;
		}

		public bool IsFullEnchant
		{
			// False before the sheets are loaded (Save writes this too, and may run before them).
			get { return GameInfo.m_EnchantPriceTable != null && level > GameInfo.m_EnchantPriceTable.Length; }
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

		/// <summary>
		/// Builds a ranking row: the row's character becomes m_StanceInfo, while the mystique and
		/// artifact lists stay empty.
		/// </summary>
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

	/// <summary>
	/// The run's computed stats: the factor fields default to 1 so they leave a value unchanged
	/// when multiplied, the added amounts default to 0, and m_fTheOneNeedNumMob starts at 30.
	/// </summary>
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

		/// <summary>
		/// The explicit parameterless constructor makes new StatInfo() run the field initializers,
		/// so the factors start at 1 and not 0.
		/// </summary>
		public StatInfo()
		{
		}

		public void Reset()
		{
			// Replacing the whole struct brings every field back to its initializer value in one
			// step.
			this = new StatInfo();
		}
	}

	/// <summary>
	/// Entry i - 1 of a cleared-stage list describes stage i (see GetClearStageInfo); isClear and
	/// isPerfect hold 0 or 1.
	/// </summary>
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

	/// <summary>
	/// randomItemID is only set for the random booster, kind 0, by BuyBooster.
	/// </summary>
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

	/// <summary>
	/// The PlayerPrefs key under which Save writes the whole player as one JSON string.
	/// </summary>
	const string SaveKey = "PlayerInfo";

	static PlayerInfo _instance;
	public static PlayerInfo Instance
	{
		get
		{
			if (_instance == null)
			{
				// A missing key reads as an empty string, which gives a fresh PlayerInfo with the
				// field defaults.
				string json = PlayerPrefs.GetString(SaveKey);
				_instance = string.IsNullOrEmpty(json) ? new PlayerInfo() : JsonMapper.ToObject<PlayerInfo>(json);
				// m_ClearedStages is not saved, so after a load it always starts out pointing at
				// the normal stage list.
				_instance.m_ClearedStages = _instance.m_ClearedStages_Nomal;
				// GCMID is not written by Save; it is taken from PushManager each time the player
				// is loaded.
				_instance.GCMID = PushManager.Instance.GetRegistrationId();
			}
			return _instance;
		}
	}

	/// <summary>
	/// A new random key per process; it is never saved, so the encoded money and cash strings mean
	/// nothing after a restart, which is why Save writes the decoded values.
	/// </summary>
	static readonly int m_iEncryptKey = new System.Random().Next();

	/// <summary>
	/// -1 until the server assigns an ID; Reset puts it back to -1.
	/// </summary>
	public int m_PlayerID = -1;
	public string m_LoginID = string.Empty;
	public string m_LoginPW = string.Empty;
	public string m_Nickname = string.Empty;
	public bool m_bGPGLogin;
	public bool m_bGusestStart;
	public bool m_bIsLogined;
	/// <summary>
	/// Holds an eLoginType as an int and drives IsOnLine, IsOffLine and IsGuest; Save does not
	/// write it, so a loaded player starts at 0, Login_Null.
	/// </summary>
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

	/// <summary>
	/// Private, so LitJson does not map them; they hold the value XORed with m_iEncryptKey as
	/// decimal text, and an empty string reads as 0.
	/// </summary>
	string m_strMoney = string.Empty;
	string m_strCash = string.Empty;
	/// <summary>
	/// The setters cast to int before encoding, so the stored range is that of int; on load the
	/// saved decoded values go through these setters and are encoded with the new key.
	/// </summary>
	public long m_Money { get { return GetEncryptionValue(m_strMoney); } set { m_strMoney = SetEncryptionValue((int)value); } }
	public long m_Cash { get { return GetEncryptionValue(m_strCash); } set { m_strCash = SetEncryptionValue((int)value); } }
	public int m_Level = 1;
	public int m_Exp;
	public int m_Stamina;
	public int m_StaminaMax = 5;
	/// <summary>
	/// Seconds gathered toward the next stamina point by UpdateStamina; not saved, so a partial
	/// charge is lost on restart.
	/// </summary>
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
	/// <summary>
	/// Runs in step with m_EquipedMystiquesSlot: index i of both lists is one equipped mystique and
	/// its zero-based slot, kept so by Equip.
	/// </summary>
	public List<int> m_EquipedMystiques = new List<int>();
	public List<int> m_EquipedMystiquesSlot = new List<int>();
	public List<int> m_EquipedArtifacts = new List<int>();
	public List<int> m_EquipedArtifactsSlot = new List<int>();
	/// <summary>
	/// The number of open slots, starting at 1; BuySlot returns it plus one after the price is
	/// paid.
	/// </summary>
	public int m_MystiqueSlot = 1;
	public int m_ArtifactSlot = 1;
	public int m_ArtifactInvenMax;
	public List<BoosterItemInfo> m_BoosterItemInventory = new List<BoosterItemInfo>();

	public StatInfo m_Stat = new StatInfo();
	public StatInfo m_BackupStat = new StatInfo();
	public bool IsPoisonHero;
	public bool IsPoisonDamageApply;
	public bool IsHardSuvival;

	/// <summary>
	/// Points at either m_ClearedStages_Nomal or m_ClearedStages_Hard, so stage code reads and
	/// writes whichever mode is current through this one field.
	/// </summary>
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
	public NoticeInfo m_NoticeInfo;
	public bool m_bShowSpecial;
	public string m_SpecialItemRemainTime = string.Empty;

	/// <summary>
	/// Saved with the rest, so requests queued while not online outlive a restart until
	/// UIManager.ProcessOfflinePacket sends them.
	/// </summary>
	public List<HttpNetwork.Packet> m_OfflinePackets = new List<HttpNetwork.Packet>();

	/// <summary>
	/// Only the keys listed here persist; the login type, the logged-in flag, GCMID, the play code,
	/// rankings and friend lists are left out, and m_Money and m_Cash are written decoded.
	/// </summary>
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
			{ "m_LeagueRank", p.m_LeagueRank }, { "m_SpecialItemRemainTime", p.m_SpecialItemRemainTime },
			{ "m_OfflinePackets", p.m_OfflinePackets }
		}));
	}

	// Sets the fields that a server reply carries under "player" (named as Save names them; the server's
	// own keys are skipped) and saves.
	public void ApplyReply(HttpNetwork.Packet p)
	{
		// A reply with no player object changes nothing and does not save.
		if (p.m_Reply == null || !p.m_Reply.ContainsKey("player"))
			return;
		JsonData player = p.m_Reply["player"];
		// The reply may replace both stage lists with new objects, so which one was current is
		// noted first and restored after the loop.
		bool hard = m_ClearedStages == m_ClearedStages_Hard;
		foreach (string key in player.Keys)
		{
			// Each key is matched by name to a public field or property of this class; keys that
			// match neither are skipped.
			System.Reflection.FieldInfo field = GetType().GetField(key);
			System.Reflection.PropertyInfo property = GetType().GetProperty(key);
			if (field == null && property == null)
				continue;
			Type type = field != null ? field.FieldType : property.PropertyType;
			// The JSON value is wrapped in brackets and read as an array of the member's type,
			// then element 0 is taken, which lets JsonMapper turn a bare value into any type; for
			// example 5 for an int field becomes "[5]", an int[] of one, then 5.
			object value = player[key] == null ? null : ((Array)JsonMapper.ToObject("[" + player[key].ToJson() + "]", type.MakeArrayType())).GetValue(0);
			if (field != null)
				field.SetValue(this, value);
			else
				property.SetValue(this, value);
		}
		// Re-points the alias at the list of the same mode, whether or not the reply replaced it.
		m_ClearedStages = hard ? m_ClearedStages_Hard : m_ClearedStages_Nomal;
		Save();
	}

	// Sends a request online; offline (guest) queues it for UIManager.ProcessOfflinePacket and
	// answers at once, the caller having applied the change itself.
	public void SendOrQueue(HttpNetwork.Packet packet, OnResult callback)
	{
		// Only Login_Manual counts as online; a Login_Null or Login_Guest player has the request
		// queued.
		if (IsOnLine)
		{
			ServerManager.Network.Send(packet, callback);
			return;
		}
		// The queue is saved right away so the request is not lost if the game closes before it is
		// sent.
		m_OfflinePackets.Add(packet);
		Save();
		if (callback != null)
			callback(packet, true);
	}

	public static void SyncPlayerInfo(bool bShowWait = true)
	{
		// Local progress is saved first, whether or not anything is sent.
		Save();
		PlayerInfo p = Instance;
		// Online, a fixed subset of fields (stamina, boosters, unlocked stage, tutorials, special
		// offer time) goes to the server with no callback, so its result is not checked.
		if (p.IsOnLine)
			ServerManager.Network.Send(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("SyncPlayerInfo", new Dictionary<string, object> {
				{ "playerID", p.m_PlayerID }, { "player", new Dictionary<string, object> {
				{ "m_Stamina", p.m_Stamina }, { "m_BoosterItemInventory", p.m_BoosterItemInventory }, { "m_iUnlockStage", p.m_iUnlockStage },
				{ "m_TutorialState", p.m_TutorialState }, { "m_Tutorial_Brawler", p.m_Tutorial_Brawler }, { "m_Tutorial_TheOne", p.m_Tutorial_TheOne },
				{ "m_Tutorial_Angel", p.m_Tutorial_Angel }, { "m_Tutorial_SmashRound", p.m_Tutorial_SmashRound },
				{ "m_Tutorial_Mystique", p.m_Tutorial_Mystique }, { "m_Tutorial_Artifact", p.m_Tutorial_Artifact },
				{ "m_Tutorial_Suvival", p.m_Tutorial_Suvival }, { "m_SpecialItemRemainTime", p.m_SpecialItemRemainTime } } } }), null);
	}

	/// <summary>
	/// Clears only the account and login fields and saves; currencies, items and progress stay.
	/// </summary>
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

	/// <summary>
	/// True once both Config and GameInfo report loaded; the game tables the item and level code
	/// reads come from GameInfo.
	/// </summary>
	public bool IsDataLoaded()
	{
		return Config.IsLoaded && GameInfo.IsLoaded;
	}

	/// <summary>
	/// An empty string reads as 0; otherwise the text is parsed and XORed back. With key 5, the
	/// stored "9" decodes to 9 ^ 5 = 12.
	/// </summary>
	public int GetEncryptionValue(string value)
	{
		return string.IsNullOrEmpty(value) ? 0 : int.Parse(value) ^ m_iEncryptKey;
	}

	public string SetEncryptionValue(int value)
	{
		return (value ^ m_iEncryptKey).ToString();
	}

	/// <summary>
	/// Decodes, adds and re-encodes: with key 5, "9" plus 3 is 12 + 3 = 15, stored as "10".
	/// </summary>
	public string AddEncryptionValue(string value, int add)
	{
		return SetEncryptionValue(GetEncryptionValue(value) + add);
	}

	public string SerializeWithPlayCodeRC4(string value)
	{
		// The player ID string and m_PlayCode followed by value are passed to RC4Crypt.EncryptRC4,
		// so the result depends on both the player and the play code.
		return RC4Crypt.EncryptRC4(m_PlayerID.ToString(), m_PlayCode + value);
	}

	public void AddMoney(int iMoney)
	{
		// Goes through the encoding property, then saves on every call.
		m_Money += iMoney;
		Save();
	}

	public void PayMoney(int iMoney)
	{
		// A payment is a negative addition, so nothing here stops money going below zero.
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

	/// <summary>
	/// Adds exp, then levels up as many times as the exp allows, each level-up taking that level's
	/// nextExp and paying its money and cash reward, with one save at the end.
	/// </summary>
	public void AddExp(int iExp)
	{
		m_Exp += iExp;
		// The level table's length caps the level: at the last level exp only piles up. Example:
		// 150 exp against a nextExp of 100 leaves 50 and one level more, and the loop checks
		// CurrentLevelInfo again after m_Level rises.
		while (m_Level < GameInfo.m_LevelTable.Length && m_Exp >= GameInfo.CurrentLevelInfo.nextExp)
		{
			m_Exp -= GameInfo.CurrentLevelInfo.nextExp;
			// Rewards go straight through the properties, not AddMoney and AddCash, so the loop
			// does not save on every pass.
			m_Money += GameInfo.CurrentLevelInfo.rewardValueMoney;
			m_Cash += GameInfo.CurrentLevelInfo.rewardValueCash;
			m_Level++;
		}
		Save();
	}

	public void AddStamina(int iStamina)
	{
		m_Stamina += iStamina;
		// Goes through SyncPlayerInfo rather than Save alone, so online the new stamina also
		// reaches the server.
		SyncPlayerInfo();
	}

	/// <summary>
	/// Expected each frame: while stamina is below the maximum it charges one point per
	/// Config.staminaPerSec seconds, and it always refreshes the lobby's countdown label.
	/// </summary>
	public void UpdateStamina()
	{
		if (m_Stamina < m_StaminaMax)
		{
			// Unscaled time keeps charging at real speed even when the game's time scale is slowed
			// or paused.
			m_fStaminaChargeTime += Time.unscaledDeltaTime;
			if (m_fStaminaChargeTime >= Config.Instance.staminaPerSec)
			{
				// The timer restarts at zero, so any time beyond staminaPerSec in that frame is
				// dropped.
				m_fStaminaChargeTime = 0f;
				AddStamina(1);
			}
		}
		else
		{
			m_fStaminaChargeTime = 0f;
		}
		// Whole seconds left until the next point, truncated: with staminaPerSec 300 and 120.5
		// seconds charged the label shows 179; at full stamina it shows 0.
		int iRemain = m_Stamina < m_StaminaMax ? (int)(Config.Instance.staminaPerSec - m_fStaminaChargeTime) : 0;
		UIMainLobbyBG.Instance.UpdateStaminaLabel(Util.StaminaLabelToString(iRemain));
	}

	/// <summary>
	/// Adds to the entry for itemID, creating one first if the inventory has none; an amount of 0
	/// just makes the entry exist.
	/// </summary>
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
		// A type not yet stored leaves iCount at 0, so the first step starts from zero.
		m_AchievementInfos.TryGetValue(type, out iCount);
		m_AchievementInfos[type] = iCount + iStep;
		Save();
	}

	/// <summary>
	/// Only raises a stored value: with 3 stored, a step of 2 returns false and changes nothing,
	/// while 5 stores 5, saves and returns true.
	/// </summary>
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
		// Every step syncs, even those that set no flag here.
		SyncPlayerInfo();
	}

	public void SetBGSound(bool bOn)
	{
		isBGSoundOn = bOn;
		// Turning music off mutes the BGM source; turning it on restores BGMManager's starting
		// volume rather than a level the player set.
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
		// The equipped stance's classType must name an eStyle member, as Enum.Parse throws
		// otherwise.
		get { return (Character.eStyle)Enum.Parse(typeof(Character.eStyle), ItemManager.m_Stances[m_EquipedStance].m_Info.classType); }
	}

	public void CalculateCharacterStat()
	{
		// Recomputes m_Stat from the equipped stance's user info, replacing all earlier stat
		// values.
		m_Stat = SkillManager.Instance.CalculatePassiveStat(ItemManager.m_Stances[m_EquipedStance].m_UserInfo);
	}

	public List<ItemUserInfo> GetItemInfos(eItemType type)
	{
		// Any type other than Stance or Mystique reads the artifact list.
		return type == eItemType.Stance ? m_StanceInfos : type == eItemType.Mystique ? m_MystiqueInfos : m_ArtifactInfos;
	}

	/// <summary>
	/// Makes an item with an id one above the highest owned id across all three lists: owned ids 1,
	/// 4 and 2 give 5, and with nothing owned it is 0. The item is not added to any list here.
	/// </summary>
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
		// Stances are matched by item index, so one owned copy counts; mystiques and artifacts are
		// matched by their own id.
		if (item.m_ItemType == eItemType.Stance)
			return IsBoughtStance(item.m_UserInfo.itemIndex);
		return GetItemInfos(item.m_ItemType).Exists(x => x.id == item.m_UserInfo.id);
	}

	public bool IsEquipedItem(Item item)
	{
		switch (item.m_ItemType)
		{
		// A stance is equipped by item index, the other kinds by id; any type other than Stance or
		// Mystique is checked among artifacts.
		case eItemType.Stance: return m_EquipedStance == item.m_UserInfo.itemIndex;
		case eItemType.Mystique: return m_EquipedMystiques.Contains(item.m_UserInfo.id);
		}
		return m_EquipedArtifacts.Contains(item.m_UserInfo.id);
	}

	public ClearStageInfo GetClearStageInfo(int iStage)
	{
		// Stages are numbered from 1: with two stages cleared, stage 2 gives entry 1 and stage 3
		// gives null.
		return iStage <= m_ClearedStages.Count ? m_ClearedStages[iStage - 1] : null;
	}

	public bool CanEnter(int iStage)
	{
		// Every cleared stage and the one after it can be entered: with two cleared, stages 1 to
		// 3.
		return iStage <= m_ClearedStages.Count + 1;
	}

	public void CheckVersion(OnResult callback)
	{
		// Sent whatever the login type, since the version check comes before any login.
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<CustomNetwork.CHECKVESION>("CheckVersion", new Dictionary<string, object> { { "version", ServerManager.version } }), callback);
	}

	public void Join(string id, string pw, OnResult callback)
	{
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("Join", new Dictionary<string, object> { { "id", id }, { "pw", pw } }), callback);
	}

	// Online the server checks the account and sends the stored player with the achievements it has claimed,
	// and the special offer is shown once (UISpecialItemPopUp); a guest is logged in as is.
	public void Login(string id, string pw, OnResult callback)
	{
		// Not online, login needs no server: the player is marked logged in and the callback is
		// answered with an empty packet.
		if (!IsOnLine)
		{
			// A guest's data starts with the basic stance, equipped, as a new account on the server does.
			if (m_StanceInfos.Count == 0)
				m_StanceInfos.Add(new ItemUserInfo { id = 1, itemIndex = m_EquipedStance });
			m_bIsLogined = true;
			callback(new HttpNetwork.Packet(), true);
			return;
		}
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("Login", new Dictionary<string, object> { { "id", id }, { "pw", pw } }), (p, success) =>
		{
			if (success)
			{
				// The credentials are kept only after the server accepts them, and saved with the
				// rest below.
				m_LoginID = id;
				m_LoginPW = pw;
				m_bIsLogined = true;
				// Each achievement index the server lists is marked done in the shared achievement
				// table.
				foreach (JsonData index in p.m_Reply["achievementsDone"])
					Array.Find(GameInfo.m_AchievementTable, x => x.index == (int)index).bIsDone = true;
				// Set on every online login so the special offer popup shows once afterwards.
				m_bShowSpecial = true;
				Save();
			}
			callback(p, success);
		});
	}

	public void ChangeNickname(string nickname, OnResult callback)
	{
		// Not online, the name is applied locally first; online it waits for the server, and the
		// request goes through SendOrQueue either way.
		if (!IsOnLine)
		{
			m_Nickname = nickname;
			Save();
		}
		SendOrQueue(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("ChangeNickname", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "nickname", nickname } }), callback);
	}

	public void Lobby(OnResult callback)
	{
		// Only online; otherwise nothing is sent and callback is never called.
		if (IsOnLine)
			ServerManager.Network.Send(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("Lobby", new Dictionary<string, object> { { "playerID", m_PlayerID } }), (p, success) =>
			{
				if (success)
					MissionManager.Instance.Set(p.m_Reply["missions"]);
				callback(p, success);
			});
	}

	public void RefreshInfo(UIAtlasManager.eType type)
	{
		if (IsOnLine)
			ServerManager.Network.Send(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("RefreshInfo", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "type", type.ToString() } }), (p, success) =>
			{
				// Only Item and temp1 refreshes rebuild the inventory; nothing is sent when not
				// online.
				if (success && (type == UIAtlasManager.eType.Item || type == UIAtlasManager.eType.temp1))
					ItemManager.CreateInven();
			});
	}

	public void CharacterList(OnResult callback)
	{
		// Not online there is nothing to fetch: success is reported at once, and callback may be
		// null.
		if (!IsOnLine)
		{
			if (callback != null)
				callback(new HttpNetwork.Packet(), true);
			return;
		}
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("CharacterList", new Dictionary<string, object> { { "playerID", m_PlayerID } }), (p, success) =>
		{
			if (success)
				ItemManager.CreateInven();
			if (callback != null)
				callback(p, success);
		});
	}
	public void TreasureList(OnResult callback)
	{
		// Sent whatever the login type, unlike CharacterList.
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("TreasureList", new Dictionary<string, object> { { "playerID", m_PlayerID } }), (p, success) =>
		{
			if (success)
				ItemManager.CreateInven();
			if (callback != null)
				callback(p, success);
		});
	}
	public void SendPushID(string pushID)
	{
		// Only online; no result is handled.
		if (IsOnLine)
			ServerManager.Network.Send(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("SendPushID", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "pushID", pushID } }), null);
	}

	// A stage run (mode 0; survival costs none) costs one stamina unless stamina is free; online it
	// uses up the boosters that StoreItemManager.CheckStartItem applied to it.
	public void EnterGame(OnResult callback)
	{
		// Not online, a stage run takes one stamina unless stamina is free; AddStamina then saves
		// through SyncPlayerInfo.
		if (!IsOnLine && !isStaminaFree && GameMode.GameModeSet == 0)
			AddStamina(-1);
		// Online, the boosters set for this run go with the request; not online an empty list is
		// sent.
		List<int> useItems = IsOnLine ? StoreItemManager.Instance.GetUseItemList() : new List<int>();
		SendOrQueue(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("EnterGame", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "mode", GameMode.GameModeSet }, { "useItems", useItems } }), callback);
	}
	// A run's result: its money and exp are added (with level-ups), the cash paid for revivals is taken,
	// a won stage is marked cleared with its best score, and a survival score is kept for the ranking.
	public void GameResult(OnResult callback)
	{
		RewardManager reward = RewardManager.Instance;
		GameManager game = GameManager.Instance;
		// The reward is worked out before anything reads it.
		reward.Execute();
		// The level before this result's exp, so the result panel can show a level-up.
		UIPanel_ResultControl.m_iLevel = m_Level;
		// Integer division scales the rewards down: 45678 reward money gives 45, 1250 reward exp
		// gives 12.
		int money = reward.RewardMoney / 1000, exp = reward.RewardExp / 100;
		if (!IsOnLine)
		{
			AddMoney(money);
			AddExp(exp);
			// A won stage is appended only when wave equals the cleared count, that is the first
			// uncleared stage: with three cleared, winning wave 3 (stage 4) adds a fourth entry,
			// and replays add nothing.
			if (GameMode.GameModeSet == 0 && game.GameWin && Config.Instance.wave == m_ClearedStages.Count)
				m_ClearedStages.Add(new ClearStageInfo { isClear = 1, isPerfect = reward.Perfect ? 1 : 0, bestScore = reward.RewardScore, clearCount = 1 });
			Save();
		}
		SendOrQueue(ServerManager.Network.CreatePacket<CustomNetwork.GAMERESULT>("GameResult", new Dictionary<string, object> {
			{ "playerID", m_PlayerID }, { "mode", GameMode.GameModeSet }, { "stage", Config.Instance.wave }, { "hard", GameMode.IsHard },
			{ "win", game.GameWin }, { "perfect", reward.Perfect }, { "score", reward.RewardScore }, { "money", money }, { "exp", exp },
			{ "kills", game.TotalKillCount }, { "continueCash", game.m_Hero.ContinueCash } }), (p, success) =>
		{
			// A survival score goes to the Play Games leaderboards: the best one kept by the server to the total
			// board, the run's to its stance's board (each board keeps its best).
			if (success && GameMode.GameModeSet == 1)
			{
				// The total board is at index 0 of Util.leaderboardIDs, and the empty delegates
				// ignore the report's outcome.
				Social.ReportScore(((CustomNetwork.GAMERESULT)p).bestScore, Util.leaderboardIDs[0], delegate { });
				// Stance boards follow from index 1: the stance at position 2 of m_StanceList
				// reports to board 3.
				Social.ReportScore(reward.RewardScore, Util.leaderboardIDs[GameInfo.m_StanceList.IndexOf(m_EquipedStance) + 1], delegate { });
			}
			callback(p, success);
		});
	}

	// The player's tower floor and the tower's top player.
	public void InfinityTowerTopInfo(OnResult callback)
	{
		SendOrQueue(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("InfinityTowerTopInfo", new Dictionary<string, object> { { "playerID", m_PlayerID } }), callback);
	}

	// A tower run starts from the player's floor.
	public void InfinityTowerGameStart(OnResult callback)
	{
		if (!IsOnLine)
			InfinityUserInfo.StartFloor = InfinityUserInfo.Floor;
		SendOrQueue(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("InfinityTowerGameStart", new Dictionary<string, object> { { "playerID", m_PlayerID } }), callback);
	}

	// The floors climbed in a tower run: the player's floor moves up and each floor's reward is added.
	public void InfinityTowerGameResult(int stanceIndex, int startFloor, int endFloor, OnResult callback)
	{
		if (!IsOnLine)
			InfinityUserInfo.Floor = Math.Max(InfinityUserInfo.Floor, endFloor);
		SendOrQueue(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("InfinityTowerGameResult", new Dictionary<string, object> {
			{ "playerID", m_PlayerID }, { "stanceIndex", stanceIndex }, { "startFloor", startFloor }, { "endFloor", endFloor } }), callback);
	}
	// Opens the world map gate of the achievement, for cash or as reached; the gate then counts as done.
	public void UnlockStageCashOpen(int index, bool bCash, OnResult callback)
	{
		// Sent whatever the login type; the table entry is marked done only when the server
		// accepts.
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("UnlockStageCashOpen", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "index", index }, { "bCash", bCash } }), (p, success) =>
		{
			if (success)
				Array.Find(GameInfo.m_AchievementTable, x => x.index == index).bIsDone = true;
			callback(p, success);
		});
	}
	public void BuyStance(string itemIndex, OnResult callback)
	{
		// Not online, nothing is changed locally and the inventory is not rebuilt; the purchase
		// waits in the queue.
		SendOrQueue(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("BuyStance", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "itemIndex", itemIndex } }), ItemsChanged(callback));
	}

	public void EquipStance(int id, OnResult callback)
	{
		// Not online, the equipped stance becomes the owned one with this id, and ItemsChanged
		// with true rebuilds the inventory even offline.
		if (!IsOnLine)
			m_EquipedStance = m_StanceInfos.Find(x => x.id == id).itemIndex;
		SendOrQueue(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("EquipStance", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "id", id } }), ItemsChanged(callback, true));
	}

	public void UpgradeStance(int index, OnResult callback)
	{
		// Queued the same way as BuyStance, with no local change when not online.
		SendOrQueue(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("UpgradeStance", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "index", index } }), ItemsChanged(callback));
	}

	public void BuyMysticque(string itemIndex, OnResult callback)
	{
		SendOrQueue(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("BuyMysticque", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "itemIndex", itemIndex } }), ItemsChanged(callback));
	}

	public void BuyMysticqueSlot(OnResult callback)
	{
		if (!IsOnLine)
			m_MystiqueSlot = BuySlot(GameInfo.m_MystiqueSlotLimitTable[m_MystiqueSlot + 1], m_MystiqueSlot);
		SendOrQueue(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("BuyMysticqueSlot", new Dictionary<string, object> { { "playerID", m_PlayerID } }), callback);
	}

	public void EquipMyticqe(int id, int slot, OnResult callback)
	{
		if (!IsOnLine)
			Equip(m_EquipedMystiques, m_EquipedMystiquesSlot, id, slot);
		SendOrQueue(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("EquipMyticqe", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "id", id }, { "slot", slot } }), ItemsChanged(callback, true));
	}

	public void UpgradeMyticqe(int id, int priceType, float enchantFactor, OnResult callback)
	{
		Upgrade("UpgradeMyticqe", id, priceType, enchantFactor, callback);
	}

	public void BuyArtifact(int grade, float discount, OnResult callback)
	{
		// Always sent; discount is passed as a double, a type LitJson writes.
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<CustomNetwork.GATCHA>("BuyArtifact", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "grade", grade }, { "discount", (double)discount }, { "buyID", BuyID } }), ItemsChanged(callback));
	}

	public void BuyArtifactSlot(OnResult callback)
	{
		// Same pricing as BuyMysticqueSlot, on the artifact table and count.
		if (!IsOnLine)
			m_ArtifactSlot = BuySlot(GameInfo.m_ArtifactSlotLimitTable[m_ArtifactSlot + 1], m_ArtifactSlot);
		SendOrQueue(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("BuyArtifactSlot", new Dictionary<string, object> { { "playerID", m_PlayerID } }), callback);
	}

	public void EquipArtifact(int id, int slot, OnResult callback)
	{
		// Always sent, and the inventory rebuilds only when online.
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("EquipArtifact", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "id", id }, { "slot", slot } }), ItemsChanged(callback));
	}

	public void UpgradeArtifact(int id, int priceType, float enchantFactor, OnResult callback)
	{
		Upgrade("UpgradeArtifact", id, priceType, enchantFactor, callback);
	}

	public void SellArtifact(int id, OnResult callback)
	{
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("SellArtifact", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "id", id } }), ItemsChanged(callback));
	}

	// A booster of kind 0 is the random one: it keeps the kind it drew in randomItemID.
	public void BuyBooster(int itemID, OnResult callback)
	{
		if (!IsOnLine)
		{
			// Not online the price is paid in money, whatever the item.
			PayMoney(GameInfo.m_SuvivalItemTable[itemID].price);
			// The random booster is added with amount 0, which only makes sure its entry exists.
			AddBoosterItem(itemID, itemID == 0 ? 0 : 1);
			if (itemID == 0)
				m_BoosterItemInventory.Find(x => x.instantItemID == 0).randomItemID = UnityEngine.Random.Range(1, 7);
		}
		SendOrQueue(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("BuyBooster", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "itemID", itemID } }), callback);
	}

	public void BuyShopItem(int itemID, OnResult callback)
	{
		// Buys a shop item by its ID; the overload below passes a Google Play purchase's IDs,
		// token and signature instead.
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("BuyShopItem", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "itemID", itemID } }), callback);
	}

	public void BuyShopItem(GooglePurchase purchase, OnResult callback)
	{
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("BuyShopItem", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "productID", purchase.productId },
			{ "orderID", purchase.orderId }, { "purchaseToken", purchase.purchaseToken }, { "signature", purchase.signature } }), callback);
	}

	// Starts the limited package's offer countdown that UIManager draws.
	public void LimitPackageItemTimeUpdate(int packageIndex, OnResult callback)
	{
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("LimitPackageItemTimeUpdate", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "packageIndex", packageIndex } }), (p, success) =>
		{
			if (success)
			{
				// The countdown ends remainSeconds from now in local time: 3600 gives one hour
				// from now.
				UIManager.Instance.Timecheck._endTime = DateTime.Now.AddSeconds((int)p.m_Reply["remainSeconds"]);
				UIManager.Instance.Timecheck.StartIconActive = true;
			}
			callback(p, success);
		});
	}

	// The store requests' shared steps: the inventories (and the equipped skills) rebuilt after a
	// change of items, online or when the request applied it offline; a slot or an equip offline.
	OnResult ItemsChanged(OnResult callback, bool bOffline = false)
	{
		// Wraps callback so that, on success, the equipped skills are cleared and the inventory
		// rebuilt before callback runs.
		return (p, success) =>
		{
			if (success && (IsOnLine || bOffline))
			{
				SkillManager.Instance.Clear();
				ItemManager.CreateInven();
			}
			// callback is called without a null check, so every caller of ItemsChanged must pass
			// one.
			callback(p, success);
		};
	}

	/// <summary>
	/// Pays for the next slot and returns the slot count plus one.
	/// </summary>
	int BuySlot(GameInfo.StancePriceInfo price, int slot)
	{
		// && binds tighter than ||, so the limit price applies for a Cash limit, or for a Level
		// limit while the player is below limitValue: at level 5 with a level 10 limit, the limit
		// price is paid.
		bool limit = price.limitType == "Cash" || price.limitType == "Level" && m_Level < price.limitValue;
		// The chosen price's type decides the currency: "Cash" pays cash, anything else pays
		// money.
		if ((limit ? price.limitBuyType : price.buyType) == "Cash")
			PayCash(limit ? price.limitBuyValue : price.buyValue);
		else
			PayMoney(limit ? price.limitBuyValue : price.buyValue);
		return slot + 1;
	}

	/// <summary>
	/// Equips id in slot, a 1-based number stored zero-based, after removing any entry holding the
	/// same id or the same slot, so an item sits in one slot and a slot holds one item.
	/// </summary>
	void Equip(List<int> ids, List<int> slots, int id, int slot)
	{
		// Walking backward keeps RemoveAt from skipping entries: with ids [7, 9] at slots [0, 1],
		// equipping 9 in slot 1 removes both, then adds 9 at slot 0.
		for (int i = ids.Count - 1; i >= 0; i--)
		{
			if (ids[i] == id || slots[i] == slot - 1)
			{
				ids.RemoveAt(i);
				slots.RemoveAt(i);
			}
		}
		ids.Add(id);
		slots.Add(slot - 1);
	}

	void Upgrade(string api, int id, int priceType, float enchantFactor, OnResult callback)
	{
		// Shared by mystique and artifact upgrades; always sent, and the inventory rebuilds on
		// success.
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<CustomNetwork.UPGRADEITEM>(api, new Dictionary<string, object> { { "playerID", m_PlayerID }, { "id", id }, { "priceType", priceType }, { "enchantFactor", (double)enchantFactor } }), ItemsChanged(callback));
	}
	public void MessageList(OnResult callback)
	{
		// The message requests are always sent and use their own reply packet types where the
		// reply has fields.
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<CustomNetwork.MESSAGELIST>("MessageList", new Dictionary<string, object> { { "playerID", m_PlayerID } }), callback);
	}

	public void MessageReceive(int messageID, OnResult callback)
	{
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<CustomNetwork.MESSAGELISTRECEIVE>("MessageReceive", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "messageID", messageID } }), callback);
	}

	public void MessageReceiveAll(OnResult callback)
	{
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("MessageReceiveAll", new Dictionary<string, object> { { "playerID", m_PlayerID } }), callback);
	}

	public void Mission(int missionID, float factor, OnResult callback)
	{
		// The mission must be in MissionManager's list, as its current count is sent with the
		// claim.
		MissionManager.Mission mission = MissionManager.Instance.m_MissionList.Find(x => x.m_missionID == missionID);
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("Mission", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "missionID", missionID }, { "factor", (double)factor }, { "count", mission.m_Count } }), callback);
	}

	public void Achievement(Dictionary<string, int> progress, OnResult callback)
	{
		// progress is copied into a new dictionary, so the request carries the values as they are
		// now.
		SendOrQueue(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("Achievement", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "progress", new Dictionary<string, int>(progress) } }), callback);
	}

	public void AchievementReward(int index, OnResult callback)
	{
		GameInfo.AchievementInfo info = Array.Find(GameInfo.m_AchievementTable, x => x.index == index);
		// The count sent is what AchieveManager.CheckAchievement gives for the entry; only after
		// the server accepts is it marked done.
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("AchievementReward", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "index", index }, { "count", AchieveManager.CheckAchievement(info, false) } }), (p, success) =>
		{
			if (success)
				info.bIsDone = true;
			callback(p, success);
		});
	}

	public void RankingList(OnResult callback)
	{
		// The ranking and detail requests fill their own reply packet types.
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<CustomNetwork.RANKLIST>("RankingList", new Dictionary<string, object> { { "playerID", m_PlayerID } }), callback);
	}

	public void RequestUserDetailInfo(int userID, OnResult callback)
	{
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<CustomNetwork.USERDETAIL>("RequestUserDetailInfo", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "targetID", userID } }), callback);
	}

	public void FriendList(OnResult callback)
	{
		// The friend requests are always sent, each naming the other player by targetID.
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("FriendList", new Dictionary<string, object> { { "playerID", m_PlayerID } }), callback);
	}

	public void FriendSuggest(OnResult callback)
	{
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("FriendSuggest", new Dictionary<string, object> { { "playerID", m_PlayerID } }), callback);
	}

	public void FriendRequest(int userID, OnResult callback)
	{
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("FriendRequest", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "targetID", userID } }), callback);
	}

	public void FriendRequestAdmit(int userID, OnResult callback)
	{
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("FriendRequestAdmit", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "targetID", userID } }), callback);
	}

	public void FriendDelete(int userID, OnResult callback)
	{
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("FriendDelete", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "targetID", userID } }), callback);
	}

	public void FriendGift(int userID, OnResult callback)
	{
		ServerManager.Network.Send(ServerManager.Network.CreatePacket<HttpNetwork.Packet>("FriendGift", new Dictionary<string, object> { { "playerID", m_PlayerID }, { "targetID", userID } }), callback);
	}
}
