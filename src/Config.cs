/*
 * Holds the game's tunable settings as one shared instance, plus static stage tables. All of them
 * are filled by callbacks from remote sheet reads that Load starts. The stage callback splits its
 * rows into normal and hard lists and sets the current stage to the first normal row. IsLoaded
 * reports whether every needed table has arrived. SetStageInfo should run after loading and after
 * wave is set, because the stage-based properties and chance checks all read the stage it picks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Config
{
    /// <summary>
    /// Set only by the config callback, which replaces the whole object with the values read from
    /// the sheet.
    /// </summary>
    public static Config Instance;

    public enum AdReviInfinityType { U_null, A_title, W_event }

    public int enemyGradeGap = 50;
    public int bonusCountMax = 150;
    public int bonusLifeMax = 3;

    public float timeattack = 60;
    public float hpDropProbability = 2;
    public float timeDropProbability = 2;

    public float feverMaxCount = 10;
    public float feverTime = 10;
    public float normalHatDelay = 6;

    public string startSkill = "0";
    public string startArtifact = "0";



    /// <summary>
    /// Current stage row that every stage-based property and chance check reads; it is assigned by
    /// the stage callback and by SetStageInfo.
    /// </summary>
    static public StageInfo m_CurInfo;
    static public StageInfo[] m_Waves;
    static public List<StageInfo> m_Stages;
    static public List<StageInfo> m_HardStages;
    static public StageInfo[] m_InfinityTower;

    public float bonusSpeedFactor = 0.15f;

    public int enemyMaxCount = 25;

    public float slowDodgeDelay = 20;
    public int slowDodgeMinCount = 5;
    public int slowDodgeMaxCount = 10;
    public float streamAttackDelay = 0.5f;

    public int startStamina = 0;
    public int startGold = 0;
    public int startCash = 0;
    public int staminaPerSec = 60;

    public int tutorial1ItemReward;
    public int tutorial1GoldReward;
    public int tutorial2GoldReward;
    public int tutorial2CashReward;
    public int tutorial3GoldReward;

    public int normalMystiqueBuyPrice;
    public int rareMystiqueBuyPrice;

    public int normalArtifactBuyPrice;
    public int rareArtifactBuyPrice;

    public float scpecialFreeAttackFactor = 0;
    public float scpecialTheOneFactor = 0;

    public int missScorePenalty;
    public int getHitScorePenalty;

    public float survivalExpFactor;

    public float survivialCoinFactor;
    public float survivialCoinBonusFactor;
    public bool isDuringSurvivalEvent = false;

    public float daliyEventFactorMonday;
    public float daliyEventFactorTuesday;
    public float daliyEventFactorWednesday;
    public float daliyEventFactorThursday;
    public float daliyEventFactorFriday;
    public float daliyEventFactorSaturday;
    public float daliyEventFactorSunday;

    public float probabilityImpaleActive = 1f;
    public float probabilityXyActiveActive = 1f;
    public float probabilityEnvActive = 1f;
    public float probabilityFatalityActive = 1.4f;
    public float probabilityFatalityWeaponActive = 1.4f;
    public float probabilityDelayedStrikeActive = 5f;
    public float probabilityPowerHitActive = 5f;
    public float probabilityStyleHitActiveActive = 10f;

    public float probabilityDeathFaceplant = 2.5f;
    public float probabilityDeathFlip = 2f;
    public float probabilityDeathSplat = 2f;
    public float probabilityDeathFly = 10f;
    public float probabilityDeathDropObject = 5f;

    public float usePresentPoint = 100f;
    public float hpConsume = 10f;

    public int continuePrice = 3;
    public int maxStageContinueCount = 2;
    public int maxSurvivalContinueCount = 1;
    public int continuePriceIncrement = 2;

    public float TheOneTime1;
    public float TheOneTime2;
    public float TheOneTime3;

    public int survivalKillCountForAd = 50;
    public int stageCountForAd = 6;

    public int LobbyMaxFrame = 30;
    public int InGameMaxFrame = 60;

    public int InfinityTowerStanceCoolTime;

    public static bool IsLoaded
    {
        get
        {
            // The infinity tower table is required only from client version 4.5, matching the
            // version check in Load that requests it.
            if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower)
            {
                return Instance != null && m_Waves != null && m_Stages != null && m_HardStages != null && m_InfinityTower != null;
            }
            else
            {
                return Instance != null && m_Waves != null && m_Stages != null && m_HardStages != null;
            }
        }
    }

    /// <summary>
    /// Clears the four tables but leaves Instance and m_CurInfo as they are, so IsLoaded becomes
    /// false.
    /// </summary>
    static public void Flush()
    {
        m_Waves = null;
        m_Stages = null;
        m_HardStages = null;
        m_InfinityTower = null;
    }

    public int wave { get; set; }
    public int InfinityTowerWave { get; set; }

    //-------<Load StageInfo>
    static private WWWData.Callback onConfigLoaded = delegate(WWWData www) {
       Instance = www.GetInstance<Config>();
    };

    static private WWWData.Callback onWavesLoaded = delegate(WWWData www) {
        m_Waves = www.GetInstance<StageInfo[]>();
    };
     /// <summary>
     /// Stores the tower rows as one array, which SetStageInfo indexes in mode 2.
     /// </summary>
     static private WWWData.Callback onInfinityTowerLoaded = delegate(WWWData www) {
        m_InfinityTower = www.GetInstance<StageInfo[]>();
    };
     /// <summary>
     /// Rows with isHard equal to 0 go to the normal list and any other value goes to the hard
     /// list, keeping sheet order; for example, flags 0, 1, 0 give normal rows 0 and 2 and hard row
     /// 1.
     /// </summary>
     static private WWWData.Callback onStagesLoaded = delegate(WWWData www) {
         StageInfo[] arr = www.GetInstance<StageInfo[]>();
         m_Stages = new List<StageInfo>();
         m_HardStages = new List<StageInfo>();

         for (int n = 0; n < arr.Length; n++)
         {
             if (arr[n].isHard == 0)
                 m_Stages.Add(arr[n]);
             else
                 m_HardStages.Add(arr[n]);
         }
         // Needs at least one normal row, otherwise indexing the empty list throws.
         m_CurInfo = m_Stages[0];
     };

    /// <summary>
    /// Load checks only Instance, so it sends no requests while Instance is set, even after Flush.
    /// Each table has its own callback, so IsLoaded is what tells callers that all of them have
    /// arrived.
    /// </summary>
    static public void Load()
    {
        if (Instance == null)
        {
            WWWData.RequestReadFromGoogleDrive((int)WWW_TYPE.WWW_TYPE_CONFIG, onConfigLoaded);
            WWWData.RequestReadFromGoogleDrive((int)WWW_TYPE.WWW_TYPE_WAVE, onWavesLoaded);
            if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower)
            {
				WWWData.RequestReadFromGoogleDrive((int)WWW_TYPE.WWW_TYPE_NEW_TOWER_STAGE, onInfinityTowerLoaded);
            }
            WWWData.RequestReadFromGoogleDrive((int)WWW_TYPE.WWW_TYPE_STAGE, onStagesLoaded);
        }
    }
    //-------</Load StageInfo>

    public void SetStageInfo()
    {
        // Mode 1 uses the waves, mode 2 uses the infinity tower, and any other mode uses the hard
        // or normal stages. The index is capped at the last row, so wave 12 with 10 rows picks row
        // 9.
        if (GameMode.GameModeSet == 1)
            m_CurInfo = m_Waves[Mathf.Min(wave, m_Waves.Length - 1)];
        else if (GameMode.GameModeSet == 2)
            m_CurInfo = m_InfinityTower[Mathf.Min(wave, m_InfinityTower.Length - 1)];
        else if (GameMode.IsHard)
            m_CurInfo = m_HardStages[Mathf.Min(wave, m_HardStages.Count - 1)];
        else
            m_CurInfo = m_Stages[Mathf.Min(wave, m_Stages.Count - 1)];

        // Runs only after m_CurInfo has been replaced.
        StreamManager.Instance.Init();
    }

    public float SpeedMin
    {
        get { return m_CurInfo.streamSpeedMin; }
    }
    public float SpeedMax
    {
        get { return m_CurInfo.streamSpeedMax; }
    }

    public float EnemyMinDistance
    {
        get
        {
            return m_CurInfo.enemyMinDistance;
        }
    }

    public float EnemyMaxDistance
    {
        get
        {
            return m_CurInfo.enemyMaxDistance;
        }
    }

    public float SpawnMaxDelay
    {
        get
        {
            return m_CurInfo.spawnMaxDelay;
        }
    }

    public float DamageFactor
    {
        get { return m_CurInfo.damageFactor; }
    }

    /// <summary>
    /// The float overload of Unity's Random.Range can return either bound; for example, delays 1
    /// and 3 give a value from 1 to 3.
    /// </summary>
    public float GetSpawnDelay()
    {
        return UnityEngine.Random.Range(m_CurInfo.spawnMinDelay, m_CurInfo.spawnMaxDelay);
    }

    public bool CheckThrowWeaponRate()
    {
        // The stage rate is scaled by the skill multiplier before the check; for example, a rate
        // of 10 with a multiplier of 1.5 checks 15.
        return Util.CheckProbability(m_CurInfo.throwWeaponRate * SkillManager.Instance.m_fThrowWeaponRate);
    }

    public bool CheckBallRate()
    {
        return Util.CheckProbability(m_CurInfo.ballRate);
    }

    public bool CheckSpecialWeaponRate()
    {
        return Util.CheckProbability(m_CurInfo.specialWeaponRate);
    }

    public bool CheckThrowerRate()
    {
        return Util.CheckProbability(m_CurInfo.throwerRate);
    }

    public int GetSlowDodgeCount()
    {
        // The int overload of Random.Range excludes its upper bound, so the +1 makes the maximum
        // reachable; the defaults give 5 to 10.
        return UnityEngine.Random.Range(slowDodgeMinCount, slowDodgeMaxCount + 1);
    }

    public bool CheckSpecterRate()
    {
        return Util.CheckProbability(m_CurInfo.specterRate);
    }
}
