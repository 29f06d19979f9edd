/*
 * Spawns enemies and thrown weapons along a horizontal line around the hero, tracks them in one
 * ordered list, and sets how fast the stream moves and how quickly enemies react. Start registers
 * the singleton. Init must run once player data has loaded, because it builds the enemy type queue
 * that every spawn reads, and it sets the starting speed. Each frame, Update advances the
 * fire-pillar timer, speed, reaction factor, drop timer and spawn timer; when the spawn delay
 * passes it goes through SetCreateEnemy to the count-based CreateEnemy, which picks a type and
 * position and hands off to the positional CreateEnemy. NudgeEnemy then pushes apart units that
 * crowd each other in the shared list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class StreamManager : MonoBehaviour
{
    /// <summary>
    /// Holds at most one ball at a time: SetWeaponToEnemy creates one only while this is null, and
    /// SetBallAsNull clears it so another can spawn. While the ball is active, UpdateSpeed halves
    /// the stream speed.
    /// </summary>
    private Ball m_Ball;
    /// <summary>
    /// Assigned in Start, so the most recently started instance is the one every static access
    /// reaches.
    /// </summary>
    public static StreamManager Instance = null;
    /// <summary>
    /// Mixes Enemy and Weapon units. Its index order stands in for left-to-right order in
    /// NudgeEnemy: left-side spawns go to the front, right-side spawns to the back, and InsertUnit
    /// places by x.
    /// </summary>
    private List<Unit> m_EnemyList = new List<Unit>();
    public GameObject m_EnemyPrefab;
    public GameObject m_Boss_RaidPrefab;
    public InGameBoss m_Boss_Raid;
    public GameObject m_BallObject;
    private int m_iPickCounter;
    private float m_Speed;
    private float m_fSpeedTop;
    public bool m_bStreamStop;
    /// <summary>
    /// These spawn timers are static, so they outlive the instance and Init leaves them untouched.
    /// m_Delay_Max starts at 0, so the first eligible frame spawns at once.
    /// </summary>
    private static int m_Slow;
    private static float m_Delay_Max;
    private static float m_Delay;
    private float m_WeaponDelay;
    private float m_HatDelay;
    private float m_DropDelayTime;
    /// <summary>
    /// Seconds between drop-object batches; Update reloads the countdown from this after each
    /// batch.
    /// </summary>
    private float m_DropDelayTimeDefault = 4f;
    private float m_DropDelayTimeDefault_SmashMode = 1f;
    /// <summary>
    /// Passed to every Enemy.Init. It is 1 under SlowReaction, 0.33 during bonus, and otherwise
    /// between 0.16 and 0.5 depending on speed.
    /// </summary>
    public float m_fReactionFactor;
    /// <summary>
    /// Timer and counter for SetSlowDodge: once the timer passes the configured delay, the counter
    /// picks every Nth qualifying colour enemy.
    /// </summary>
    private float m_fSlowDodgeDelay;
    private int m_iSlowDodgeCounter;
    /// <summary>
    /// Separate from m_EnemyList; it is only counted, and only in BossRound_Raid, when deciding
    /// whether more enemies may spawn.
    /// </summary>
    private List<Unit> m_CounterUnitList = new List<Unit>();
    private int m_iEnemyMax;
    private int m_iDropObjMax;
    /// <summary>
    /// Counts down in unscaled time. While it is above zero, Update skips speed, spawning and
    /// nudging.
    /// </summary>
    public float fAttackDelay;
    public bool m_IsSkillRunIdle;
    public int poisoncount;
    private bool m_bCreateEnemy = true;

    private void Start()
    {
        Instance = this;
        if (GameManager.Instance != null)
            GameManager.Instance.m_StreamManager = this;
        m_DropDelayTime = m_DropDelayTimeDefault;
    }

    /// <summary>
    /// Enemies not yet spawned: budget minus kills minus living Enemy units, with weapons not
    /// counted. Example: budget 20, 12 killed, 3 alive gives 5.
    /// </summary>
    public int iRemainEnemy => m_iEnemyMax - (GameManager.Instance.KillCount + GetEnemyCountAlive());

    public float Speed
    {
        get => m_Speed;
        set => m_Speed = value;
    }

    public float TopSpeed
    {
        get => m_fSpeedTop;
        set => m_fSpeedTop = value;
    }

    /// <summary>
    /// Returns the live list, so callers that change it change this manager's state.
    /// </summary>
    public List<Unit> GetEnemyList() => m_EnemyList;

    public List<Unit> GetCounterUnitList() => m_CounterUnitList;

    public Ball GetBall => m_Ball;

    public int EnemyMax => m_iEnemyMax;

    public int DropObjMax => m_iDropObjMax;

    public void SetBallAsNull()
    {
        m_Ball = null;
    }

    public bool IsCreateEnemy
    {
        get => m_bCreateEnemy;
        set => m_bCreateEnemy = value;
    }

    /// <summary>
    /// Starts 7.04 units from the hero in direction iDir. It then moves out to the farthest
    /// existing unit on that side and adds a random gap divided by the skill's generation factor.
    /// Example: hero at 0, iDir 1, farthest enemy at 10, gap 2–4, factor 1 gives 12–14. With iDir
    /// 0, no unit passes the test and the gap is multiplied by 0, so the hero's position comes back
    /// unchanged.
    /// </summary>
    public Vector3 CreateEnemyPosition(Vector3 vHeroPos, int iDir = 0)
    {
        var vPos = vHeroPos;
        vPos.x += 7.04f * iDir;
        for (var i = 0; i < m_EnemyList.Count; i++)
            if (m_EnemyList[i] != null)
            {
                var pos = m_EnemyList[i].Position.x;
                if (pos > vPos.x && iDir > 0 || pos < vPos.x && iDir < 0)
                    vPos.x = pos;
            }

        vPos.x += Random.Range(Config.Instance.EnemyMinDistance, Config.Instance.EnemyMaxDistance) * iDir /
                  SkillManager.Instance.m_EnemyGenFactor;

        return vPos;
    }

    /// <summary>
    /// Rotates the queue: the head is moved to the tail, so the types cycle forever and the list
    /// length never changes. It fails if Init has not built the queue or the queue is empty.
    /// </summary>
    private Enemy.eEnemyType DequeueEnemey()
    {
        var enemy = m_enemyTypeQueue[0];
        m_enemyTypeQueue.RemoveAt(0);
        m_enemyTypeQueue.Add(enemy);
        return enemy.type;
    }

    private Enemy.eEnemyType GetCurrentEnemyType()
    {
        return DequeueEnemey();
    }

    /// <summary>
    /// A zero iDir is resolved randomly on the first pass and then kept for the rest of the count;
    /// in BossRound_Raid the boss's direction replaces it on every pass. Type overrides run in
    /// order (GreyOut, heal check, then mode), so a later rule wins over an earlier one.
    /// </summary>
    public void CreateEnemy(int count, int iDir = 0)
    {
        for (var i = 0; i < count; i++)
        {
            if (GameMode.m_Mode == GameMode.eMode.BossRound_Raid)
                iDir = (int) m_Boss_Raid.m_Direction;
            else if (iDir == 0)
                iDir = Random.Range(0, 2) == 0 ? 1 : -1;

            var vPos = CreateEnemyPosition(GameManager.Instance.m_Hero.Position, iDir);
            var type = GetCurrentEnemyType();

            if (SkillManager.Instance.CheckOccupied("GreyOut"))
                if (type == Enemy.eEnemyType.Colour || type == Enemy.eEnemyType.Brawler)
                    type = Enemy.eEnemyType.Normal;

            if (GameMode.CheckHealSpawn == false)
                if (type == Enemy.eEnemyType.Healer)
                    type = Enemy.eEnemyType.Normal;

            if (GameMode.m_Mode == GameMode.eMode.BossRound)
                type = Enemy.eEnemyType.Colour;
            else if (GameMode.m_Mode == GameMode.eMode.DefenderRound)
                type = Enemy.eEnemyType.Normal;
            else if (BonusManager.IsActive && GameMode.GameModeSet == 1)
                type = Enemy.eEnemyType.Normal;

            // && binds tighter than ||, so in DefenderRound every enemy becomes a thrower whatever
            // its type. Outside that mode, only Normal enemies that pass the rate roll (and, in
            // newer clients, Poison enemies) throw, and never during bonus or boss.
            bool isThrower;
            if (GameInfo.ClientVersion >= GameInfo.VersionPoisonEnemy)
                isThrower = type == Enemy.eEnemyType.Normal && Config.Instance.CheckThrowerRate() == true
                            && BonusManager.IsActive == false
                            && BossManager.IsActive == false || GameMode.m_Mode == GameMode.eMode.DefenderRound
                            || type == Enemy.eEnemyType.Poison && BonusManager.IsActive == false
                            && BossManager.IsActive == false;
            else
                isThrower = type == Enemy.eEnemyType.Normal && Config.Instance.CheckThrowerRate() == true
                            && BonusManager.IsActive == false
                            && BossManager.IsActive == false || GameMode.m_Mode == GameMode.eMode.DefenderRound;


            // In a raid, anything other than a first colour enemy becomes a cannon ball thrown
            // from the spawn point at stream speed plus 1. A colour enemy appears only while none
            // is active: it spawns at the boss's colour position with its body hidden and its
            // cannon shown.
            if (GameMode.m_Mode == GameMode.eMode.BossRound_Raid)
            {
                if (type != Enemy.eEnemyType.Colour || m_Boss_Raid.IsActiveColour)
                {
                    var weapon = EffectPool.Instantiate(GameManager.Instance.m_WeaponObject).GetComponent<Weapon>();
                    weapon.SetWeapon(Weapon.eWeaponType.Cannon_ball, 0);
                    if (weapon != null)
                    {
                        var Dir = iDir == 1 ? Unit.eDirection.RIGHT : Unit.eDirection.LEFT;
                        weapon.Throw(Dir, Instance.Speed + 1f);
                        weapon.SetThrowAttack(Weapon.eAttackType.AttackHero);
                        Instance.InsertUnit(weapon);
                    }

                    m_Boss_Raid.AddCreateEnemyCount(true, InGameBoss.eCreateEnemyType.Nomal);
                }
                else
                {
                    vPos = m_Boss_Raid.CreatePosition(InGameBoss.eCreateEnemyType.Colour);
                    var enemy = CreateEnemy(vPos, type, isThrower, iDir, true);
                    enemy.GetRenderer.enabled = false;
                    enemy.m_Boss_Cannon_Weapon.gameObject.SetActive(true);
                    enemy.m_Boss_Cannon_Weapon.SetDir(iDir);
                    m_Boss_Raid.IsActiveColour = true;
                    m_Boss_Raid.AddCreateEnemyCount(true, InGameBoss.eCreateEnemyType.Colour);
                }
            }
            else
            {
                // Bonus enemies run and turn black except healers; boss-phase enemies take one
                // less than the boss's life. Ordinary non-angel enemies get weapon, hat and
                // slow-dodge rolls, and only unarmed ones may become specters.
                var enemy = CreateEnemy(vPos, type, isThrower, iDir);
                if (BonusManager.IsActive)
                {
                    enemy.m_AniController.SetIdleAnimation(Character.eIdleType.Run);
                    if (type != Enemy.eEnemyType.Healer)
                        enemy.CurColor = Color.black;
                }
                else if (BossManager.IsActive)
                {
                    enemy.BossLife = BossManager.Instance.Life - 1;
                }
                else
                {
                    if (!enemy.IsAngel)
                    {
                        SetWeaponToEnemy(enemy);
                        SetHatToEnemy(type, enemy);
                        SetSlowDodge(enemy);
                        if (enemy.IsWeapon == true)
                            enemy.IsSpecter = false;
                        else
                            enemy.IsSpecter = Config.Instance.CheckSpecterRate();
                    }
                }

                // Applied last, so it overrides the run idle set for bonus and leaves every new
                // enemy running.
                if (m_IsSkillRunIdle)
                    enemy.m_AniController.SetIdleAnimation(Character.eIdleType.Run);
            }
        }
    }

    /// <summary>
    /// Picks the life count by type. Integer Random.Range excludes its upper bound, hence the +1.
    /// Colour gets 2..max, or exactly max during boss. Brawler gets 4..max, or max during bonus, or
    /// 4 before the brawler tutorial, in tower mode when the tutorial is skipped, and is then
    /// capped at 25; for example, max 30 gives 4..25. All other types get 1.
    /// </summary>
    public Enemy CreateEnemy(Vector3 vPos, Enemy.eEnemyType type, bool isThrower, int iDir, bool bInsert = false)
    {
        int maxLifeCount;
        if (type == Enemy.eEnemyType.Colour)
        {
            if (BossManager.IsActive)
                maxLifeCount = Config.m_CurInfo.colourMaxLifeCount;
            else
                maxLifeCount = Random.Range(2, Config.m_CurInfo.colourMaxLifeCount + 1);
        }
        else if (type == Enemy.eEnemyType.Brawler)
        {
            if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower && GameMode.GameModeSet == 2)
            {
                if (BonusManager.IsActive)
                {
                    maxLifeCount = Config.m_CurInfo.brawlerMaxLifeCount;
                }
                else
                {
                    maxLifeCount = Random.Range(4, Config.m_CurInfo.brawlerMaxLifeCount + 1);
                }
            }
            else
            {
                if (PlayerInfo.Instance.m_Tutorial_Brawler == false)
                {
                    maxLifeCount = 4;
                }
                else
                {
                    if(BonusManager.IsActive)
                    {
                        maxLifeCount = Config.m_CurInfo.brawlerMaxLifeCount;
                    }
                    else
                    {
                        maxLifeCount = Random.Range(4, Config.m_CurInfo.brawlerMaxLifeCount + 1);
                    }
                }                
            }

            maxLifeCount = Mathf.Min(maxLifeCount, 25);
        }
        else
        {
            maxLifeCount = 1;
        }

        var enemy = CharacterPool.Instantiate(m_EnemyPrefab).GetComponent<Enemy>();
        enemy.Init(vPos, type, maxLifeCount, m_fReactionFactor, isThrower);
        // iNum is a static counter, so names stay unique across rounds; nothing here resets it.
        enemy.name = "Enemy" + iNum++;
        // Pooled instances may come back already listed; the check stops duplicates. Raid inserts
        // go by x, left spawns to the front, others to the back.
        if (!m_EnemyList.Contains(enemy))
        {
            if (bInsert)
                InsertUnit(enemy);
            else if (iDir < 0)
                m_EnemyList.Insert(0, enemy);
            else
                m_EnemyList.Add(enemy);
        }

        return enemy;
    }

    /// <summary>
    /// Linear scan that inserts before the first unit with a larger x, so units with equal x stay
    /// in arrival order. The zone check runs even when the unit was already listed.
    /// </summary>
    public void InsertUnit(Unit unit)
    {
        if (!m_EnemyList.Contains(unit))
        {
            var bAdd = false;
            for (var i = 0; i < m_EnemyList.Count; i++)
            {
                if (unit.Position.x < m_EnemyList[i].Position.x)
                {
                    m_EnemyList.Insert(i, unit);
                    bAdd = true;
                    break;
                }
            }

            if (bAdd == false)
                m_EnemyList.Add(unit);
        }

        GameManager.Instance.CheckEnemyInZone();
    }

    public void RemoveUnit(Unit unit)
    {
        if (m_EnemyList.Contains(unit))
            m_EnemyList.Remove(unit);
    }

    public void AddCounterUnit(Unit unit)
    {
        if (!m_CounterUnitList.Contains(unit))
            m_CounterUnitList.Add(unit);
    }

    public void RemoveCounterUnit(Unit unit)
    {
        if (m_CounterUnitList.Contains(unit))
            m_CounterUnitList.Remove(unit);
    }

    /// <summary>
    /// Update never spawns while this is true, so networked sessions get no enemies from the local
    /// timer.
    /// </summary>
    private bool IsNetwork => Network.isClient || Network.isServer;

    /// <summary>
    /// Only in TrapRound and outside finish, bonus setup, brawls and the in-game tutorial. After
    /// each configured interval, a fire pillar appears 1–5 units to a random side of the hero, each
    /// side with 50% chance.
    /// </summary>
    private void UpdateTrapSystem()
    {
        if (GameMode.m_Mode == GameMode.eMode.TrapRound)
            if (!GameManager.Instance.GameFinished && !BonusManager.IsSetup && !BrawlController.IsBrawling && !TutorialUICustom.Instance.m_InGameActive)
            {
                trapTimer += Time.deltaTime;
                if (trapTimer > Config.m_CurInfo.firePillarTimer)
                {
                    trapTimer = 0;
                    var offset = Vector3.right * Random.Range(1f, 5f);
                    var effect = EffectManager.Instance.CreateEffect("FirePillar",
                        GameManager.Instance.m_Hero.Position + (Util.CheckProbability(50) ? offset : -offset));
                    effect.animation.Play();
                }
            }
    }

    /// <summary>
    /// Adds 1 when the hero's fatality is Assault and exactly one kill remains, which stops the
    /// last enemy from spawning. Example: budget 10, 9 kills gives 10 &gt; 9 + active + 1, which is
    /// false.
    /// </summary>
    private int GetAssaultEnemyCount
    {
        get
        {
            int result;
            if (GameManager.Instance.m_Hero.m_FatalityType == Character.eFatalityType.Assault &&
                m_iEnemyMax - GameManager.Instance.KillCount == 1)
                result = 1;
            else
                result = 0;
            return result;
        }
    }

    /// <summary>
    /// What counts as on-field differs by mode: BossRound counts every list entry, dead ones and
    /// weapons included; Defender and Raid add living weapons, and Raid also adds counter units.
    /// </summary>
    public int GetActiveEnemyCount
    {
        get
        {
            int result;
            switch (GameMode.m_Mode)
            {
                case GameMode.eMode.SmashRound:
                    result = GetEnemyCountAlive();
                    break;
                case GameMode.eMode.BossRound:
                    result = GetEnemyList().Count;
                    break;
                case GameMode.eMode.DefenderRound:
                    result = GetEnemyCountAlive() + GetWeaponCountAlive();
                    break;
                case GameMode.eMode.BossRound_Raid:
                    result = GetEnemyCountAlive() + GetWeaponCountAlive() + m_CounterUnitList.Count;
                    break;
                default:
                    result = GetEnemyCountAlive();
                    break;
            }

            return result;
        }
    }

    /// <summary>
    /// In tower mode, traps run only while kills are below the budget; elsewhere they always run.
    /// </summary>
    private void Update()
    {
        if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower && GameMode.GameModeSet == 2)
        {
            if ((EnemyMax - GameManager.Instance.KillCount) > 0)
            {
                UpdateTrapSystem();
            }
        }
        else
        {
            UpdateTrapSystem();
        }


        if (GameManager.Instance != null && GameManager.Instance.m_IsGameStart &&
            !SpecialAttackManager.Instance.IsTheOneActive &&
            !GameManager.Instance.m_Hero.m_IsDelayedStrikeActive && !GetStreamAttackDelay())
        {
            UpdateSpeed();
            UpdateReactionFactor();
            // Spawning may proceed in SmashRound without limit, in bonus mode 1 without limit, or
            // otherwise while kills plus on-field units (plus the Assault hold-back) stay under
            // the budget.
            if (!TutorialUICustom.Instance.m_InGameActive)
                if (GameMode.m_Mode == GameMode.eMode.SmashRound ||
                    m_iEnemyMax > GameManager.Instance.KillCount + GetActiveEnemyCount + GetAssaultEnemyCount ||
                    BonusManager.IsActive && GameMode.GameModeSet == 1)
                {
                    if (IsCreateEnemy)
                    {
                        m_Delay += Time.deltaTime;
                        m_fSlowDodgeDelay += Time.deltaTime;

                        // Outside defender and bonus, a batch of drop objects is requested every 4
                        // seconds of spawn-enabled time.
                        if (GameMode.m_Mode != GameMode.eMode.DefenderRound && !BonusManager.IsSetup &&
                            !BonusManager.IsActive)
                        {
                            m_DropDelayTime -= Time.deltaTime;
                            if (m_DropDelayTime < 0f)
                            {
                                m_DropDelayTime = m_DropDelayTimeDefault;
                                DropObjManager.Instance.SetObjectArraylist(false);
                                DropObjManager.Instance.Add(20, false);
                            }
                        }

                        if (!BrawlController.IsBrawling)
                        {
                            m_WeaponDelay += Time.deltaTime;
                            m_HatDelay += Time.deltaTime;
                        }

                        // Spawns when not networked, below the on-screen cap, and once the delay
                        // (shortened by the generation factor) has passed.
                        if (!IsNetwork && m_EnemyList.Count < Config.Instance.enemyMaxCount &&
                            m_Delay > m_Delay_Max / SkillManager.Instance.m_EnemyGenFactor)
                        {
                            // Holds back the final enemy during non-mode-1 bonus while any unit is
                            // still listed. The return also skips NudgeEnemy and the attack-delay
                            // countdown for this frame.
                            if (GameMode.GameModeSet != 1 && BonusManager.IsActive && iRemainEnemy == 1 &&
                                m_EnemyList.Count > 0)
                                return;

                            SetCreateEnemy();
                            if (SkillManager.Instance.CheckOccupied("SlowAssault"))
                            {
                                m_Delay_Max = Config.Instance.SpawnMaxDelay;
                            }
                            else
                            {
                                // Ratio from 1 at minimum speed down to SpeedMin/SpeedMax at top
                                // speed. Example: min 4, max 8, speed 6 gives 0.667, so the next
                                // gap is a third shorter.
                                var speedFactor = Config.Instance.SpeedMin / Mathf.Clamp(Speed, Config.Instance.SpeedMin, Config.Instance.SpeedMax);
                                m_Delay_Max = Config.Instance.GetSpawnDelay() * speedFactor;
                            }
                            m_Delay = 0f;
                        }
                    }
                }

            NudgeEnemy(m_EnemyList);
        }

        // Uses unscaled time, so the pause still ends when Time.timeScale is slowed or zero.
        if (fAttackDelay > 0.0f)
        {
            fAttackDelay -= Time.unscaledDeltaTime;
            if (fAttackDelay <= 0.0f)
                fAttackDelay = 0.0f;
        }
    }

    #region tutorial

    /// <summary>
    /// iNum 0–3 picks Normal, Colour, Brawler or Angel; any other value stays Normal. The enemy
    /// always spawns to the right with no thrower, and the first two types get a ribbon.
    /// </summary>
    public Enemy SetTutorialEnemy(int iNum)
    {
        var type = Enemy.eEnemyType.Normal;
        switch (iNum)
        {
            case 0:
                type = Enemy.eEnemyType.Normal;
                break;
            case 1:
                type = Enemy.eEnemyType.Colour;
                break;
            case 2:
                type = Enemy.eEnemyType.Brawler;
                break;
            case 3:
                type = Enemy.eEnemyType.Angel;
                break;
        }

        var vPos = CreateEnemyPosition(GameManager.Instance.m_Hero.Position, 1);
        var enemy = CreateEnemy(vPos, type, false, 1);
        if (iNum < 2)
            enemy.m_bRibbonActive = true;

        return enemy;
    }

    #endregion

    public void SetCreateEnemy()
    {
        var iDir = Random.Range(0, 2) == 0 ? 1 : -1;
        CreateEnemy(1, iDir);
    }

    /// <summary>
    /// Bonus mode 1 jumps to top speed and keeps climbing with no cap. An active ball holds half of
    /// top speed. Below top, speed ramps by 3 × SafeRealTime and is capped at top. Otherwise the
    /// speed is rebuilt from kill progress and becomes the new top. Example: min 4, max 8, 5 of 10
    /// killed gives 6 before the slow factor.
    /// </summary>
    private void UpdateSpeed()
    {
        if (!m_bStreamStop)
        {
            if (BonusManager.IsActive && GameMode.GameModeSet == 1)
            {
                if (m_Speed < m_fSpeedTop)
                    m_Speed = m_fSpeedTop;
                m_Speed += Config.Instance.bonusSpeedFactor * Util.SafeRealTime();
            }
            else if (m_Ball != null && m_Ball.IsActive)
            {
                m_Speed = m_fSpeedTop / 2f;
            }
            else if (m_Speed < m_fSpeedTop)
            {
                m_Speed += 3f * Util.SafeRealTime();
                m_Speed = Mathf.Min(m_Speed, m_fSpeedTop);
            }
            else
            {
                m_Speed = Mathf.Lerp(Config.Instance.SpeedMin, Config.Instance.SpeedMax, (float) GameManager.Instance.KillCount / (float) m_iEnemyMax);
                m_Speed *= SkillManager.Instance.EnemySlowFactor;
                m_fSpeedTop = m_Speed;
            }
        }
    }

    /// <summary>
    /// Lerps from 0.5 at speed 0 to 0.16 at SpeedMax, so faster streams react faster. Example:
    /// speed at half of max gives 0.33.
    /// </summary>
    public void UpdateReactionFactor()
    {
        if (SkillManager.Instance.CheckOccupied("SlowReaction"))
            m_fReactionFactor = 1f;
        else if ( BonusManager.IsActive)
            m_fReactionFactor = 0.33f;
        else
            m_fReactionFactor = Mathf.Clamp(Mathf.Lerp(0.5f, 0.16f, m_Speed / Config.Instance.SpeedMax), 0.16f, 0.5f);
    }

    /// <summary>
    /// Does nothing until player data has loaded. Top speed is reset to 0, so UpdateSpeed's first
    /// pass takes its final branch and derives top speed from kill progress.
    /// </summary>
    public void Init()
    {
        if (PlayerInfo.Instance.IsDataLoaded())
        {
            m_Speed = Config.Instance.SpeedMin;
            m_fReactionFactor = Mathf.Clamp(Mathf.Lerp(0.5f, 0.16f, m_Speed / Config.Instance.SpeedMax), 0.16f, 0.5f);
            m_fSlowDodgeDelay = Config.Instance.slowDodgeDelay;
            m_iSlowDodgeCounter = Config.Instance.GetSlowDodgeCount();
            m_fSpeedTop = 0f;
            m_enemyTypeQueue = Config.m_CurInfo.BuildEnemyTypeQueue();
        }
    }

    /// <summary>
    /// Only units that still threaten the hero are spaced: live weapons flagged to attack it, and
    /// enemies that have not thrown. Each one is compared with the next such unit later in the
    /// list. If they are within 0.96 and face the same way, the one behind is pushed back; units
    /// facing opposite ways are left alone.
    /// </summary>
    public void NudgeEnemy(List<Unit> list)
    {
        for (var i = 0; i < list.Count - 1; i++)
        {
            var a_Enemy = list[i] as Enemy;
            var IsAttackHero = false;
            if (list[i].IsWeapon)
                IsAttackHero = (list[i] as Weapon).IsAttackHero;
            else if (a_Enemy != null)
                IsAttackHero = a_Enemy.HasThrown == false;
            else
                IsAttackHero = false; // trap or obj

            if (list[i].IsDeath == false && IsAttackHero == true)
            {
                Unit target = null;
                Enemy b_Enemy = null;
                for (var j = i + 1; j < m_EnemyList.Count; j++)
                {
                    target = null;
                    b_Enemy = list[j] as Enemy;
                    var IsAttackHero2 = false;
                    if (list[j].IsWeapon)
                        IsAttackHero2 = (list[j] as Weapon).IsAttackHero;
                    else if (b_Enemy != null)
                        IsAttackHero2 = b_Enemy.HasThrown == false;

                    if (list[j].IsDeath == false && IsAttackHero2 == true)
                    {
                        target = m_EnemyList[j];
                        break;
                    }
                }

                if (target != null)
                {
                    var dist = Util.Abs(target.Position.x - list[i].Position.x);
                    if (dist < 0.96f)
                        if (!target.IsDirectionLeft && !list[i].IsDirectionLeft)
                            PushBackBehindEnemy(target, list[i]);
                        else if (target.IsDirectionLeft && list[i].IsDirectionLeft)
                            PushBackBehindEnemy(list[i], target);
                }
            }
        }
    }

    /// <summary>
    /// Moves behind to 0.96 from target on the side it already occupies. Example: target at 5,
    /// behind at 4.5 gives 4.04. At equal x, it is placed to the right.
    /// </summary>
    private void PushBackBehindEnemy(Unit target, Unit behind)
    {
        var vPos = behind.Position;
        var iDir = target.Position.x - behind.Position.x > 0 ? -1 : 1;
        vPos.x = target.Position.x + 0.96f * iDir;
        behind.Position = vPos;
    }

    /// <summary>
    /// Club index 3 creates no weapon object and only sets ManClub. Enum values before Dagger, and
    /// every weapon in defender or raid, and poison bottles, become the held weapon; all others are
    /// added as throw weapons.
    /// </summary>
    private void AddWeapon(Enemy enemy, Weapon.eWeaponType eType, int iIndex = 0)
    {
        if (eType == Weapon.eWeaponType.Club && iIndex == 3)
        {
            enemy.ManClub = true;
            return;
        }

        var weapon = EffectPool.Instantiate(GameManager.Instance.m_WeaponObject).GetComponent<Weapon>();
        weapon.SetWeapon(eType, iIndex);
        if (eType < Weapon.eWeaponType.Dagger ||
            GameMode.m_Mode == GameMode.eMode.DefenderRound || 
            GameMode.m_Mode == GameMode.eMode.BossRound_Raid ||
            eType == Weapon.eWeaponType.Poison_Bottle)
            enemy.SetCurWeapon(weapon);
        else
            enemy.AddThrowWeapon(weapon);
    }

    /// <summary>
    /// Defender enemies get a dagger and poison enemies a bottle. Otherwise a thrower, or a passed
    /// rate roll, gives one of the first three weapon types at index 0–2. A non-thrower may be
    /// upgraded to index 3, except for colour or brawler enemies holding a club.
    /// </summary>
    private void SetWeaponToEnemy(Enemy enemy)
    {
        if (GameMode.m_Mode == GameMode.eMode.DefenderRound)
        {
            AddWeapon(enemy, Weapon.eWeaponType.Dagger);
        }
        else if (GameInfo.ClientVersion >= GameInfo.VersionPoisonEnemy && enemy.IsPoison)
        {
            AddWeapon(enemy, Weapon.eWeaponType.Poison_Bottle);
        }
        else
        {
            if (Util.CheckProbability(Config.m_CurInfo.normalWeaponRate) || enemy.IsThrower)
            {
                var eType = (Weapon.eWeaponType)Random.Range(0, 3);
                var iIndex = Random.Range(0, 3);

                if (!enemy.IsThrower)
                {
                    m_WeaponDelay = 0f;
                    // only if not thrower check
                    if (Config.Instance.CheckSpecialWeaponRate())
                    {
                        if (enemy.IsColour == true || enemy.IsBrawler == true)
                        {
                            if (eType != Weapon.eWeaponType.Club)
                            {
                                iIndex = 3;
                            }
                        }
                        else
                        {
                            iIndex = 3;
                        }
                    }
                }

                AddWeapon(enemy, eType, iIndex);
            }

            // A separate throw roll. It creates the ball if none exists; if the ball roll passes
            // while a ball already exists, no throw weapon is given. Otherwise one of five sets is
            // picked evenly, giving a bow 3/5, a dagger 2/5 and a bomb 2/5 of the time.
            if (Config.Instance.CheckThrowWeaponRate())
            {
                if (!BonusManager.IsActive && !BonusManager.IsSetup && Config.Instance.CheckBallRate())
                {
                    if (m_Ball == null)
                    {
                        m_Ball = EffectPool.Instantiate(m_BallObject).GetComponent<Ball>();
                        enemy.BallWeapon = m_Ball;
                    }
                }
                else
                {
                    var rand = Random.Range(0, 5);
                    if (rand == 0)
                    {
                        AddWeapon(enemy, Weapon.eWeaponType.Bow, 0);
                    }

                    if (rand == 1)
                    {
                        AddWeapon(enemy, Weapon.eWeaponType.Dagger, 0);
                    }

                    if (rand == 2)
                    {
                        AddWeapon(enemy, Weapon.eWeaponType.Bomb, 0);
                    }

                    if (rand == 3)
                    {
                        AddWeapon(enemy, Weapon.eWeaponType.Bow, 0);
                        AddWeapon(enemy, Weapon.eWeaponType.Dagger, 0);
                    }

                    if (rand == 4)
                    {
                        AddWeapon(enemy, Weapon.eWeaponType.Bow, 0);
                        AddWeapon(enemy, Weapon.eWeaponType.Bomb, 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Takes a hat from the pool, activates it and links hat and character to each other.
    /// </summary>
    public void AddHat(Character c, string type)
    {
        var hat = ItemPool.Instantiate(GameManager.Instance.m_HatObject).GetComponent<Hat>();
        hat.gameObject.SetActive(true);
        hat.SetHat(c, type);
        c.SetHat(hat);
    }

    /// <summary>
    /// Once the hat delay passes, the timer resets even when the hat is then skipped for a thrower
    /// or tutorial state 0. Brawlers always get a crown and never use the timer.
    /// </summary>
    private void SetHatToEnemy(Enemy.eEnemyType type, Enemy enemy)
    {
        if (m_HatDelay > Config.Instance.normalHatDelay && type != Enemy.eEnemyType.Brawler)
        {
            m_HatDelay = 0f;
            if (!enemy.IsThrower && PlayerInfo.Instance.m_TutorialState > 0)
            {
                enemy.m_bRibbonActive = true;
                AddHat(enemy, "hat");
            }
        }

        if (type == Enemy.eEnemyType.Brawler) AddHat(enemy, "crown_fall");
    }

    /// <summary>
    /// After the delay, each colour enemy with a 'D' command lowers the counter; the one that
    /// brings it to 0 gets SlowDodge, and the counter and timer restart. Example: a count of 3
    /// picks the third such enemy.
    /// </summary>
    private void SetSlowDodge(Enemy enemy)
    {
        if (m_fSlowDodgeDelay > Config.Instance.slowDodgeDelay)
            if (enemy.IsColour && enemy.CheckContainCommand('D'))
            {
                m_iSlowDodgeCounter--;
                if (m_iSlowDodgeCounter <= 0)
                {
                    m_iSlowDodgeCounter = Config.Instance.GetSlowDodgeCount();
                    m_fSlowDodgeDelay = 0f;
                    enemy.SlowDodge = true;
                }
            }
    }
    /// <summary>
    /// Built by Init from the current stage info and rotated by DequeueEnemey.
    /// </summary>
    private List<StageInfo.EnemyDesc> m_enemyTypeQueue;

    /// <summary>
    /// Sets the round's enemy budget, which the spawn gate, iRemainEnemy and UpdateSpeed's progress
    /// ratio all read.
    /// </summary>
    public void SetStreamEnemy(int iNum)
    {
        m_iEnemyMax = iNum;
    }

    public void SetStreamDropObj(int iNum)
    {
        m_iDropObjMax = iNum;
    }

    public void SetStreamAttackDelay(float fDelay)
    {
        fAttackDelay = fDelay;
    }

    public bool GetStreamAttackDelay()
    {
        var _AttackDelay = false;
        if (fAttackDelay > 0f) _AttackDelay = true;

        return _AttackDelay;
    }

    /// <summary>
    /// Changes only living Enemy units; weapons in the list are skipped.
    /// </summary>
    public void SetStreamEnemyIdle(Character.eIdleType _Type)
    {
        foreach (var unit in GetEnemyList())
            if (unit.IsDeath == false)
            {
                var enemy = unit as Enemy;
                if (enemy != null)
                    enemy.m_AniController.SetIdleAnimation(_Type);
            }
    }

    /// <summary>
    /// Weapons are collected first, so none is destroyed while the live list is still being
    /// enumerated.
    /// </summary>
    public void ClearMovingWeapon()
    {
        var weaponList = new List<Weapon>();

        foreach (var unit in GetEnemyList())
            if (unit.IsDeath == false)
                if (unit.IsWeapon)
                {
                    var weapon = unit as Weapon;
                    if (weapon != null)
                        weaponList.Add(weapon);
                }

        for (var i = 0; i < weaponList.Count; i++)
            weaponList[i].DestroyWeapon(0f, true);
    }

    /// <summary>
    /// Counts living Enemy units only; weapons and other units are excluded.
    /// </summary>
    public int GetEnemyCountAlive()
    {
        var count = 0;
        foreach (var unit in m_EnemyList)
        {
            var enemy = unit as Enemy;
            if (enemy != null && enemy.IsDeath == false)
                count++;
        }

        return count;
    }

    /// <summary>
    /// Counts living Weapon units in the same list; GetActiveEnemyCount adds this in defender and
    /// raid modes.
    /// </summary>
    public int GetWeaponCountAlive()
    {
        var count = 0;
        foreach (var unit in GetEnemyList())
            if (unit.IsDeath == false)
                if (unit.IsWeapon)
                {
                    var weapon = unit as Weapon;
                    if (weapon != null)
                        count++;
                }

        return count;
    }

    /// <summary>
    /// Seconds since the last fire pillar; reset to 0 each time one spawns.
    /// </summary>
    private float trapTimer;
    private static int iNum;
}
