/*
 * Runs one round of play as a scene singleton, from GameInit through GameEnd. GameInit resets
 * state and, outside GameModeSet 2, waits for a successful EnterGame reply before InGameStart.
 * InGameStart then runs IEGameStart_ShowSkill and GameStart_SkipSkill, and the GameStart coroutine
 * finally sets m_IsGameStart. While that flag is set, each Update either pushes enemies away
 * (runaway, iron fist, glory, brawl) or rebuilds the left/right zone lists around the hero.
 * GetTagetEnemy, GetClosestList, the count methods and IsFastApproach read those lists.
 * AddKillCount decides when a round is won or an infinity tower floor is cleared, and GameEnd
 * tears the round down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using HttpNetwork;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, not Awake, so it is null until this component's first Start has run.
	/// </summary>
	public static GameManager Instance;
	public StreamManager m_StreamManager;
	public Hero m_Hero;
	/// <summary>
	/// Nearest live unit on each side that is outside the guide range and not yet selected; rebuilt
	/// by CheckEnemyInZone and compared by reference in IsFastApproach.
	/// </summary>
	private Unit m_ClosestBlue;
	private Unit m_ClosestRed;
	/// <summary>
	/// Thrown or airborne weapons registered through AddInAirWeapon; WeaponClear destroys every
	/// non-null entry and empties the list.
	/// </summary>
	private List<Unit> m_InAirWeaponList = new List<Unit>();
	private bool m_BlueOn = false;
	private bool m_RedOn = false;

	/// <summary>
	/// Units inside the guide range or already selected. Both lists are rebuilt only when
	/// CheckEnemyInZone runs, so they keep last frame's contents during push phases.
	/// </summary>
	private List<Unit> m_ClosestBlueList = new List<Unit>();
	private List<Unit> m_ClosestRedList = new List<Unit>();

	/// <summary>
	/// Reusable buffer returned by GetClosestList; every call overwrites and returns this same
	/// instance.
	/// </summary>
	private List<Unit> m_ClosestList = new List<Unit>();
	public int m_DeathSortPosition = 5;
	public bool m_IsGameStart;

	public int KillCount { get; set; }
	public int TotalKillCount{ get; set; }
	/// <summary>
	/// Passes the decimal string of TotalKillCount to PlayerInfo's serializer on each read.
	/// </summary>
	public string GetDealCode{ get{ return PlayerInfo.Instance.SerializeWithPlayCodeRC4(TotalKillCount.ToString());}}

	/// <summary>
	/// Incremented per counted kill in AddKillCount; m_iMaxComboCount keeps the peak, and GameClear
	/// zeroes both.
	/// </summary>
	public int m_iComboCount;
	public int m_iMaxComboCount;
	/// <summary>
	/// Half-width used by CheckInGuide and the ball test; with the 0.32 unit margin the default
	/// reach is 2.8 on either side.
	/// </summary>
	public float m_GuideSize = 2.48f;
	public GameObject m_WeaponObject;
	public GameObject m_HatObject;

	/// <summary>
	/// Remaining brawl push distance (above zero means a push is pending), hero x from the previous
	/// frame, and the distance already pushed by the running EnemyMoveAway.
	/// </summary>
	private float m_fBrawlMove;
	private float m_fBrawlHeroPosX;
	private float m_fAddedMoveAway;

	public bool m_bGlory = false;
	/// <summary>
	/// Glory push distance, set to 2 by StartGlory and zeroed once EnemyMoveAway reports the push
	/// done.
	/// </summary>
	private float m_fGloryMove;
	private Weapon m_GloryWeapon;

	private bool m_bEnemyRunawaySetup = false;
	/// <summary>
	/// True while either push phase is pending; Update gives the runaway push priority over the
	/// iron fist push.
	/// </summary>
	public bool IsEnemyRunaway{ get{ return IsEnemyRunawaySetup || IronFistMove > 0; }}
	public bool IsEnemyRunawaySetup{ get{ return m_bEnemyRunawaySetup; } set{ m_bEnemyRunawaySetup = value; } }
	public bool IsBlueOn{ get{ return m_BlueOn; } }
	public bool IsRedOn{ get{ return m_RedOn; } }
	public bool IsSetupBrawl{ get{ return m_fBrawlMove > 0; } }

	/// <summary>
	/// Training timer: Update adds smoothDeltaTime to m_fTranValue while m_bTrainValueStart holds,
	/// and GameStart resets it to 0.
	/// </summary>
	public bool m_bTrainValueStart;
	public float m_fTranValue;

	public GameObject m_InfinityTowerRewardPop;
	public bool m_isInfinityTowerAd;

	private float m_fIronFistMove;
	public float IronFistMove{ get{ return m_fIronFistMove; } set{ m_fIronFistMove = value; } }

	private bool m_bWin = false;
	public bool GameWin{ get{ return m_bWin; } set{ m_bWin = value; } }
	private bool m_bGameQuit;
	public bool GameQuit{ get{ return m_bGameQuit; } set{ m_bGameQuit = value; } }
	/// <summary>
	/// Also true before the round starts, because only a set m_IsGameStart with no win makes it
	/// false.
	/// </summary>
	public bool GameFinished{ get{ return GameWin || !m_IsGameStart; } }
	/// <summary>
	/// Set through IsNextWave and consumed by the next Update that runs with m_IsGameStart set.
	/// </summary>
	private bool m_bNextWave = false;

	public bool m_IsIntro;

	public bool m_IsShock = false;
	/// <summary>
	/// Countdown in seconds. SpeedRound loads it from timeLimit, SetNextWave adds timeattack, and
	/// revival in SpeedRound adds 10.
	/// </summary>
	public float remainTime { get; set; }

	private List<Item> m_FriendItemList = new List<Item>();

	void Awake ()
	{
		// Keeps the current width and derives a 16:9 height with integer division, fullscreen.
		// Width 1280 gives 1280/16*9 = 720, while width 1000 gives 62*9 = 558 because the division
		// truncates first.
		Screen.SetResolution( Screen.width, Screen.width / 16 * 9, true );
	}
	
	// Use this for initialization
	void Start ()
	{
		Instance = this;
	}

	void Update ()
	{
		// Stamina ticks every frame, even before the round starts.
		PlayerInfo.Instance.UpdateStamina ();

		// The training timer only advances in GameModeSet 0, with no auto play, no pause and the
		// stream running, on clients at or above VersionTrainStance.
		if (GameInfo.ClientVersion >= GameInfo.VersionTrainStance && GameMode.GameModeSet == 0 && m_IsGameStart && m_bTrainValueStart &&
		    !AutoPlayer.Instance.m_bAutoPlayMode && !TimeScaleManager.Instance.IsGamePause && !StreamManager.Instance.m_bStreamStop) {
			m_fTranValue += Time.smoothDeltaTime;

			// Stops the timer once the hero dies or this wave's kills reach EnemyMax.
			if (m_Hero.Life <= 0 || StreamManager.Instance.EnemyMax - Instance.KillCount <= 0)
				m_bTrainValueStart = false;
		}

		// Everything below needs a round in progress.
		if (!m_IsGameStart)
			return;

		// Starting the next wave is deferred to Update, so a request made mid-kill takes effect on
		// the following frame.
		if (m_bNextWave) {
			m_bNextWave = false;
			SetNextWave ();

			if (GameInfo.ClientVersion >= GameInfo.VersionPoisonEnemy && PlayerInfo.Instance.IsPoisonHero)
				EffectManager.Instance.SetPoisonEffectCreate ();
		}

		// Only one of these phases runs per frame, in this priority order. The zone lists are
		// refreshed only in the final branch, so targeting sees stale lists while enemies are
		// pushed.
		if (m_bEnemyRunawaySetup) {
			// EnemyMoveAway moves 12*dt*3 per frame (36 units per second), so this runaway
			// completes in about a third of a second.
			if (EnemyMoveAway (12f))
				m_bEnemyRunawaySetup = false;
		} else if (m_fIronFistMove > 0) {
			// The brawl flag makes this push skip the brawler and dead units.
			if (EnemyMoveAway (m_fIronFistMove, true))
				m_fIronFistMove = 0;
		} else if (m_bGlory) {
			// Once m_fGloryMove is zeroed the push stops, but the weapon keeps falling in the
			// lines below.
			if (m_fGloryMove > 0 && EnemyMoveAway (m_fGloryMove))
				m_fGloryMove = 0;

			// Normalised to 60 fps: 0.015 units per 1/60 s is 0.9 units per second at any frame
			// rate.
			m_GloryWeapon.AddPosY (-0.015f * Time.deltaTime / (1f / 60f));

			// StartGlory spawns the sword 4 units above the hero. With the hero at y 0 it falls
			// from 4 to 1.7 in about 2.3/0.9 ≈ 2.6 s before it is handed over.
			if (m_GloryWeapon.Position.y <= 1.7f) {
				m_Hero.DropAllWeapon ();
				m_Hero.AddNormalWeapon (m_GloryWeapon);
				m_GloryWeapon.Life = 1000000;
				m_GloryWeapon = null;
				// Undoes StartGlory: resumes the stream and re-shows the brawl controller if a
				// brawl is still running.
				SetStreamStop (false);
				if (BrawlController.IsBrawling)
					BrawlController.Instance.gameObject.SetActive (true);
				m_bGlory = false;
			}
		} else {
			CheckEnemyInZone ();
		}

		// Runs every frame after the branch above, so a brawl push can be stepped in the same
		// frame as another EnemyMoveAway call.
		BrawlMove ();

		// Once the round is won, no timer or life check below applies.
		if (GameWin)
			return;

		if (GameMode.m_Mode == GameMode.eMode.SpeedRound) {
			bool bInfinity = GameInfo.ClientVersion >= GameInfo.VersionInfinityTower && GameMode.GameModeSet == 2;

			// In infinity tower mode (GameModeSet 2) the clock freezes once the wave's kill quota
			// is met; elsewhere it always runs. Fever phases and a stopped stream also pause it.
			if (!bInfinity || StreamManager.Instance.EnemyMax - Instance.KillCount > 0) {
				if (Instance.m_IsGameStart && !StreamManager.Instance.m_bStreamStop && !FeverManager.IsSetup && !FeverManager.IsActive)
					remainTime -= Time.deltaTime;

				if (remainTime < 0) {
					m_Hero.ProcessDeath ();
					UIEffect.Instance.ShowTimeover ();
				}
			}
		} else if (GameMode.m_Style == default(GameMode.Style)) {
			if (!BonusManager.IsSetup && !BonusManager.IsActive && Instance.m_IsGameStart && !StreamManager.Instance.m_bStreamStop &&
			    !Network.isServer && !Network.isClient) {
				remainTime -= Time.deltaTime;

				if (remainTime < 0)
					m_Hero.ProcessDeath ();
			}
		} else if (GameMode.m_Style == GameMode.Style.HPCONSUME_DEATH_SURVIVAL || GameMode.m_Style == GameMode.Style.HPCONSUME_SURVIVAL) {
			if (!BonusManager.IsSetup && !BonusManager.IsActive && Instance.m_IsGameStart && !StreamManager.Instance.m_bStreamStop &&
			    !FeverManager.IsSetup && !FeverManager.IsActive && !TutorialUICustom.Instance.m_InGameActive) {
				// In HPCONSUME_SURVIVAL life is floored at 0.1, so the death check below cannot
				// fire. For example, life -3 becomes 0.1. Only HPCONSUME_DEATH_SURVIVAL can kill
				// the hero here.
				if (GameMode.m_Style != GameMode.Style.HPCONSUME_DEATH_SURVIVAL)
					m_Hero.Life = Mathf.Max (0.1f, m_Hero.Life);

				if (m_Hero.Life < 0)
					m_Hero.ProcessDeath ();
			}
		}
	}

	/// <summary>
	/// Speed is zeroed on both stop and resume, so a resumed stream restarts from speed 0.
	/// </summary>
	public void SetStreamStop (bool bStop)
	{
		m_StreamManager.m_bStreamStop = bStop;
		m_StreamManager.Speed = 0;
	}

	/// <summary>
	/// Returns false as soon as any live enemy list unit is within 3.6 units of the hero on x; an
	/// empty list returns true.
	/// </summary>
	public bool CheckSlowOK ()
	{
		bool bOK = true;

		foreach (Unit unit in m_StreamManager.GetEnemyList()) {
			if (!unit.IsDeath) {
				if (Util.Abs (m_Hero.Position.x - unit.Position.x) < 3.6f) {
					bOK = false;
					break;
				}
			}
		}

		return bOK;
	}

	public void AddInAirWeapon (Unit weapon)
	{
		m_InAirWeaponList.Add (weapon);
	}

	public void RemoveInAirWeapon (Unit weapon)
	{
		m_InAirWeaponList.Remove (weapon);
	}

	/// <summary>
	/// Stops the stream and spawns a sword 4 units above the hero, parented to it with unit scale.
	/// Update then pushes enemies 2 units away, lowers the sword and equips it at y 1.7. The brawl
	/// controller stays hidden until then.
	/// </summary>
	public void StartGlory ()
	{
		m_bGlory = true;
		m_fGloryMove = 2;
		SetStreamStop (true);
		Vector3 pos = m_Hero.Position;
		pos.y += 4;
		m_GloryWeapon = EffectPool.Instantiate (m_WeaponObject, pos, Quaternion.identity).GetComponent<Weapon> ();
		m_GloryWeapon.SetWeapon (Weapon.eWeaponType.Sword, 4);
		m_GloryWeapon.ThisTransform.parent = m_Hero.ThisTransform;
		m_GloryWeapon.ThisTransform.localScale = Vector3.one;
		EffectManager.Instance.SetEffectLastHit (m_Hero.Position);
		if (BrawlController.IsBrawling)
			BrawlController.Instance.gameObject.SetActive (false);
	}

	/// <summary>
	/// Restarts play after a death or a skill. There are three paths: alive in SpeedRound only
	/// gains time, a skill revival sets life directly, and anything else uses the hero's own
	/// RevivalStart. Friend revivals skip the enemy runaway, and an active bonus re-equips a hidden
	/// bonus weapon.
	/// </summary>
	public void StartRevival (float fLifeRate, bool bIsFriend = false, bool nIsSkillRevival = false)
	{
		m_IsGameStart = true;
		SkillManager.Instance.SkillCancel (null);
		BrawlController.Instance.CancelBrawl ();
		
		if (GameMode.m_Mode == GameMode.eMode.SpeedRound && !m_Hero.IsDeath) {
			// Example: remainTime 3 becomes 13; life is not changed on this path.
			remainTime += 10.0f;
		} else if (nIsSkillRevival) {
			// Life becomes a fraction of max; fLifeRate 0.5 with fLifeMax 200 gives 100.
			m_Hero.Life = m_Hero.fLifeMax * fLifeRate;
			m_Hero.m_AniController.PlayAnimation ("Boss_Get_Up");
		} else {
			m_Hero.RevivalStart (fLifeRate, bIsFriend);		
		}
		if (!bIsFriend) {
			StartEnemyRunawaySetup ();//재생시 적들이 도망감
		}
		
		// Re-arms the round's fixed weapon, since death may have cost the hero it.
		SetModeWeapon ();
		if (BonusManager.IsActive) {
			GameObject weaponObject = EffectPool.Instantiate (Instance.m_WeaponObject);
			Weapon weapon = weaponObject.GetComponent<Weapon> ();
			weapon.SetWeapon (BonusManager.Instance.m_BonusType);
			m_Hero.AddNormalWeapon (weapon);
			// Given 100000 life and hidden, so only the hero's bonus look remains visible.
			weapon.Life = 100000;
			weapon.ThisObject.SetActive (false);
			m_Hero.CurColor = Color.white;
		}
		UIGuide.Instance.ShowHealSprite ();
		UIFlyIn.Instance.Fly_In_Streak ("Revival", 3f);

		// A revival in story mode (GameModeSet 0) ends training time measurement for the round.
		if(GameInfo.ClientVersion >= GameInfo.VersionTrainStance)
		{
			if(GameMode.GameModeSet == 0)
			{
				m_bTrainValueStart = false;
			}
		}
	}

	/// <summary>
	/// Only DefenderRound, BombRound and DaggerRound get a weapon. Defender equips a normal sword
	/// with 1000000 life, and the other two equip a throw weapon. Other modes return without
	/// spawning anything. GameStart, StartRevival and SetNextWave call this.
	/// </summary>
	public void SetModeWeapon ()
	{
		if (GameMode.m_Mode == GameMode.eMode.DefenderRound || GameMode.m_Mode == GameMode.eMode.BombRound || GameMode.m_Mode == GameMode.eMode.DaggerRound) {
			Vector3 pos = m_Hero.Position;
			pos.y += 4;
			Weapon weapon = EffectPool.Instantiate (m_WeaponObject, pos, Quaternion.identity).GetComponent<Weapon> ();
			if (GameMode.m_Mode == GameMode.eMode.DefenderRound) {
				weapon.SetWeapon (Weapon.eWeaponType.Sword, 4);
				m_Hero.AddNormalWeapon (weapon);
				weapon.Life = 1000000;
			} else if (GameMode.m_Mode == GameMode.eMode.BombRound || GameMode.m_Mode == GameMode.eMode.DaggerRound) {
				weapon.SetWeapon ((GameMode.m_Mode == GameMode.eMode.BombRound) ? Weapon.eWeaponType.Bomb : Weapon.eWeaponType.Dagger);
				m_Hero.AddThrowWeapon (weapon);
				m_Hero.SetThrowWeapon ();
			}
		}
	}

	public void StartEnemyRunawaySetup ()
	{
		m_bEnemyRunawaySetup = true;
	}

	/// <summary>
	/// Activation clears weapons first when bWeaponClear is set. Every Enemy then receives all
	/// three flags, and non-Enemy units in the list are skipped by the cast.
	/// </summary>
	public void SetSpecialMode (bool bActive, bool bWeaponClear = true,bool bIsBonus=false)
	{
		if (bActive && bWeaponClear)
			WeaponClear ();

		foreach (Unit unit in m_StreamManager.GetEnemyList()) {
			Enemy enemy = unit as Enemy;

			if (enemy != null)
				enemy.SetWeaken (bActive, bWeaponClear,bIsBonus);
		}
	}

	/// <summary>
	/// Setting false lets units that left the guide range drop out of the zone lists on the next
	/// CheckEnemyInZone.
	/// </summary>
	public void SetEnemyAllSelect (bool bSet)
	{
		foreach (Unit unit in m_StreamManager.GetEnemyList()) {
			unit.AleadySelected = bSet;
		}
	}

	/// <summary>
	/// Rebuilds the per-side zone lists, the nearest out-of-zone unit per side and the on/off
	/// flags. It also fires tutorial triggers, clamps far-off enemies with ShiftEnemy and updates
	/// both guide UIs.
	/// </summary>
	public void CheckEnemyInZone ()
	{
		m_BlueOn = m_RedOn = false;

		m_ClosestBlueList.Clear ();
		m_ClosestRedList.Clear ();
		m_ClosestBlue = null;
		m_ClosestRed = null;

		// Sentinels: the smallest positive HeroDistance and the largest negative one (the negative
		// value nearest zero), left untouched when a side has no candidate.
		float sdMinDistance = 10000;
		float sdMaxDistance = -10000f;

		foreach (Unit unit in m_StreamManager.GetEnemyList()) {
			Enemy enemy = unit as Enemy;

			bool bEnemyActive = false;

			// Weapon units count only when no brawl is running and they are not attacking enemies;
			// other units count unless they have been thrown.
			if (unit.IsWeapon) {
				bEnemyActive = !BrawlController.IsBrawling && !((Weapon)unit).IsAttackEnemy;
			} else {
				bEnemyActive = enemy == null || !enemy.HasThrown;
			}

			if (unit != null && !unit.IsDeath && bEnemyActive) {
				float fDis = unit.HeroDistance;
				// A negative HeroDistance files the unit under red and right; zero or positive
				// goes to blue and left.
				bool bStandLeft = fDis < 0;

				// Blue & Red Guide On/Off
				if (CheckInGuide (unit) || unit.AleadySelected) {
					if (bStandLeft) {
						m_RedOn = true;
						m_ClosestRedList.Add (unit);
						if (unit.HeroDistance > 0) Util.DebugLog ("Is't wrong taget");
					} else {
						m_BlueOn = true;
						m_ClosestBlueList.Add (unit);
						if (unit.HeroDistance < 0) Util.DebugLog ("Is't wrong taget");
					}

					// Enemy seat
					if (!unit.AleadySelected) {
						if(!BonusManager.IsActive && enemy != null)
						{
							enemy.m_AniController.SetStyleIdleAnimation(enemy.AttackStyle, true);
						}                                                                  
						unit.AleadySelected = true;
					}

					// Tutorial triggers never fire in GameModeSet 2. The brawler, TheOne and angel
					// triggers also skip GameModeSet 1.
					if (GameMode.GameModeSet != 2) {
						if (TutorialUICustom.Instance.m_InGameActive && PlayerInfo.Instance.m_TutorialState < (int)PlayerInfo.eTutorialStep.Sky) {
							// Each triggered enemy is marked with m_bRibbonHold, so one enemy
							// advances the basic tutorial only once.
							if (Config.Instance.wave == 0 && enemy != null && !enemy.IsBrawler && !enemy.m_bRibbonHold && !GameMode.IsHard) {
								TutorialUICustom.Instance.NextStep ();
								enemy.m_bRibbonHold = true;
							}
						}

						// The brawler tutorial stops the stream so the enemy waits while the
						// tutorial runs.
						if (!PlayerInfo.Instance.m_Tutorial_Brawler && GameMode.GameModeSet != 1) {
							if (Config.Instance.wave == 2 && enemy != null && enemy.IsBrawler && !GameMode.IsHard) {
								PlayerInfo.Instance.Check_Tutorial (PlayerInfo.eTutorialStep.Brawler, true);
								TutorialUICustom.Instance.m_InGameActive = true;
								TutorialUICustom.Instance.BrawlerNextStep (bStandLeft);
								SetStreamStop (true);
							}
						}

						if(!PlayerInfo.Instance.m_Tutorial_TheOne && GameMode.GameModeSet != 1)
						{
							if(Config.Instance.wave == 6 && enemy != null && !GameMode.IsHard)
							{
								TutorialUICustom.Instance.TheOneStep();
							}
						}

						if(!PlayerInfo.Instance.m_Tutorial_Angel && !TutorialUICustom.Instance.m_bInGameStage && GameMode.GameModeSet != 1)
						{
							if(Config.Instance.wave == 0 && enemy != null && GameMode.IsHard)
							{
								TutorialUICustom.Instance.AngelStep();
							}
						}
					}
					
				} else if (bStandLeft) {
					if (m_ClosestRed == null || Mathf.Abs (m_ClosestRed.HeroDistance) > Mathf.Abs (fDis))
						m_ClosestRed = unit;
				} else {
					if (m_ClosestBlue == null || Mathf.Abs (m_ClosestBlue.HeroDistance) > Mathf.Abs (fDis))
						m_ClosestBlue = unit;
				}

				// Shift Result Value
				Weapon _weapon = unit as Weapon;

				// Only plain units and weapons flying at the hero feed the shift distances.
				if (_weapon == null || _weapon.IsAttackHero) {
					if (fDis > 0) {
						if (fDis < sdMinDistance)
							sdMinDistance = fDis;
					} else {
						if (fDis > sdMaxDistance)
							sdMaxDistance = fDis;
					}
				}
			}

		}

		// The ball uses the same 0.32 margin as CheckInGuide, and a ball with smaller x than the
		// hero goes to blue. With the hero at x 0 and guide 2.48, a ball at -2.7 gives -2.38 ≥
		// -2.48 and is in, while a ball at -2.9 gives -2.58 and is out.
		if (m_StreamManager.GetBall != null && m_StreamManager.GetBall.IsActive) {
			if (m_StreamManager.GetBall.Position.x < m_Hero.Position.x &&
			    m_StreamManager.GetBall.Position.x + 0.32f >= m_Hero.Position.x - m_GuideSize) {
				m_BlueOn = true;                                                                      
				m_ClosestBlueList.Add (m_StreamManager.GetBall);
			} else if (m_StreamManager.GetBall.Position.x > m_Hero.Position.x &&
			           m_StreamManager.GetBall.Position.x - 0.32f <= m_Hero.Position.x + m_GuideSize) {
				m_RedOn = true;
				m_ClosestRedList.Add (m_StreamManager.GetBall);
			}
		}

		// Each side with a candidate is shifted separately.
		if (sdMinDistance < 10000)
			ShiftEnemy (sdMinDistance);
		if (sdMaxDistance > -10000f)
			ShiftEnemy (sdMaxDistance);

		UIGuide.Instance.SetLeftOn (m_ClosestBlueList.Count > 0);
		UIGuide.Instance.SetRightOn (m_ClosestRedList.Count > 0);
		UITempGuide.Instance.SetLeftOn (m_ClosestBlueList.Count > 0);
		UITempGuide.Instance.SetRightOn (m_ClosestRedList.Count > 0);
	}

	/// <summary>
	/// Returns the list unit nearest the hero on x for that side (Left reads the blue list, Right
	/// the red). Dead units are skipped, and weapons are skipped when bUseWeapon is false. Returns
	/// null if the side flag is off or nothing qualifies. It reads the lists from the last
	/// CheckEnemyInZone.
	/// </summary>
	public Unit GetTagetEnemy (Unit.eDirection dir, bool bUseWeapon = true)
	{

		Unit returnUnit = null;

		if ((dir == Unit.eDirection.Left && m_BlueOn) ||
		    (dir == Unit.eDirection.Right && m_RedOn)) {
			float miniDis = 100000;
			float Dis = 0;
			List<Unit> list = dir == Unit.eDirection.Left ? m_ClosestBlueList : m_ClosestRedList;
			foreach (Unit _unit in list) {
				if (_unit.IsDeath || (_unit.IsWeapon && !bUseWeapon))
					continue;

				Dis = Util.Abs (m_Hero.Position.x - _unit.Position.x);

				if (Dis < miniDis) {
					miniDis = Dis;
					returnUnit = _unit;
				}
			}
		}

		return returnUnit;
	}

	/// <summary>
	/// Red entries come before blue. Callers must not keep the result across calls, because the
	/// buffer is shared.
	/// </summary>
	public List<Unit> GetClosestList ()
	{
		m_ClosestList.Clear ();

		foreach (Unit _unit in m_ClosestRedList)
			m_ClosestList.Add (_unit);

		foreach (Unit _unit in m_ClosestBlueList)
			m_ClosestList.Add (_unit);

		return m_ClosestList;
	}

	/// <summary>
	/// Example with guide 2.48: a unit 2.8 away on x is in, one 2.81 away is out.
	/// </summary>
	public bool CheckInGuide (Unit unit)
	{
		return Util.Abs (m_Hero.Position.x - unit.Position.x) <= 0.32f + m_GuideSize;
	}

	/// <summary>
	/// When a side's nearest unit is more than 7.04 away, every qualifying unit on that side beyond
	/// 7.04 is moved on x by the excess. fDistance 10 gives iLR 1 and a shift of 10 - 7.04 = 2.96,
	/// and -9 gives -9 + 7.04 = -1.96. Units within 7.04 stay put.
	/// </summary>
	private void ShiftEnemy (float fDistance)
	{
		int iLR = fDistance > 0 ? 1 : -1;

		float fMaxMoveDis = 7.04f;

		if (fDistance * iLR > fMaxMoveDis) {
			foreach (Unit unit in m_StreamManager.GetEnemyList()) {
				if (unit != null) {
					bool bEnemyActive = true;

					if (unit.IsWeapon) {
						Weapon weapon = (Weapon)unit;
						bEnemyActive = weapon.IsAttackHero;
					} else {
						Enemy enemy = unit as Enemy;
						bEnemyActive = enemy == null || !enemy.HasThrown;
					}

					// Weapon check / Active Check / EnemyActive / Direction
					float fDis = Util.Abs (m_Hero.Position.x - unit.Position.x);

					// The side is matched through IsDirectionLeft: a negative fDistance moves only
					// units with IsDirectionLeft true.
					if (!unit.IsDeath && fDis > fMaxMoveDis && fDistance < 0 == unit.IsDirectionLeft && bEnemyActive)
						unit.AddPosX (fDistance - (fMaxMoveDis * iLR));
				}
			}
		}
	}

	/// <summary>
	/// True unless another live Enemy facing the same way is strictly nearer the hero on x. The
	/// enemy cannot block itself, and a tie does not block. Weapons and other units are ignored.
	/// </summary>
	public bool CheckLineClear (Enemy enemy)
	{
		bool bRibbon = true;

		foreach (Unit unit in m_StreamManager.GetEnemyList()) {
			Enemy mainTarget = unit as Enemy;

			if (mainTarget != null && !mainTarget.IsDeath) {
				if (mainTarget.IsDirectionLeft == enemy.IsDirectionLeft) {
					if (Util.Abs (m_Hero.Position.x - mainTarget.Position.x) < Util.Abs (m_Hero.Position.x - enemy.Position.x)) {
						bRibbon = false;
					}
				}
			}
		}

		return bRibbon;

	}

	/// <summary>
	/// A clear line holds the enemy for 1 unit of ribbon wait and plays a dash effect 0.7 above it;
	/// a blocked enemy drops its hat. A null enemy does nothing.
	/// </summary>
	public void CheckRibbonActive (Enemy enemy)
	{
		bool bRibbon = false;

		if (enemy != null) {

			if (CheckLineClear (enemy)) {
				bRibbon = true;
			}
		}
		if (bRibbon) {
			enemy.m_fRibbonWait = 1f;
			enemy.m_bRibbonHold = true;

			var vPos = new Vector2 (enemy.Position.x, enemy.Position.y + 0.7f);
			EffectManager.Instance.SetEffectEnemydash (vPos);			
		} else if (enemy != null) {
			enemy.DropHat ();
		}
	}

	/// <summary>
	/// Counts every list entry from the last rebuild, including selected units outside the guide
	/// and the ball.
	/// </summary>
	public int GetEnemyCountInZone ()
	{
		int iRetVal = m_ClosestRedList.Count;
		iRetVal += m_ClosestBlueList.Count;

		return iRetVal;
	}

	/// <summary>
	/// Stricter than GetEnemyCountInZone: each entry is rechecked for being alive and inside the
	/// guide range now.
	/// </summary>
	public int GetEnemyCountClosedHero ()
	{
		int iRetVal = 0;

		foreach (Unit unit in m_ClosestRedList) {
			if (!unit.IsDeath && CheckInGuide (unit))
				iRetVal++;
		}

		foreach (Unit unit in m_ClosestBlueList) {
			if (!unit.IsDeath && CheckInGuide (unit))
				iRetVal++;
		}
		
		return iRetVal;
	}

	public int GetEnemyCountAlive ()
	{
		return m_StreamManager.GetActiveEnemyCount;
	}

	/// <summary>
	/// Moves each live unit on one side by 1% of the hero's SlideValue, with weapons only when they
	/// target the hero. SlideValue -50 moves units not facing left by -0.5; 50 moves units facing
	/// left by 0.5; 0 moves nothing.
	/// </summary>
	public void SlideEnemy ()
	{
		foreach (Unit unit in m_StreamManager.GetEnemyList()) {
			bool bEnemyActive = true;

			if (unit.IsWeapon) {
				Weapon weapon = (Weapon)unit;
				bEnemyActive = weapon.IsAttackHero;
			}


			if (!unit.IsDeath && bEnemyActive) {
				if ((m_Hero.SlideValue < 0 && !unit.IsDirectionLeft) ||
				    (m_Hero.SlideValue > 0 && unit.IsDirectionLeft)) {
					unit.AddPosX (m_Hero.SlideValue * 0.01f);
				}
			}
		}
	}

	/// <summary>
	/// Pushes out enough room for a brawl: if the nearest other live unit is 3.2 away, m_fBrawlMove
	/// becomes 5 - 3.2 = 1.8. With none within 5, m_fBrawlMove is left as it was. It also records
	/// the hero's x for BrawlMove.
	/// </summary>
	public void SetupBrawl ()
	{
		float minDistance = 10000;
		float _distance = 0f;

		foreach (Unit unit in m_StreamManager.GetEnemyList()) {
			if (BrawlController.Instance.Brawler != unit && !unit.IsDeath) {
				_distance = Util.Abs (m_Hero.Position.x - unit.Position.x);

				if (_distance < minDistance) {
					minDistance = _distance;
				}
			}
		}

		if (minDistance < 5.0f) {
			m_fBrawlMove = 5 - minDistance;
		}         

		m_fBrawlHeroPosX = m_Hero.Position.x;
	}

	/// <summary>
	/// First finishes the pending push. While the brawl lasts it then moves the non-brawlers by the
	/// hero's x change since the last frame, so their offset to the hero stays fixed.
	/// </summary>
	private void BrawlMove ()
	{

		if (IsSetupBrawl) {
			if (EnemyMoveAway (m_fBrawlMove, true)) {
				m_fBrawlMove = 0;
			}
		} else if (BrawlController.IsBrawling) {
			NotBrawlerForceMove (m_Hero.Position.x - m_fBrawlHeroPosX);
			m_fBrawlHeroPosX = m_Hero.Position.x;
		}
	}


	/// <summary>
	/// Each call moves units by fLength*dt*3 and adds that to m_fAddedMoveAway. The step that
	/// reaches fLength is trimmed, the total resets, and true is returned. With fLength 2 and dt
	/// 0.1 the steps are 0.6, 0.6, 0.6 then 0.2. Every caller shares this one total.
	/// </summary>
	private bool EnemyMoveAway (float fLength, bool bIsBrawl = false)
	{
		bool bEnd = false;
		float moveAway = fLength * Time.deltaTime * 3;
		m_fAddedMoveAway += moveAway;
		if (m_fAddedMoveAway >= fLength) {
			moveAway -= m_fAddedMoveAway - fLength;
			m_fAddedMoveAway = 0;
			bEnd = true;
		}

		int iLR = 0;
		bool bIsActive = false;
		bool bEnemyActive = true;

		foreach (Unit unit in m_StreamManager.GetEnemyList()) {
			if (unit != null) {
				// Weapons marked IsAttackNone stay put; without the brawl flag, dead units are
				// moved too.
				bEnemyActive = !unit.IsWeapon ? true : !((Weapon)unit).IsAttackNone;
				bIsActive = bIsBrawl ? (BrawlController.Instance.Brawler != unit && !unit.IsDeath) : true;

				if (bIsActive && bEnemyActive) {
					// Units exactly at the hero's x count as left and move in the negative
					// direction.
					iLR = unit.Position.x > m_Hero.Position.x? 1 : -1;
					unit.AddPosX (iLR * moveAway);
				}
			}
		}

		return bEnd;
	}
    /// <summary>
    /// Applies fAddX to every live unit except the brawler, skipping weapons marked IsAttackNone.
    /// </summary>
    public void NotBrawlerForceMove (float fAddX)
    {
        bool bEnemyActive = true;

        foreach (Unit unit in m_StreamManager.GetEnemyList())
        {

            bEnemyActive = !unit.IsWeapon ? true : !((Weapon)unit).IsAttackNone;

            if (BrawlController.Instance.Brawler != unit && !unit.IsDeath && bEnemyActive)
            {
                unit.AddPosX(fAddX);
            }
        }
    }
	/// <summary>
	/// The slot bar shows when skills are hidden, and the TheOne button shows when they are not.
	/// </summary>
	public void GameModeUISet ()
	{
		UIInGame_SlotManager.Instance.SetSlotActive (GameMode.IsHideSkill);
		UIUnitController.Instance.SetTheOneButtonActive (!GameMode.IsHideSkill);
	}

	/// <summary>
	/// Resets the previous round, then sets mode set, wave and stage data. Outside GameModeSet 2
	/// the round starts only from a successful EnterGame callback, so a failed reply leaves the
	/// game unstarted. Mode set 2 hides the reward popup and starts at once.
	/// </summary>
	public void GameInit (int iGameModeSet, int iMapIndex)
	{
		GameWin = false;
		GameQuit = false;

		GameClear ();

		remainTime = 0;
		GameMode.GameModeSet = iGameModeSet;
		
		StreamManager.Instance.IsCreateEnemy = true;
		Config.Instance.wave = iMapIndex;
		Config.Instance.SetStageInfo ();
		StoreItemManager.Instance.ClearItemValue ();

		if (GameMode.GameModeSet != 2) {
			StoreItemManager.Instance.CheckStartItem ();
			PlayerInfo.Instance.EnterGame (delegate(Packet p, bool success) {
				if (success) {
					InGameStart ();
				}
			});
		} else {
			m_InfinityTowerRewardPop.SetActive(false);
			InGameStart ();
		}
	}

	/// <summary>
	/// Computes stats before Hero.Init so the hero starts with the current max life. The mode is
	/// applied before its UI and map.
	/// </summary>
	public void InGameStart ()
	{
		PlayerInfo.Instance.CalculateCharacterStat ();
		m_Hero.Init (PlayerInfo.Instance.m_Stat.m_fLife, true);
		SetGameMode ();

		GameModeUISet ();
		BackgroundManager.Instance.Set_mapchange (GameMode.GameModeSet, true);

		if (GameMode.m_Mode == GameMode.eMode.LightSwordRound || GameMode.m_Mode == GameMode.eMode.NunchakuRound) {
			Instance.m_Hero.CurColor = Color.black;
		}

		UIManager.Instance.SetGameStartUI();
		UIInGame_SlotManager.Instance.SetIntroSlot();
		StartCoroutine(IEGameStart_ShowSkill(2f));
	}

	/// <summary>
	/// Waits before the intro. With skills shown, tower mode spends 2.5 s, shows the floor banner
	/// and waits 2.5 s more, while other modes wait fStartDelay. With skills hidden only tower mode
	/// waits, 2.5 s after its banner.
	/// </summary>
	private IEnumerator IEGameStart_ShowSkill(float fStartDelay)
	{
		if(!GameMode.IsHideSkill)
		{
			if(GameInfo.ClientVersion >= GameInfo.VersionInfinityTower && GameMode.GameModeSet == 2)
			{
				yield return new WaitForSeconds(2.5f);
				UIEffect.Instance.InfinityStageFloor();
				yield return new WaitForSeconds(2.5f);
			}
			else
			{
				yield return new WaitForSeconds(fStartDelay);
			}			
		}
		else
		{
			if(GameInfo.ClientVersion >= GameInfo.VersionInfinityTower && GameMode.GameModeSet == 2)
			{
				UIEffect.Instance.InfinityStageFloor();
				yield return new WaitForSeconds(2.5f);
			}
		}

		GameStart_SkipSkill();
		yield break;
	}

	/// <summary>
	/// Plays the intro and sets m_IsIntro. The GameStart coroutine then enables play after 2 s.
	/// </summary>
	public void GameStart_SkipSkill()
	{
		StartIntroAni();

		float fStartDelay = 2f;

		m_IsIntro = true;
		UIEffect.Instance.PlayThrillAni(true);
		UIEffect.Instance.PlayStartRoundSound();
		StartCoroutine(GameStart(fStartDelay));
	}

	private void StartIntroAni()
	{
		m_Hero.m_AniController.SetIntroAnimation(0);
	}

	/// <summary>
	/// Clears pooled effects and enables skills, then lets the mode switch disable them. Enum.Parse
	/// throws if the stage's gameMode string names no eMode. WeaponBossRound becomes Defender,
	/// Dagger or Bomb at random; Random.Range(0, 3) yields 0 to 2.
	/// </summary>
	public void SetGameMode ()
	{
		Pool.ClearAll (Pool.PoolType.Effect);

		SkillManager.Instance.SetSkillUse (true);
		GameMode.m_Mode = (GameMode.eMode)System.Enum.Parse(typeof(GameMode.eMode), Config.m_CurInfo.gameMode);

		if (GameMode.m_Mode == GameMode.eMode.WeaponBossRound) {
			int rand = UnityEngine.Random.Range (0, 3);
			switch (rand) {
			case 0:
				GameMode.m_Mode = GameMode.eMode.DefenderRound;
				break;
			case 1:
				GameMode.m_Mode = GameMode.eMode.DaggerRound;
				break;
			case 2:
				GameMode.m_Mode = GameMode.eMode.BombRound;
				break;
			}
		}

		// Every mode loads the stage's enemy stream; SmashRound also feeds the same data to the
		// drop-object stream.
		StreamManager.Instance.SetStreamEnemy (Config.m_CurInfo.GetStreamEnemy ());

		switch (GameMode.m_Mode) {
		case GameMode.eMode.SpeedRound:
			SkillManager.Instance.SetSkillUse (false);
			remainTime = Config.m_CurInfo.timeLimit;
			break;
		case GameMode.eMode.TrapRound:
			break;
		case GameMode.eMode.MobRound:
			break;
		case GameMode.eMode.BossRound:
			BossManager.Instance.Setup ();
			SkillManager.Instance.SetSkillUse (false);
			
			break;
		case GameMode.eMode.BossRound_Raid:
			BossManager.Instance.Setup ();
			SkillManager.Instance.SetSkillUse (false);
			
			break;

		case GameMode.eMode.DefenderRound:
			SkillManager.Instance.SetSkillUse (false);
			break;

		case GameMode.eMode.DaggerRound:
			SkillManager.Instance.SetSkillUse (false);
			break;

		case GameMode.eMode.BombRound:
			SkillManager.Instance.SetSkillUse (false);
			break;

		case GameMode.eMode.RetroFilmRound:
			EffectManager.Instance.SetRetroMode (true);
			break;

		case GameMode.eMode.ThunderStormRound:
			EffectManager.Instance.SetStormMode (true);
			break;

		case GameMode.eMode.LightSwordRound:
			BonusManager.Instance.m_BonusType = Weapon.eWeaponType.LightSword;
			BonusManager.Instance.StartBonus ();
			SkillManager.Instance.SetSkillUse (false);
			break;

		case GameMode.eMode.NunchakuRound:
			BonusManager.Instance.m_BonusType = Weapon.eWeaponType.Nunchaku;
			BonusManager.Instance.StartBonus ();
			SkillManager.Instance.SetSkillUse (false);
			break;
		case GameMode.eMode.SmashRound:
			StreamManager.Instance.SetStreamDropObj(Config.m_CurInfo.GetStreamEnemy());
			break;

		case GameMode.eMode.PVP:
			PVPManager.Instance.Enter ();
			BossManager.Instance.Setup ();
			break;
		}
	}

	// Set Game Object Start Position
	private IEnumerator GameStart (float fStartDelay)
	{
		// Bonus modes skip InitStyle so the bonus weapon's look set by SetGameMode stays.
		BGMManager.Instance.SetInGameBGM ();
		yield return new WaitForSeconds (fStartDelay);
		if (!BonusManager.IsActive) {
			Instance.m_Hero.InitStyle (PlayerInfo.Instance.CurStyle);
		}

		Instance.SetModeWeapon ();
		EffectManager.Instance.SetEffectBackRay (Color.green);

		// From here Update runs its full logic.
		m_IsGameStart = true;


		// Tutorials are checked only outside infinity tower mode; most need unfinished tutorial
		// progress and normal difficulty.
		if (GameMode.GameModeSet != 2) {

			if (PlayerInfo.Instance.m_TutorialState < (int)PlayerInfo.eTutorialStep.END && !GameMode.IsHard) {
				if (TutorialUICustom.Instance.m_TutorialStep == TutorialUICustom.eTutorialStep.None && GameMode.GameModeSet != 1) {
					TutorialUICustom.Instance.NextStep ();
				}

				if (TutorialUICustom.Instance.m_TutorialStep == TutorialUICustom.eTutorialStep.SuvivalEnd && GameMode.GameModeSet == 1) {
					TutorialUICustom.Instance.SuvivalNextStep ();
				}

				if (!PlayerInfo.Instance.m_Tutorial_Brawler && GameMode.GameModeSet != 1) {
					if (Config.Instance.wave == 2) {
						// Brawler Tutorial
						TutorialUICustom.Instance.TutorialBrawler ();
					}
				}
			}

			// The angel tutorial runs only on hard wave 0 and jumps the tutorial state straight to
			// AngelEnd.
			if (!PlayerInfo.Instance.m_Tutorial_Angel && PlayerInfo.Instance.m_TutorialState < (int)PlayerInfo.eTutorialStep.Angel &&
			    Config.Instance.wave == 0 && GameMode.GameModeSet != 1 && GameMode.IsHard) {
				TutorialUICustom.Instance.m_TutorialStep = TutorialUICustom.eTutorialStep.AngelEnd;
				TutorialUICustom.Instance.m_InGameActive = true;
				TutorialUICustom.Instance.AngelStep ();
			}

			if (!PlayerInfo.Instance.m_Tutorial_SmashRound) {
				if (GameMode.m_Mode == GameMode.eMode.SmashRound) {
					TutorialUICustom.Instance.SmashRoundStep ();
				}
			}
		}

		// The raid boss is spawned 6.5 units to the hero's right at y 0 and registered on
		// StreamManager.
		if (GameMode.m_Mode == GameMode.eMode.BossRound_Raid) {
			Vector3 vPos = new Vector3 (Instance.m_Hero.Position.x + 6.5f, 0, 0);
			GameObject _Obj = Pool.Instantiate(StreamManager.Instance.m_Boss_RaidPrefab);
			_Obj.transform.position = vPos;
			StreamManager.Instance.m_Boss_Raid = _Obj.GetComponent<InGameBoss>();
		}

		m_fTranValue = 0.0f;
	}

	/// <summary>
	/// Clears world objects while the stream's lists are still filled, and only then lets
	/// m_StreamManager.Init reset them. It also zeroes the hero position, misses, kills and combos.
	/// </summary>
	private void GameClear ()
	{
		GameResource_Clear ();     
		UIFlyIn.Instance.ClearFlyIn ();
		UIEffect.Instance.Clear ();
		UIUnitController.Instance.InitStartAniTheOneGage();
		UIGuide.Instance.WeaponGuide(false);
		TutorialUICustom.Instance.ReSetInGameCount ();
		RewardManager.Instance.Clear ();
		BonusManager.Instance.Reset ();
		FeverManager.Instance.Reset ();
		SkillManager.Instance.Reset ();
		m_StreamManager.Init ();
		m_Hero.Destroy_Rigidbody ();
		m_Hero.ThisTransform.localPosition = new Vector2 (0, 0);
		m_Hero.MissCount = 0;
		KillCount = 0;
		TotalKillCount = 0;
		m_iComboCount = 0;
		m_iMaxComboCount = 0;


		AchieveManager.GameAchieveCountClear ();
		TimeScaleManager.Instance.ReSetCamera ();
	}

	public void GameResource_Clear ()
	{
		BackgroundManager.Instance.Set_Background_Clear ();
		Enemy_Clear ();
		WeaponClear ();
		GameMode.ThrowModeWeapon = null;
	}

	/// <summary>
	/// Weapons are destroyed through DestroyWeapon and characters returned to CharacterPool, null
	/// entries are skipped, and both lists are emptied afterwards.
	/// </summary>
	public void Enemy_Clear ()
	{
		Util.DebugLog ("Dalnotor - Enemy Clear");

		foreach (Unit unit in m_StreamManager.GetEnemyList ()) {
			if (unit != null) {
				if (unit.IsWeapon)
					((Weapon)unit).DestroyWeapon (0, false);
				else
					CharacterPool.Destroy (unit.ThisObject, 0);
			}
		}

		foreach (Unit unit in m_StreamManager.GetCounterUnitList()) {
			if (unit != null)
				((Weapon)unit).DestroyWeapon (0, false);
		}

		m_StreamManager.GetEnemyList ().Clear ();
		m_StreamManager.GetCounterUnitList().Clear ();
	}

	/// <summary>
	/// Also cancels a glory sequence in progress by destroying its sword.
	/// </summary>
	public void WeaponClear ()
	{
		foreach (Weapon weapon in m_InAirWeaponList) {
			if (weapon != null) {
				weapon.DestroyWeapon (0, true);
			}
		}
		m_InAirWeaponList.Clear ();

		if (m_StreamManager.GetBall != null)
			EffectPool.Destroy (m_StreamManager.GetBall.ThisObject, 0);

		if (m_GloryWeapon != null) {
			m_GloryWeapon.DestroyWeapon (0, true);
			m_GloryWeapon = null;
			m_bGlory = false;
		}
	}
	
	/// <summary>
	/// Ends a tower floor: poison damage and the brawl stop, the clear banner shows after 1 s, and
	/// the reward popup opens 2 s later with EndFloor incremented.
	/// </summary>
	public IEnumerator InfinityRoundClear ()
	{
		if(GameInfo.ClientVersion >= GameInfo.VersionPoisonEnemy)
		{
			PlayerInfo.Instance.IsPoisonDamageApplySet(false);
		}

		BrawlController.Instance.CancelBrawl ();
		yield return new WaitForSeconds (1.0f);
		UIEffect.Instance.InfinityStageClear();
		yield return new WaitForSeconds (2.0f);
		m_InfinityTowerRewardPop.SetActive(true);
		UI_InfinityTower_Lobby.Instance.EndFloor++;
	}

	public void InfinityTopRoundClear ()
	{
		StartCoroutine (WinRoutine());
	}

	/// <summary>
	/// GameWin is set first so Update's timers stop. Outside tower mode there is a 1 s slow-motion
	/// pause. PERFECT replaces VICTORY only outside tower mode when every hit was perfect.
	/// GameEnd(true) runs about 5 s after the call (4 s in tower mode).
	/// </summary>
	public IEnumerator WinRoutine ()
	{
		GameWin = true;

		if (GameMode.m_Mode == GameMode.eMode.SmashRound) {
			m_IsGameStart = false;    
		}
		else if(GameMode.m_Mode == GameMode.eMode.BossRound || GameMode.m_Mode == GameMode.eMode.BossRound_Raid)
		{
			UIHUD.Instance.ClearBossLifeBar();
		}

		if (GameMode.GameModeSet != 2) {
			TimeScaleManager.Instance.TimeSlow (1.0f);
			yield return new WaitForSeconds (1f);
		}

		string ResultText = "VICTORY";
		string ResultSound = "victory";

		if (GameMode.GameModeSet != 2 && RewardManager.Instance.IsAllPerfect) {
			ResultText = "PERFECT";
			ResultSound = "perfect";
		}

		m_Hero.Victory ();
		yield return new WaitForSeconds (1f);
		SoundManager.Instance.SoundPlay (ResultSound, -1);
		yield return new WaitForSeconds (1f);
		UIEffect.Instance.ShowVictory (true, ResultText);
		yield return new WaitForSeconds (2f);
		GameEnd (true);

		SoundManager.Instance.SoundPlay ("Stage_Success", -1);
		MissionManager.Instance.CheckOutGameMission(MissionManager.eMissionType2.Clear, null);
	}

	/// <summary>
	/// Stops every coroutine this component runs (berserk timer, wave animation, hat wait) and
	/// resets round flags. It unpauses, ends brawl and boss, and clears drops, enemies and weapons.
	/// Guests may see an interstitial and are sent back to the splash scene.
	/// </summary>
	public void GameEnd (bool bWin)
	{
		GameWin = bWin;

		StopAllCoroutines ();
		m_IsGameStart = false;
		m_IsIntro = false;
		m_bTrainValueStart = false;
		if (TimeScaleManager.Instance.IsGamePause)
			TimeScaleManager.Instance.IsGamePause = false;

		BrawlController.Instance.EndBrawl (null);

		UIManager.Instance.GameEnd ();

		BossManager.Instance.End ();
		DropObjManager.Instance.Clear_DropObj ();
		Instance.GameResource_Clear ();
		SkillManager.Instance.Reset();

		if (StreamManager.Instance.m_Boss_Raid != null)
			StreamManager.Instance.m_Boss_Raid.SetActive (false);

		SoundManager.Instance.AllStop ();

		if (PlayerInfo.Instance.IsGuest) {
			if (!GameInfo.IsKDDI)
				InterstitialAd.ShowIfPossible ();
			Application.LoadLevel ("SplashScene01");
		}

		m_Hero.HitActiveClear ();
		m_Hero.StopCoroutineDie ();
	}

	/// <summary>
	/// Tower mode first halts play and clears bonus, effects, enemies and skills. Every mode then
	/// ends the boss, resets KillCount (TotalKillCount is kept), drops weapons and loads the next
	/// wave's mode.
	/// </summary>
	private void SetNextWave ()
	{
		if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower && GameMode.GameModeSet == 2) {
			m_IsGameStart = false;
			if (BonusManager.IsActive)
				BonusManager.Instance.EndBonus ();
			EffectManager.Instance.ClearModeEffect ();
			Instance.Enemy_Clear ();
			SkillManager.Instance.SkillCancel (null);
			Instance.m_isInfinityTowerAd = false;
		}

		BossManager.Instance.End ();
		KillCount = 0;
		m_Hero.DropAllWeapon ();
		Config.Instance.wave++;
		Config.Instance.SetStageInfo ();
		SetGameMode ();
		SetModeWeapon ();
		BGMManager.Instance.SetInGameBGM ();
		// Leftover time carries over: 4 s left with timeattack 30 gives 34.
		remainTime += Config.Instance.timeattack;

		if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower && GameMode.GameModeSet == 2) {
			GameModeUISet ();
			UIHUD.Instance.SetInfinityTowerUI ();
			// In tower mode play resumes only when NextWaveStartAni sets m_IsGameStart again, 3.5
			// s later.
			StartCoroutine (NextWaveStartAni ());
		}
	}

	private IEnumerator NextWaveStartAni ()
	{
		UIEffect.Instance.InfinityStageFloor ();
		yield return new WaitForSeconds (2.5f);
		UIEffect.Instance.PlayThrillAni (true);
		UIEffect.Instance.PlayStartRoundSound ();
		yield return new WaitForSeconds (1f);

		m_IsGameStart = true;
		StreamManager.Instance.IsCreateEnemy = true;

		if (GameInfo.ClientVersion >= GameInfo.VersionPoisonEnemy)
			PlayerInfo.Instance.IsPoisonDamageApplySet (true);

		if (GameMode.m_Mode == GameMode.eMode.BossRound_Raid) {
			Vector3 vPos = new Vector3 (Instance.m_Hero.Position.x + 6.5f, 0, 0);
			GameObject _Obj = Pool.Instantiate (StreamManager.Instance.m_Boss_RaidPrefab);
			_Obj.transform.position = vPos;
			StreamManager.Instance.m_Boss_Raid = _Obj.GetComponent<InGameBoss> ();
		}
	}

	/// <summary>
	/// The start argument is ignored; both entering and leaving a bonus force a GC pass and clear
	/// all enemies.
	/// </summary>
	public void OnBonusMode (bool start)
	{
		System.GC.Collect ();
		Enemy_Clear ();
	}

	/// <summary>
	/// True only with a target, a non-empty zone, the target more than 5 units away on x, and
	/// TheOne active.
	/// </summary>
	public bool HeroRun (Unit taget)
	{
		bool bRun = false;

		if (taget != null && GetEnemyCountInZone () > 0) {
			if (Util.Abs (m_Hero.Position.x - taget.Position.x) > 5.0f && SpecialAttackManager.Instance.IsTheOneActive)
				bRun = true;
		}

		return bRun;
	}

	/// <summary>
	/// Kills during an in-game tutorial, or in survival (GameModeSet 1) during the capoeira
	/// berserk, are not counted. Otherwise the kill updates counters and UI, then checks for round
	/// or floor clear against DropObjMax in SmashRound or EnemyMax elsewhere.
	/// </summary>
	public void AddKillCount ()
	{
		if (TutorialUICustom.Instance.m_InGameActive) {

		} else if (GameMode.GameModeSet == 1 && m_Hero.m_CapoeiraBerserk) {

		} else {
			Instance.KillCount++;
			Instance.TotalKillCount++;
			Instance.m_iComboCount++;
			UIEffect.Instance.SetComboEffect (Instance.m_iComboCount.ToString ());
			// Uses <= so the peak follows the combo even when equal.
			if (m_iMaxComboCount <= Instance.m_iComboCount)
				m_iMaxComboCount = Instance.m_iComboCount;
			UIFlyIn.Instance.ComboFlyIn (m_iComboCount);

			UIFlyIn.Instance.KillStreakFlyIn (TotalKillCount);
			
			if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower) 
			{
				if(GameMode.GameModeSet == 2)
				{
					// A finished tower smash floor also wipes drop objects and live enemies, stops
					// play and hides both guides before the clear sequence.
					if (GameMode.m_Mode == GameMode.eMode.SmashRound && Instance.KillCount >= StreamManager.Instance.DropObjMax) {
						DropObjManager.Instance.Clear_DropObj();
						ClearEnemy();
						m_IsGameStart = false;
						UIGuide.Instance.m_LeftOn.SetActive(false);
						UIGuide.Instance.m_RightOn.SetActive(false);
						StartCoroutine (InfinityRoundClear ());
					}
					else if (StreamManager.Instance.EnemyMax - Instance.KillCount <= 0) {
						StartCoroutine (InfinityRoundClear ());
					}	
				}
				else
				{
					if (GameMode.m_Mode == GameMode.eMode.SmashRound && Instance.KillCount >= StreamManager.Instance.DropObjMax) {
						StartCoroutine (WinRoutine ());
					}
					else
					if (GameMode.m_Mode != GameMode.eMode.SmashRound && Instance.KillCount >= StreamManager.Instance.EnemyMax) {
						//@Add - 보스 몹이 아무리 잡아도 계속 나옴. 이 문제를 해결하기 위함.
						if (GameMode.GameModeSet == 1) {        //생존모드라면 클리어가 되지 않음. 시간을 추가해줌.
							BonusManager.Instance.AddActivePoint ();
						} else {
							//@Add - 이 부분이 CLEAR을 띄우는 곳임.
							StartCoroutine (WinRoutine ());
						}
					}  
	
				}
			}
			else
			{
				if (GameMode.m_Mode == GameMode.eMode.SmashRound && Instance.KillCount >= StreamManager.Instance.DropObjMax) {
					StartCoroutine (WinRoutine ());
				} else
				if (GameMode.m_Mode != GameMode.eMode.SmashRound && Instance.KillCount >= StreamManager.Instance.EnemyMax) {
					//@Add - 보스 몹이 아무리 잡아도 계속 나옴. 이 문제를 해결하기 위함.
					if (GameMode.GameModeSet == 1) {        //생존모드라면 클리어가 되지 않음. 시간을 추가해줌.
						BonusManager.Instance.AddActivePoint ();
					} else {
						//@Add - 이 부분이 CLEAR을 띄우는 곳임.
						StartCoroutine (WinRoutine ());
					}
				}  			
			}
		}
	}

	//@Add, 무한의탑에서 광고를 보러가는 시점이 언제인지
	public bool AdAfterNextWave()
	{
		// Tells whether a tower floor just ended with more floors left. With
		// m_InfinityTower.Length 10, wave 9 gives true and wave 10 gives false. A smash floor
		// reaching DropObjMax returns true without the floor check.
		if(GameInfo.ClientVersion >= GameInfo.VersionInfinityTower)
		{
			if (GameMode.GameModeSet == 2)
			{
				if (GameMode.m_Mode == GameMode.eMode.SmashRound && Instance.KillCount >= StreamManager.Instance.DropObjMax)
				{
					return true;
				}
				else if (StreamManager.Instance.EnemyMax - Instance.KillCount <= 0 && Config.m_InfinityTower.Length > Config.Instance.wave) 
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// An enemy with IsDirectionLeft is checked against the red side, otherwise the blue. It is
	/// true only when that side has no zone units and this enemy is the nearest unit outside the
	/// guide.
	/// </summary>
	public bool IsFastApproach (Enemy e)
	{
		if (e.IsDirectionLeft)
			return m_ClosestRedList.Count == 0 && (e == m_ClosestRed);
		else
			return m_ClosestBlueList.Count == 0 && (e == m_ClosestBlue);
	}

	public void IsNextWave (bool bSet)
	{
		m_bNextWave = bSet;
	}

	/// <summary>
	/// true reads the red count and false the blue count, from the last rebuild.
	/// </summary>
	public int IsEnemyApproach (bool bSet)
	{
		if (bSet)
			return m_ClosestRedList.Count;
		else
			return m_ClosestBlueList.Count;
	}

	/// <summary>
	/// After fTime it swaps the hero to the selected friend. The friend's stance item comes first,
	/// then mystiques, then artifacts. Their abilities are equipped, their passives compute the
	/// stats, and the stance's classType picks the style. The friend revives at half life without
	/// an enemy runaway, and the HUD hides in boss rounds.
	/// </summary>
	private IEnumerator ChangeFriendCharcter (float fTime)
	{
		yield return new WaitForSeconds (fTime);

		m_Hero.DropHat ();

		m_FriendItemList.Clear ();
		List<Item> mystiqueList = new List<Item> ();
		List<Item> artifactsList = new List<Item> ();

		PlayerInfo.UserSimpleInfo friendInfo = PlayerInfo.Instance.m_PlayFriend;
		Item stanceItem = new Item (friendInfo.m_StanceInfo);
		Character.eStyle style = (Character.eStyle)System.Enum.Parse (typeof(Character.eStyle), stanceItem.m_Info.classType);
		m_FriendItemList.Add (stanceItem);

		foreach (PlayerInfo.ItemUserInfo itemInfo in friendInfo.m_MystiqueInfos) {
			Item item = new Item (itemInfo);

			m_FriendItemList.Add (item);
			mystiqueList.Add (item);
		}

		foreach (PlayerInfo.ItemUserInfo itemInfo in friendInfo.m_ArtifactInfos) {
			Item item = new Item (itemInfo);

			m_FriendItemList.Add (item);
			artifactsList.Add (item);
		}

		// Saved so RestoreFriendCharacter can put the player's own stats back.
		PlayerInfo.Instance.m_BackupStat = PlayerInfo.Instance.m_Stat;
		SkillManager.Instance.Clear ();

		foreach (Item item in m_FriendItemList) {
			if (item.IsHat)
				SetHeroHat (item.m_Info.classType);
			foreach (Skill skill in item.m_AbilityList) {
				SkillManager.Instance.EquipSkill (skill);
			}
		}

		// Stats come only from the equipped abilities' passives applied to the stance's user info.
		PlayerInfo.Instance.m_Stat = SkillManager.Instance.CalculatePassiveStat (stanceItem.m_UserInfo);
		m_Hero.Init (PlayerInfo.Instance.m_Stat.m_fLife, false);
		m_Hero.InitStyle (style);

		StartRevival (0.5f, true);
		UIInGame_SlotManager.Instance.Set (mystiqueList, artifactsList);
		UIHUD.Instance.SetActive(GameMode.m_Mode != GameMode.eMode.BossRound && GameMode.m_Mode != GameMode.eMode.BossRound_Raid);

	}

	public void ChangeFriendCharcter ()
	{
		UIEffect.Instance.ShowFriendEffect ();
		StartCoroutine (ChangeFriendCharcter (1.5f));
	}

	/// <summary>
	/// Reverses the friend swap: clears skills, re-equips the player's items, restores the saved
	/// stats and the player's style.
	/// </summary>
	public void RestoreFriendCharacter ()
	{
		m_Hero.DropHat ();
		SkillManager.Instance.Clear ();
		ItemManager.InitEquipItems ();
		SkillManager.Instance.SkipRevival ();
		UIInGame_SlotManager.Instance.SetUIInSlot (true);

		PlayerInfo.Instance.m_Stat = PlayerInfo.Instance.m_BackupStat;
		m_Hero.Init (PlayerInfo.Instance.m_Stat.m_fLife, false);
		m_Hero.InitStyle (PlayerInfo.Instance.CurStyle);
	}

	public void SetHeroHat (string name)
	{
		StartCoroutine (WaitForHat (name));
	}

	/// <summary>
	/// Polls every fixed update until the scene has loaded, then attaches the hat; GameEnd's
	/// StopAllCoroutines cancels a pending wait.
	/// </summary>
	private IEnumerator WaitForHat (string name)
	{

		while (!UIManager.Instance.m_SceneLoad) {
			yield return new WaitForFixedUpdate ();
		}

		StreamManager.Instance.AddHat (m_Hero, name);
	}

	public void ClearHeroHat ()
	{
		if (m_Hero != null && m_Hero.CurHat != null)
			m_Hero.CurHat.Destroy ();
	}

	/// <summary>
	/// Like a revival, it restarts play and makes enemies run away. It locks skills and the TheOne
	/// button, slows time and zooms, then starts BerserkTimer.
	/// </summary>
	public void StartBerserk (float timer, GameObject skillEffect)
	{
		m_IsGameStart = true;
		SkillManager.Instance.SkillCancel (null);
		BrawlController.Instance.CancelBrawl ();
		StartEnemyRunawaySetup ();

		m_Hero.BerserkStart ();
		SkillManager.Instance.SetSkillUse (false);
		UIInGame_SlotManager.Instance.SetSlotActive (true);
		UIUnitController.Instance.SetTheOneButtonActive (false);

		m_Hero.m_AniController.PlayAnimation ("Windmill");

		TimeScaleManager.Instance.SetZoomEffect (true, 1.2f, 2.4f);
		TimeScaleManager.Instance.TimeSlow (10f, 1f, 0f);
		UIEffect.Instance.PlayBerserkUIAni ();
		StartCoroutine (BerserkTimer (timer, skillEffect));
	}

	/// <summary>
	/// When the timer ends the controls are restored and the effect destroyed. Unless the round is
	/// already won the hero then dies, so berserk always ends in death.
	/// </summary>
	private IEnumerator BerserkTimer (float timer, GameObject skillEffect)
	{
		yield return new WaitForSeconds (timer);
		AutoPlayer.Instance.m_bAutoPlayMode = false;
		SkillManager.Instance.SetSkillUse (true);
		UIInGame_SlotManager.Instance.SetSlotActive (false); 
		UIUnitController.Instance.SetTheOneButtonActive (true);
		UIEffect.Instance.ResetBerserkUI ();
		m_Hero.m_CapoeiraBerserk = false;
		EffectManager.Instance.DestroyEffect (skillEffect, 0);
		skillEffect = null;
		if (!Instance.GameWin) {
			m_Hero.ProcessDeath ();
		}
	}

	/// <summary>
	/// Freezes the stream for 1 s with shock effects on every live enemy, and m_IsShock is true for
	/// that span.
	/// </summary>
	private IEnumerator AngelReward ()
	{
		Instance.SetStreamStop (true);

		foreach (Unit unit in m_StreamManager.GetEnemyList()) {
			Enemy enemy = unit as Enemy;

			if (enemy != null && !enemy.IsDeath) {
				enemy.CreateShockEffect ();
			}
		}

		m_IsShock = true;
		yield return new WaitForSeconds (1f);

		Instance.SetStreamStop (false);

		foreach (Unit unit in m_StreamManager.GetEnemyList()) {
			Enemy enemy = unit as Enemy;

			if (enemy != null && !enemy.IsDeath) {
				enemy.ClearShockEffect ();
			}
		}

		m_IsShock = false;
	}

	public void SetAngelReward ()
	{
		StartCoroutine (AngelReward ());
	}

	/// <summary>
	/// Destroys every live angel. Removal waits until after the loop, because changing a
	/// List&lt;T&gt; inside its foreach would throw.
	/// </summary>
	public void ClearAngels ()
	{
		List<Unit> _searchResults = new List<Unit> ();
		foreach (Unit unit in m_StreamManager.GetEnemyList()) {
			Enemy enemy = unit as Enemy;

			if (enemy != null && !enemy.IsDeath && enemy.IsAngel) {
				_searchResults.Add (enemy);
				CharacterPool.Destroy (enemy.ThisObject, 0);
			}
		}
		foreach (Unit _unit in _searchResults)
			StreamManager.Instance.RemoveUnit (_unit);
		_searchResults.Clear ();
	}

	/// <summary>
	/// Same as ClearAngels but for every live Enemy; weapons and the ball are not touched.
	/// </summary>
	public void ClearEnemy ()
	{
		//스테이지 초과로 인한 암살급 전설보상 ⇒ 화면 내 적 전부 소멸 (Global Bug Fix)
		List<Unit> _searchResults = new List<Unit>();
		foreach (Unit unit in m_StreamManager.GetEnemyList())
		{
			Enemy enemy = unit as Enemy;

			if (enemy != null && !enemy.IsDeath)
			{
				_searchResults.Add(enemy);
				CharacterPool.Destroy(enemy.ThisObject, 0);
			}
		}
		foreach (Unit _unit in _searchResults)
			StreamManager.Instance.RemoveUnit(_unit);
		_searchResults.Clear();
	}
}
