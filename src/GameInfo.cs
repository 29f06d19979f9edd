/*
 * Holds the game's static data tables (levels, items, skills, enchant prices, enemies, shop, rank,
 * attendance, achievements, localization) and small lookups over them. Load sends one asynchronous
 * spreadsheet request per table, and each callback turns the rows into an array or a keyed
 * dictionary and assigns the matching static field, so tables fill in whatever order responses
 * arrive. IsLoaded reports completion by checking those fields for null plus the locale flag, and
 * which tables it requires depends on ClientVersion. Flush nulls the fields IsLoaded checks, so a
 * later Load fetches them again. Lookups such as GetExp and GetCoin read m_EnemyInfoTable and need
 * the Monster callback to have run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PathologicalGames;

public class GameInfo
{
	/// <summary>
	/// Thresholds compared with ClientVersion: VersionTrainStance gates the stance upgrade sheet
	/// and its IsLoaded checks, and VersionInfinityTower gates the limited package sheet. A bundle
	/// version of "4.4" parses to the same float as 4.4f, so the &gt;= comparisons hold at exactly
	/// that version.
	/// </summary>
	public const float VersionNewPackage = 4.3f;	// 새로운 패키지가 등장했을때
	public const float VersionTrainStance = 4.4f;
	public const float VersionInfinityTower = 4.5f;
	public const float VersionPoisonEnemy = 4.6f;
	public const float VersionBajiQuan = 4.7f;
	
	/// <summary>
	/// One row per player level, read by CurrentLevelInfo and GetLevelInfo.
	/// </summary>
	public class LevelInfo
	{
		public int level;
		public int nextExp;
		public int scoreBonusRate;
		public int rewardValueMoney;
		public int rewardValueCash;
	}
	
	public static LevelInfo[] m_LevelTable;
	/// <summary>
	/// The table is zero-based while PlayerInfo.m_Level starts at 1, so level 1 reads index 0.
	/// Returns null before the level sheet arrives, and a level beyond the table throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static LevelInfo CurrentLevelInfo
	{
		get { return (m_LevelTable != null) ? m_LevelTable[PlayerInfo.Instance.m_Level - 1] : null; }
	}
	
	/// <summary>
	/// Takes a zero-based table index, unlike CurrentLevelInfo, so level 5 is read by passing 4.
	/// </summary>
	public static LevelInfo GetLevelInfo(int iLevel)
	{
		return (m_LevelTable != null) ? m_LevelTable[iLevel] : null;
	}	
	
	/// <summary>
	/// Scales the enemy's base exp by the survival factor and, while the LevelExpUp event is
	/// active, by its factor, then truncates. Example: exp 10, survivalExpFactor 1.5, event factor
	/// 2 gives 30; at stage mode with factor 1.25 the 12.5 becomes 12. An unknown type throws
	/// KeyNotFoundException.
	/// </summary>
	public static int GetExp(string type, bool isSurvivial)
	{
		float eventFactor = (DaliyEventManager.Instance.IsDaliyEventActive(DaliyEventManager.eDaliyEventType.LevelExpUp)) ? DaliyEventManager.Instance.GetFactor() : 1f;
		float modeFactor = ((isSurvivial) ? Config.Instance.survivalExpFactor : 1f);
		return (int)(m_EnemyInfoTable[type].exp * modeFactor * eventFactor);
	}
	
	public static int GetMissDelay(string type)
	{
		return m_EnemyInfoTable[type].missdelay;
	}
	
	public static int GetPoisoningStopHP(string type)
	{
		return m_EnemyInfoTable[type].PoisoningStop;
	}
	
	/// <summary>
	/// Mode 1 multiplies both survival coin config factors and the survival money event factor;
	/// mode 0 uses only the stage money event factor; mode 2 and any other value keep a factor of 1
	/// and return the raw money. Example: money 20, survivialCoinFactor 2, survivialCoinBonusFactor
	/// 1.5, no event gives 60.
	/// </summary>
	public static int GetCoin(string type, int iGameModeSet)
	{
        float coinFactor	= 1f;
        float BonusFactor	= 1f;

        if (iGameModeSet == 1)
        {
			BonusFactor = (DaliyEventManager.Instance.IsDaliyEventActive(DaliyEventManager.eDaliyEventType.SurvivalResultMoneyUp)) ? DaliyEventManager.Instance.GetFactor() : 1f;
			coinFactor = Config.Instance.survivialCoinFactor * Config.Instance.survivialCoinBonusFactor * BonusFactor;
        }
		else if (iGameModeSet == 0)
		{
			BonusFactor = (DaliyEventManager.Instance.IsDaliyEventActive(DaliyEventManager.eDaliyEventType.StageResultMoneyUp)) ? DaliyEventManager.Instance.GetFactor() : 1f;
			coinFactor = BonusFactor;
		}
		else if(iGameModeSet == 2)
		{			
		}
	
        return (int)(m_EnemyInfoTable[type].money * coinFactor);
	}

	/// <summary>
	/// Returns the raw table value; the isSurvivial argument does not change the result here or in
	/// GetScore.
	/// </summary>
	public static float GetAttack(string type, bool isSurvivial)
	{
		return m_EnemyInfoTable[type].attack;
	}
	public static int GetScore(string type, bool isSurvivial)
	{
		return m_EnemyInfoTable[type].score;
	}
	
	public class SuvivalItemInfo
	{
		public int index;
		public string name;
		public float value;
		public int price;
		public string icon;
		public string desc;
	}
	
	/// <summary>
	/// Keyed by index in m_ItemTable; abiliity holds one or more skill keys separated for
	/// Util.SplitForParsing, and itemType decides which of the stance, mystique or artifact lists
	/// the index joins.
	/// </summary>
	public class ItemInfo
	{
		public string index;
		public string name;
		public string itemType;
		public string classType;
		
		public string grade;
		public string abiliity;
		public int price;
		public int sellPrice;
		
		public string enchantPriceType;
		public string icon;
		public string desc;
		public string miniDesc;
		
		public int gatchaRate;
		
		/// <summary>
		/// Looks only at the first ability key, so it needs m_SkillTable loaded and that key
		/// present; the sheet string is compared with the enum name of Have.
		/// </summary>
		public bool IsHaveType
		{
			get
			{
				string[] abilites = Util.SplitForParsing(abiliity);
				return m_SkillTable[abilites[0]].activeType == Skill.eActiveType.Have.ToString();
			}
		}
	}
	
	/// <summary>
	/// One row per enchant level; Item reads row level - 1 and picks the column named by the item's
	/// enchantPriceType.
	/// </summary>
	public class EnchantPriceInfo
	{
		public int MantisL;
		public int DrunkenL;
		public int CraneL;
		public int EagleL;
		public int TigerL;
		public int CapoeiraL;
		public int BajiQuanL;
		public int ArtifactS;
		public int ArtifactA;
		public int ArtifactB;
		public int ArtifactC;
		public int MystiqueS;
		public int MystiqueA;
		public int MystiqueB;
		public int MystiqueC;
		
		public float ArtifactSRate;
		public float ArtifactARate;
		public float ArtifactBRate;
		public float ArtifactCRate;
		public int ArtifactSCash;
		public int ArtifactACash;
		public int ArtifactBCash;
		public int ArtifactCCash;
		
		public float MystiqueSRate;
		public float MystiqueARate;
		public float MystiqueBRate;
		public float MystiqueCRate;
		public int MystiqueSCash;
		public int MystiqueACash;
		public int MystiqueBCash;
		public int MystiqueCCash;
	}
	
	public class SkillInfo
	{
		public string index;
		public string name;
		public string action;
		public string target;
		
		public string activeType;
		public int activeCount;
		public float time;
		public float value1;
		public float value2;
		
		public string enchantType;
		public float enchantValue;
		public string desc;
		public string sound;
	}
	
	/// <summary>
	/// Each table stays null until its Load callback assigns it, which is how IsLoaded detects
	/// missing data.
	/// </summary>
	public static GameInfo.SuvivalItemInfo[] m_SuvivalItemTable = null;
	public static Dictionary<string, GameInfo.SkillInfo> m_SkillTable = null;
	public static Dictionary<string, GameInfo.ItemInfo> m_ItemTable = null;
	public static GameInfo.EnchantPriceInfo[] m_EnchantPriceTable = null;
	public static List<string> m_StanceList = null;
	public static List<string> m_MystiqueList = null;
	public static List<string> m_ArtifactList = null;
	
	/// <summary>
	/// Gold shares Money's underlying value, so the two compare equal.
	/// </summary>
	public enum PriceType
	{
		None = 0,
		Cash,
		Money,
		Gold = Money
	}
	
	/// <summary>
	/// The same row shape feeds four tables; Load splits rows by type into the slot, mystique and
	/// stance price tables.
	/// </summary>
	public class StancePriceInfo
	{
		public string type;
		public int index;
		
		public string limitType;
		public int limitValue;
		
		public string buyType;
		public int buyValue;
		
		public string limitBuyType;
		public int limitBuyValue;
		
		public int saleFactor;
	}
	
	/// <summary>
	/// m_StancePriceTable is keyed by the row type, the two slot tables by index, and
	/// m_MystiqueLimitTable by the index converted to a string.
	/// </summary>
	public static Dictionary<string, GameInfo.StancePriceInfo> m_StancePriceTable = null;
	public static Dictionary<int, GameInfo.StancePriceInfo> m_MystiqueSlotLimitTable = null;
	public static Dictionary<int, GameInfo.StancePriceInfo> m_ArtifactSlotLimitTable = null;
	public static Dictionary<string, StancePriceInfo> m_MystiqueLimitTable = null;
	
	/// <summary>
	/// Rows are grouped by groupID in m_GamblingTable, and the rates within one group are checked
	/// to total 100.
	/// </summary>
	public class GamblingInfo
	{
		public string groupID;
		public string type;
		public int itemIndex;
		public int count;
		public float rate;
	}
	
	public static Dictionary<int, GameInfo.DailyMissionInfo> m_DailyMissionTable = null;
	public static Dictionary<string, List<GameInfo.GamblingInfo>> m_GamblingTable = null;
	
	public class DailyMissionInfo
	{
		public int index;
		public string takeType;
		public string missionType1;
		public string missionType2;
		public string target;
		public int targetValue;
		public string rewardType;
		public int rewardValue1;
		public int rewardValue2;
		
		public string desc_localkey;
		/// <summary>
		/// Formats targetValue with group separators (1500 becomes "1,500" under a culture using
		/// commas) and maps missionType1 to a localized mode word passed as the second format
		/// argument; an unmatched missionType1 passes an empty string.
		/// </summary>
		public string localizedDesc
		{
			get
			{
				string targetValue = string.Format("{0}", this.targetValue.ToString("#,##0"));
				string missionType2 = string.Empty, missionType1 = this.missionType1, target = this.target;
				switch(missionType1)
				{
				case "Survivor":	missionType2 = Locale.Get("~Survival"); break;
				case "Stage":		missionType2 = Locale.Get("~Stage"); break;
				case "Shop":		missionType2 = Locale.Get("~Shop"); break;
				}
				return Locale.Get(desc_localkey , targetValue , missionType2);
			}
		}
	}
	
	/// <summary>
	/// Keyed by enemy type and reached only through the Get helpers above, which throw for a type
	/// the sheet did not contain.
	/// </summary>
	private static Dictionary<string, GameInfo.EnemyInfo> m_EnemyInfoTable = null;
	public class EnemyInfo
	{
		public string type;
		public int attack;
		public int score;
		public int money;
		public int exp;
		public int missdelay;
		public int PoisoningStop;
	}
	
	public class ShopInfo
	{
		public int itemID;
		public string productType;
		public string productID;
		public string amount;
		public string name;
		public string desc;
		public string priceKr;
		public string priceUs;
		public int moreAmount;
		public int morePercent;
		public string iconName;
		public int price;
		public bool firstBuy;
		public int count;
		public bool IsShow; //노출 여부;
		
	}
	
	/// <summary>
	/// True when any shop row carries that product ID; Array.Exists throws ArgumentNullException if
	/// the shop table has not been assigned.
	/// </summary>
	public static bool Isofdpm_Exists
	{
		get { return Array.Exists(m_ShopInfoTable, (obj) => obj.productID == "ofdpm");  }
	}
	
	public static ShopInfo[] m_ShopInfoTable;
	
	public class RankRewardInfo
	{
		public int index;
		public string name;
		public string first;
		public string second;
		public string third;
		public string tenthOver;
		public string fiftiethOver;
		public string hundredthOver;
		public int up;
		public int down;
	}
	
	public static RankRewardInfo[] m_RankInfoTable;
	
	public class AttendRewardInfo
	{
		public int index;
		public string type;
		public int value;
	}
	public static AttendRewardInfo[] m_AttendTable;
	
	public class AchievementInfo
	{
		public int index;
		public string id;
		public string name;
		public string desc;
		public string type;
		public float step;
		public int reward;
		public int gpgsXp;
		public string icon;
		public bool bIsDone;
		public int unlockcash;
	}
	public static AchievementInfo[] m_AchievementTable = null;	
	
	
	
    public static bool IsGSP = true;
    public static bool IsKDDI = false;
    public static bool IsDRARINIX = false;
	
	/// <summary>
	/// Below VersionTrainStance the stance upgrade slots are not required; from that version on all
	/// nine slots must also be non-null. Example: ClientVersion 4.3 takes the first branch. The
	/// limited package, slot limit, mystique limit tables and item lists are not part of either
	/// check.
	/// </summary>
	public static bool IsLoaded
	{
		get
		{
			if( ClientVersion < VersionTrainStance )
			{
				return m_LevelTable != null && m_SuvivalItemTable != null && m_SkillTable != null && m_ItemTable != null
					&& m_EnchantPriceTable != null && m_StancePriceTable != null && m_DailyMissionTable != null
					&& m_GamblingTable != null && m_EnemyInfoTable != null && m_ShopInfoTable != null
					&& m_RankInfoTable != null && m_AttendTable != null && m_AchievementTable != null
					&& m_bLocaleLoaded;
			}
			else
			{
				return m_LevelTable != null && m_SuvivalItemTable != null && m_SkillTable != null && m_ItemTable != null
				&& m_EnchantPriceTable != null && m_StancePriceTable != null && m_DailyMissionTable != null
				&& m_GamblingTable != null && m_EnemyInfoTable != null && m_ShopInfoTable != null
				&& m_RankInfoTable != null && m_AttendTable != null && m_AchievementTable != null
				&& m_dicEnchantStanceUpgradeinfoTable[0] != null && m_dicEnchantStanceUpgradeinfoTable[1] != null
				&& m_dicEnchantStanceUpgradeinfoTable[2] != null && m_dicEnchantStanceUpgradeinfoTable[3] != null
				&& m_dicEnchantStanceUpgradeinfoTable[4] != null && m_dicEnchantStanceUpgradeinfoTable[5] != null
				&& m_dicEnchantStanceUpgradeinfoTable[6] != null && m_dicEnchantStanceUpgradeinfoTable[7] != null
				&& m_dicEnchantStanceUpgradeinfoTable[8] != null
				&& m_bLocaleLoaded;
			}
		}
	}
	
	public static List<LoadingDataDown> m_LoadingData = new List<LoadingDataDown>();
	public class LoadingDataDown
	{
		public int id;
		public UnityEngine.Texture texture;
		public string comment;
		public bool use;
	}
	
	/// <summary>
	/// Nulls each table that IsLoaded checks and the locale flag; the upgrade array keeps its nine
	/// slots but each is emptied to null. Stance, mystique and artifact lists, slot tables and
	/// limited packages keep their old contents until Load callbacks replace them.
	/// </summary>
	public static void Flush()
	{
		m_LevelTable = null;
		m_SuvivalItemTable = null;
		m_SkillTable = null;
		m_ItemTable = null;
		m_EnchantPriceTable = null;
		m_StancePriceTable = null;
		m_DailyMissionTable = null;
		m_GamblingTable = null;
		m_EnemyInfoTable = null;
		m_ShopInfoTable = null;
		m_RankInfoTable = null;
		m_AttendTable = null;
		m_AchievementTable = null;

		for(int i = 0; i < m_dicEnchantStanceUpgradeinfoTable.Length; ++i)
		{
			m_dicEnchantStanceUpgradeinfoTable[i] = null;
		}
		m_bLocaleLoaded = false;
	}

    public static Dictionary<int, LimitedPackageInfo> m_LimitedPackageTable = null;
    public class LimitedPackageInfo
    {
        public int ItemID;
        public int TypeValue1;
        public string Type1;
        public int Value1;
        public int TypeValue2;
        public string Type2;
        public int Value2;
        public int TimeLimit;
    }

	/// <summary>
	/// Nine slots indexed by stanceId, each mapping totalStep to its row; a stanceId of 9 or more
	/// throws IndexOutOfRangeException inside the Load callback.
	/// </summary>
	public static Dictionary<int,EnchantStanceUpgradeInfo>[] m_dicEnchantStanceUpgradeinfoTable = new Dictionary<int,EnchantStanceUpgradeInfo>[9];
	public class EnchantStanceUpgradeInfo
	{
		public int stanceId;
		public int totalStep;
		public int colorOfStar;
		
		public int step;
		public int needPoint;
		public int cumulativePoint;
		
		public int buffHP;
		public int buffDEF;
		
		public int TheOneMaxValue;
		public int buffTheOneTime;
	}
	/// <summary>
	/// Parses the bundle version once with the invariant culture, so "4.4" reads the same on
	/// devices whose decimal separator is a comma. Zero marks "not parsed yet", so setting 0 forces
	/// a fresh parse on the next read.
	/// </summary>
	public static float ClientVersion
	{
		get
		{
			if(_clientVersion == 0)
			{
				_clientVersion = float.Parse(CurrentBundleVersion.version, System.Globalization.CultureInfo.InvariantCulture);
			}
			return _clientVersion;
		}
		set
		{
			_clientVersion = value;
		}
	}
	
	private static bool m_bLocaleLoaded = false;
	private static float _clientVersion = 0;
	
	/// <summary>
	/// Returns at once when every required table is present; otherwise fires all requests without
	/// waiting, and completion is seen only through IsLoaded.
	/// </summary>
	public static void Load()
	{
		if(IsLoaded)
			return;
		
		WWWData.RequestReadFromGoogleDrive((int)WWWData.eSpreadSheetList.LevelInfo, (levelInfoData) => {
			m_LevelTable = levelInfoData.GetInstance<LevelInfo[]>(); 
		});
		
		WWWData.RequestReadFromGoogleDrive((int)WWWData.eSpreadSheetList.ScoreItem, (ItemInfoData) => {
			m_SuvivalItemTable = ItemInfoData.GetInstance<SuvivalItemInfo[]>();
		});
		
		WWWData.RequestReadFromGoogleDrive((int)WWWData.eSpreadSheetList.Item, (ItemInfoData) => {
			ItemInfo[] items = ItemInfoData.GetInstance<ItemInfo[]>();

			// An empty sheet leaves m_ItemTable null, so IsLoaded stays false; the skill, stance
			// price, daily mission and monster callbacks follow the same rule.
			if(items.Length > 0)
			{
				m_ItemTable = new Dictionary<string, ItemInfo>();
				m_StanceList = new List<string>();
				m_MystiqueList = new List<string>();
				m_ArtifactList = new List<string>();

				foreach(ItemInfo itemInfo in items)
				{
					// Indexer assignment keeps the last row for a repeated index, while the type
					// list still receives the index once per row.
					m_ItemTable[itemInfo.index] = itemInfo;

					switch(itemInfo.itemType)
					{
					case "Stance": m_StanceList.Add(itemInfo.index);break;
					case "Mystique": m_MystiqueList.Add(itemInfo.index); break;
					case "Artifact": m_ArtifactList.Add(itemInfo.index); break;
					}
				}
			}
		});	

		WWWData.RequestReadFromGoogleDrive((int)WWWData.eSpreadSheetList.EnchantPrice, (ItemInfoData) => {
			m_EnchantPriceTable = ItemInfoData.GetInstance<EnchantPriceInfo[]>();
		});
		
		WWWData.RequestReadFromGoogleDrive((int)WWWData.eSpreadSheetList.Skill, (www) => {
			SkillInfo[] skills = www.GetInstance<SkillInfo[]>();
			if(skills.Length > 0)
			{
				m_SkillTable = new Dictionary<string, SkillInfo>();
				foreach(SkillInfo info in skills)
					m_SkillTable[info.index] = info;
			}
		});

		
		WWWData.RequestReadFromGoogleDrive((int)WWWData.eSpreadSheetList.StancePrice, (www) => {
			StancePriceInfo[] skills = www.GetInstance<StancePriceInfo[]>();
			if(skills.Length > 0)
			{
				m_StancePriceTable = new Dictionary<string, StancePriceInfo>();
				m_MystiqueSlotLimitTable = new Dictionary<int, StancePriceInfo>();
				m_ArtifactSlotLimitTable = new Dictionary<int, StancePriceInfo>();
				m_MystiqueLimitTable = new Dictionary<string, StancePriceInfo>();
				foreach(StancePriceInfo info in skills)
				{
					// Slot rows are keyed by their integer index and mystique rows by index text;
					// every other type is keyed by the type string, so a later row with the same
					// type replaces the earlier one.
					if(info.type == "MystiqueSlot")
						m_MystiqueSlotLimitTable[info.index] = info;
					else if(info.type == "ArtifactSlot")
						m_ArtifactSlotLimitTable[info.index] = info;
					else if(info.type == "Mystique")
						m_MystiqueLimitTable[info.index.ToString()] = info;
					else
						m_StancePriceTable[info.type] = info;
				}
			}
		});				
		
		WWWData.RequestReadFromGoogleDrive((int)WWWData.eSpreadSheetList.Gambling, (www) => {
			// Created before the length check, so an empty gambling sheet still yields a non-null
			// table that satisfies IsLoaded.
			m_GamblingTable = new Dictionary<string, List<GamblingInfo>>();
			GamblingInfo[] gambleTable = www.GetInstance<GamblingInfo[]>();
			
			if(gambleTable.Length > 0)
			{
				List<GamblingInfo> group = null;
				foreach(GamblingInfo gamble in gambleTable)
				{
					
					if(m_GamblingTable.ContainsKey(gamble.groupID))
						group = m_GamblingTable[gamble.groupID];
					else
					{
						group = new List<GamblingInfo>();
						m_GamblingTable.Add(gamble.groupID, group);
					}
					group.Add(gamble);
				}
				
				foreach(string groupID in m_GamblingTable.Keys)
				{
					float totalRate = 0.0f;
					foreach(GamblingInfo item in m_GamblingTable[groupID])
					{
						totalRate += item.rate;
					}
					
					// Exact float equality: rates such as 33.3, 33.3 and 33.4 may sum to a value
					// slightly off 100 and log this message. The message is only logged and the
					// group stays in the table.
					if(totalRate != 100f)
					{
						Util.DebugLog("Gambling Data Error!! ID : " + groupID);
					}
				}
			}
		});		
		
		WWWData.RequestReadFromGoogleDrive((int)WWWData.eSpreadSheetList.DailyMission, (www) => {
			DailyMissionInfo[] dailyMissions = www.GetInstance<DailyMissionInfo[]>();
			if(dailyMissions.Length > 0)
			{
				m_DailyMissionTable = new Dictionary<int, DailyMissionInfo>();
				foreach(DailyMissionInfo info in dailyMissions)
					m_DailyMissionTable[info.index] = info;
			}
		});
		
		WWWData.RequestReadFromGoogleDrive((int)WWWData.eSpreadSheetList.Monster, (www) => {
			EnemyInfo[] enemies = www.GetInstance<EnemyInfo[]>();
			if(enemies.Length > 0)
			{
				m_EnemyInfoTable = new Dictionary<string, EnemyInfo>();
				foreach(EnemyInfo info in enemies)
					m_EnemyInfoTable[info.type] = info;
			}
		});
		
		WWWData.RequestReadFromGoogleDrive((int)WWWData.eSpreadSheetList.SalesItem, (www) => {
			m_ShopInfoTable = www.GetInstance<ShopInfo[]>();
		});
		
		WWWData.RequestReadFromGoogleDrive((int)WWWData.eSpreadSheetList.Rank, (www) => {
			m_RankInfoTable = www.GetInstance<RankRewardInfo[]>();
		});
		
		WWWData.RequestReadFromGoogleDrive((int)WWWData.eSpreadSheetList.Attend, (www) => {
			m_AttendTable = www.GetInstance<AttendRewardInfo[]>();
		});
		
        WWWData.RequestReadFromGoogleDrive((int)WWWData.eSpreadSheetList.Achievement, (www) => {
			m_AchievementTable = www.GetInstance<AchievementInfo[]>();
		});
		
		WWWData.RequestReadFromGoogleDrive((int)WWWData.eSpreadSheetList.Locale, (www) => 
		{			
			Localization.LoadCSV(www.Bytes);
			Localization.language = Localization.language;
			// Set only after the CSV is loaded, so IsLoaded cannot pass before localized strings
			// exist.
			m_bLocaleLoaded = true;
		});
		
		if(ClientVersion >= VersionInfinityTower)
		{
			// Add throws on a repeated ItemID, where most other tables let a later row replace the
			// earlier one.
			WWWData.RequestReadFromGoogleDrive((int)WWWData.eSpreadSheetList.LimitedPackageInfo, (www) => {
				LimitedPackageInfo[] packages = www.GetInstance<LimitedPackageInfo[]>();
				if(packages.Length > 0)
				{
					m_LimitedPackageTable = new Dictionary<int, LimitedPackageInfo>();
					foreach(LimitedPackageInfo info in packages)
						m_LimitedPackageTable.Add(info.ItemID, info);
				}
			});
		}

		if (ClientVersion >= VersionTrainStance) {
			// Stance 강화 정보
			WWWData.RequestReadFromGoogleDrive ((int)WWWData.eSpreadSheetList.EnchantStanceUpgradeInfo, (www) => {
				EnchantStanceUpgradeInfo[] infos = www.GetInstance<EnchantStanceUpgradeInfo[]>();
				if(infos.Length > 0)
				{
					foreach(EnchantStanceUpgradeInfo info in infos)
					{
						if(m_dicEnchantStanceUpgradeinfoTable[info.stanceId] == null)
							m_dicEnchantStanceUpgradeinfoTable[info.stanceId] = new Dictionary<int, EnchantStanceUpgradeInfo>();
						// Add throws if the same stance lists a totalStep twice.
						m_dicEnchantStanceUpgradeinfoTable[info.stanceId].Add(info.totalStep, info);
					}
				}
				// Gives every still-empty slot an empty dictionary, so the nine IsLoaded checks
				// pass even for stances with no rows or an empty sheet.
				for(int i = 0; i < m_dicEnchantStanceUpgradeinfoTable.Length; ++i)
				{
					if(m_dicEnchantStanceUpgradeinfoTable[i] == null)
						m_dicEnchantStanceUpgradeinfoTable[i] = new Dictionary<int, EnchantStanceUpgradeInfo>();
				}
			});
		}
	}
}
