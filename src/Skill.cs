/*
 * Models one item-owned ability built from a table record (GameInfo.SkillInfo) and a level, and
 * runs it through a turn-charge, activate, expire cycle. AddTurn counts turns until IsActive.
 * Update then fires AtOnce skills on its own or advances the active timer of a running skill. Use
 * dispatches on the record's action string: one-time setup runs while m_bFirst is true, and
 * per-frame work runs on every call. CheckActiveTime ends the skill through Clear, which resets
 * the counters and, through ClearEffect, reverses the global changes made on first use. Much of
 * the state is shared through SkillManager and other singletons, and through the other skills in
 * SkillManager.m_SkillList, which Recall, Miracle, Awaken, IncreaseTime, TurnDown and the Berserk
 * actions rewrite directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Skill {
	public enum eClassType {
		Weapon = 0,
		Physical,
		Illusion
	}
	
	/// <summary>
	/// The constructor turns m_Info.activeType into one of these names with Enum.Parse. AtOnce
	/// makes Update call Use as soon as the skill is active, and Passive keeps IsOccupied true. On
	/// a plain Clear, Passive and Death skills skip ClearEffect.
	/// </summary>
	public enum eActiveType {
		AtOnce = 0,
		PickWeapon,
		Attack,
		Hit,
		Brawl,
		Super,
		Death,
		Passive,
		Have,
		BonusScore
	}
	
	/// <summary>
	/// Each name is compared as text with m_Info.enchantType. Only the matching kind gains
	/// enchantValue per level above 1: Turn lowers the turn count, while the other kinds add to
	/// their value.
	/// </summary>
	public enum eEnchantType {
		None = 0,
		Turn,
		Value1,
		Value2,
		Time
	}

	public enum eUserState {
		None = 0, // 소유안함
		Have, // 가지고 있으나 미사용
		Use // 사용중
	}

	/// <summary>
	/// The table record is set once in the constructor; every Value and Turn property is computed
	/// from it.
	/// </summary>
	private GameInfo.SkillInfo 		m_Info;

	private eActiveType		 		m_ActiveType;
	/// <summary>
	/// Turns counted so far toward activation; IsActive compares it against Turn.
	/// </summary>
	private int 					m_iActive;
	/// <summary>
	/// Turns needed, set from ValueTurn. A TurnDown skill on another item can lower it, but not
	/// below 5, until Clear(true) recomputes it.
	/// </summary>
	private int 					m_iActiveMax;
	/// <summary>
	/// Seconds since the effect started, added to by CheckActiveTime. RegenHP and StayHeal also use
	/// it as their own heal clock.
	/// </summary>
	private float					m_fActiveTime;
	/// <summary>
	/// Effect duration in seconds. An IncreaseTime skill can add to or subtract from it on this
	/// skill.
	/// </summary>
	private float 					m_fActiveTimeMax;
	/// <summary>
	/// Set by a Recall skill on every non-magic skill. Clear then sets m_iActive to Turn instead of
	/// 0, so the skill is ready again at once. ClearEffect resets the flag.
	/// </summary>
	private bool					m_bRecall = false;
	/// <summary>
	/// When positive, this replaces m_iActiveMax in Turn; Miracle sets it and ClearEffect zeroes
	/// it.
	/// </summary>
	public int						m_MiracleTurn = 0;
	/// <summary>
	/// True until the first Use that succeeds. It gates one-time setup, and it tells ClearEffect
	/// whether there is anything to undo. SkipFirstUsing lets another skill clear it early.
	/// </summary>
	private	bool					m_bFirst = true;
	/// <summary>
	/// The effect object this skill created. ClearEffect destroys it and drops the reference.
	/// </summary>
	private GameObject				m_Effect = null;

	private static Dictionary<string, int> s_CompatibilitySkillDic1 = null;
	private static Dictionary<string, int> s_CompatibilitySkillDic2 = null;
	private static Dictionary<string, int> s_CompatibilitySkillDic3 = null;
	private static Dictionary<string, int> s_CompatibilitySkillDic4 = null;

	/// <summary>
	/// Level must be assigned before ValueTurn and ValueTime are read, because both include the
	/// level enchant. Enum.Parse throws if activeType is not one of the eActiveType names.
	/// </summary>
	public Skill(GameInfo.SkillInfo info, int iLevel, string SetItemID) {
		OwnerItemID = SetItemID;
		
		m_Info = info;
		Level = iLevel;
		m_iActive = 0;
		m_iActiveMax = ValueTurn;
		m_fActiveTimeMax = ValueTime;	

		m_ActiveType = (eActiveType)Enum.Parse(typeof(eActiveType), m_Info.activeType);
	}

	/// <summary>
	/// Example: a duration of 10 with 3.5 seconds elapsed gives 6.5.
	/// </summary>
	public float GetRemainTime {
		get { return m_fActiveTimeMax - m_fActiveTime; }
	}

	public string OwnerItemID {
		get;
		set;
	}

	public int Level {
		get;
		set;
	}

	public bool IsUse {
		get;
		set;
	}

	public bool IsActive {
		// Example: Turn 5 and m_iActive 5 gives true. AddTurn stops counting once this is true.
		get { return m_iActive >= Turn; }
	}

	public bool IsOccupied {
		// A Passive skill counts as occupied even with no timer running, so
		// SkillManager.CheckOccupied style checks treat it as always busy.
		get { return m_fActiveTime > 0 || ActiveType == eActiveType.Passive; }
	}

	public eActiveType ActiveType {
		get { return m_ActiveType; }
	}

	public string Action {
		get { return m_Info.action; }
	}

	public GameInfo.SkillInfo Info {
		get { return m_Info; }
	}

	public float Value1 {
		// Example: value1 10, enchantType "Value1", enchantValue 2 and Level 3 give 10 + 2*2 = 14.
		get { return m_Info.value1 + GetEnchantValue(eEnchantType.Value1); }
	}

	public float Value2 {
		get { return m_Info.value2 + GetEnchantValue(eEnchantType.Value2); }
	}

	public float ValueTime {
		get { return m_Info.time + GetEnchantValue(eEnchantType.Time); }
	}

	public int ValueTurn {
		// The enchant is subtracted after truncation to int. Example: activeCount 8, enchantType
		// "Turn", enchantValue 1 and Level 4 give 8 - 3 = 5.
		get { return m_Info.activeCount - (int)GetEnchantValue(eEnchantType.Turn); }
	}

	public int Turn {
		// A Miracle override wins over the normal turn count while it is set.
		get { return m_MiracleTurn > 0 ? m_MiracleTurn : m_iActiveMax; }
	}

	public Hero m_Hero {
		get { return GameManager.Instance.m_Hero; }
	}
	
	private bool IsMagic 
	{
		get { return (GameInfo.m_ItemTable[OwnerItemID].classType == "Magic"); }
    }

	/// <summary>
	/// Passing bNext = true previews the next level's number. For enchant types other than Turn and
	/// None, the text is formatted with GetValue at that level. A Fever target divides the number
	/// by 10, so a value of 150 is shown as 15.
	/// </summary>
	public string GetDesc(bool bNext = false) {
		int Level_ = bNext ? Level + 1 : Level;
		if ((Info.enchantType != "Turn") && (Info.enchantType != "None")) {
			float fRepValue = GetValue((Skill.eEnchantType)Enum.Parse(typeof(Skill.eEnchantType), Info.enchantType), Level_);
			if ((Info.target != null) && (Info.target.Equals("Fever"))) {
				fRepValue = fRepValue / 10.0f;
			}
			return Locale.Get(Info.desc, fRepValue);
		}
		else {
			return Locale.Get(Info.desc);
		}
	}

	/// <summary>
	/// Only counts while the skill is still charging and skill use is globally enabled. Awaken and
	/// Recall can also fill m_iActive directly.
	/// </summary>
	public void AddTurn() {
		if (!IsActive && SkillManager.Instance.m_bSkillUse) {
			m_iActive ++;
		}
	}

	public int CoolTime {
		// Once a skill is active this is 0, unless Turn has since been lowered, for example by a
		// Miracle override.
		get { return Turn - m_iActive; }
	}

	/// <summary>
	/// Level 1 adds nothing. Example: enchantValue 0.5 at Level 5 gives 2.
	/// </summary>
	public float GetEnchantValue(eEnchantType eType) {
		if (eType.ToString() == m_Info.enchantType) {
			return (m_Info.enchantValue * (Level - 1));
		}
		return 0;
	}

	/// <summary>
	/// Same rule as the overload above, but with an explicit level, so GetValue can preview levels
	/// other than the current one.
	/// </summary>
	public float GetEnchantValue(eEnchantType eType, int iLevel) {
		if (eType.ToString() == m_Info.enchantType) {
			return (m_Info.enchantValue * (iLevel - 1));
		}
		return 0;
	}

	/// <summary>
	/// Returns the enchanted value for an arbitrary level, with the enchant negated for Turn.
	/// Example: activeCount 8, enchantValue 1, level 3 gives 8 - 2 = 6. A kind that does not match
	/// enchantType gets only its base value.
	/// </summary>
	public float GetValue(eEnchantType eType, int iLevel) {
		float fVal = 0.0f;
		switch (eType) {
			case eEnchantType.Value1:
				fVal = m_Info.value1;
				break;
			case eEnchantType.Value2:
				fVal = m_Info.value2;
				break;
			case eEnchantType.Turn:
				fVal = m_Info.activeCount;
				break;
			case eEnchantType.Time:
				fVal = m_Info.time;
				break;
		}

		float fEnchantVal = GetEnchantValue(eType, iLevel);
		fEnchantVal = (eType == eEnchantType.Turn) ? -fEnchantVal : fEnchantVal;

		return fVal + fEnchantVal;
	}

	public void Update() {
		// All skill progress freezes while the game is finished, a fatality or glory is running,
		// or a bonus stage is active.
		if (GameManager.Instance.GameFinished || m_Hero.m_IsFatalityActive || GameManager.Instance.m_bGlory ||
			BonusManager.IsActive) {
			return;
		}
		
		// An AtOnce skill calls Use every frame while it is active. Each successful Use advances
		// the timer through CheckActiveTime, and when Clear fires it resets m_iActive, which ends
		// the repeats.
		if (IsActive && m_ActiveType == eActiveType.AtOnce) {
			Use();
		}
		else if (m_fActiveTime > 0) {
			CheckActiveTime();
		}
	}

	/// <summary>
	/// Returns whether the action took effect. Only a true result clears m_bFirst, plays the fly-in
	/// and starts the timer. target and dir are used only by actions that need them; all others
	/// ignore them.
	/// </summary>
	public bool Use(Unit target = null, Unit.eDirection dir = Unit.eDirection.None) {
		bool result = false;

		if (SkillManager.Instance.m_bSkillUse) {
			switch (m_Info.action) {
				case "WeaponRain":
					// The loop compares an int with a float, so a Value1 of 2.5 spawns 3 weapons
					// (i = 0, 1, 2).
					for (int i = 0; i < Value1; i++) {
			 			GameObject obj = EffectPool.Instantiate(GameManager.Instance.m_WeaponObject);
						Weapon weapon = obj.GetComponent<Weapon>();
						weapon.WeaponRain();
					}
					result = true;
					break;

				case "WeaponPower":
					Weapon pweapon = target as Weapon;
					if (pweapon != null) {
						// A target other than "All" is parsed as a weapon type name, and
						// Enum.Parse throws if the name is not a member. Weapon index 4 and
						// weapons already thrown leave result false.
						if (m_Info.target == "All" || pweapon.WeaponType == (Weapon.eWeaponType)Enum.Parse(typeof(Weapon.eWeaponType), m_Info.target) ) {
							// 자수정은 연성 불가.
							if (pweapon.WeaponIndex == 4 || pweapon.m_bNormalThrowing) {
								break; 
							}
							result = true;
							pweapon.Life += (int)Value1;
							// Only weapon types up to Staff in enum order get the orange tint.
							if (pweapon.WeaponType <= Weapon.eWeaponType.Staff) {
								pweapon.CurColor = new Color(1.0f, 0.27f, 0.00f, 1.0f);
							}
						}
					}
					break;

				case "Range": {
					// The light-up effects are switched on once. The range test runs on every call
					// and marks each living enemy whose horizontal distance is under Value1 +
					// 0.64; for example, Value1 2 reaches 2.64.
					if (!BackgroundManager.Instance.IsShowLightUpEffect) {
						BackgroundManager.Instance.SetLightUpEffect(true, Value1);
					}
					if (!EffectManager.Instance.IsEffectLightUpOn) {
						EffectManager.Instance.SetEffectLightUp(true, m_Hero.ThisTransform);
					}

					foreach (Unit unit in StreamManager.Instance.GetEnemyList()) {
						if (!unit.IsDeath) {
							float fDistance = Util.Abs(m_Hero.Position.x - unit.Position.x);

							if (fDistance < (Value1 + 0.64f)) {
								unit.AleadySelected = true;
							}
						}
					}
					result = true;
					} break;

				case "Unarmed":
					m_Hero.SetUnarmed(true);
					result = true;
					break;

				case "SlowSpeed":
					// Applied once per activation and added back in ClearEffect. Example: Value1
					// 20 lowers a factor of 1.0 to 0.8. For Brawl, the brawl speed is multiplied
					// by the whole new factor, not by the 20% change.
					if (m_bFirst) {
						if (m_Info.target == "Enemy") {
							SkillManager.Instance.EnemySlowFactor -= Value1/100.0f;
						}
						else if (m_Info.target == "Brawl") {
							SkillManager.Instance.BrawlSlowFactor -= Value1/100.0f;
							BrawlController.Instance.Speed = BrawlController.Instance.Speed * SkillManager.Instance.BrawlSlowFactor;
							BrawlController.Instance.Brawler.BrawlMasterEffect = true;
						}
					}
					result = true;
					break;

				case "Freezing":
                    if (m_bFirst) {
                        FreezingPoint(dir);
					}
					
					result = true;
					break;

				case "DeepImpact":
					if (m_bFirst) {
						DeepImpact();
					}

					result = true;
					break;

				case "Heal": {
					// On clients at or above VersionPoisonEnemy, a poisoned hero is only cleansed
					// and result stays false. In every branch the heal happens only when the
					// hero's life is not full, and it turns the target enemy into a Healer with 1
					// life.
					if( GameInfo.ClientVersion >= GameInfo.VersionPoisonEnemy)
					{
						// 나의 체력이 독화상[4.6버전으로 수정]상태이면
						if( PlayerInfo.Instance.IsPoisonHero)
						{
							// 상태 정화
							PlayerInfo.Instance.IsPoisonHero = false;
							
							EffectManager.Instance.SetEffectHeal(m_Hero.transform);
						}
						// 체력이 최대일때 회복문구 나타나지 않도록 수정
						else if (!GameManager.Instance.m_Hero.IsLifeFull)
						{
                            Enemy enemy = target as Enemy;
                            if (enemy != null)
                            {
                                enemy.EnemyType = Enemy.eEnemyType.Healer;
                                enemy.Life = 1.0f;
                            }

							result = true;
						}
					}
					else
					{
						if (!GameManager.Instance.m_Hero.IsLifeFull)
						{
                            Enemy enemy = target as Enemy;
                            if (enemy != null)
                            {
                                enemy.EnemyType = Enemy.eEnemyType.Healer;
                                enemy.Life = 1.0f;
                            }

							result = true;
						}
					}
					} break;

				case "Deflect": {
					Enemy enemy = target as Enemy;
					if (enemy != null) {
						// An empty target matches any enemy type. Random.Range with int bounds
						// returns 0 to 99, so a Value1 of 30 succeeds for 30 of the 100 outcomes.
						if(string.IsNullOrEmpty(m_Info.target)
							|| (enemy.EnemyType.ToString() == m_Info.target)
						  )
						{
							if (UnityEngine.Random.Range(0, 100) < Value1) {
								SoundManager.Instance.SoundPlay("deflect", -1);
								result = true;
							}
						}
					}
					} break;

				case "ThrowWeapon": {
					Weapon weapon = target as Weapon;
					// Marks a throwable weapon (type up to Staff) that is not already thrown. The
					// point factor is stored as a fraction: Value1 50 becomes 0.5.
					if (weapon != null && weapon.WeaponType <= Weapon.eWeaponType.Staff && !m_Hero.IsGlory && !weapon.m_bNormalThrowing) {
						weapon.m_bNormalThrowing = true;
						weapon.m_fNormalThrowPointFactor = Value1/100f;

						result = true;
					}
				} break;

                case "Knockback": {
					Enemy enemy = target as Enemy;
					// Fires only on an enemy with exactly 1 life and no thrown weapon, outside
					// bonus, brawl and TheOne. The hero moves to the enemy and attacks it, and the
					// iron-fist timers are started.
					if(    (enemy != null)
						&& (enemy.Life == 1)
						&& (enemy.HasThrowWeapon == false)
						&& !BonusManager.IsActive
						&& !BrawlController.Instance.IsActive
						&& !SpecialAttackManager.Instance.IsTheOneActive )
						{
						m_Hero.SetMove(enemy.Position, m_Hero.HeroSpeed, false);
						m_Hero.SetAttack(enemy);
						EffectManager.Instance.SetEffectIronfist(m_Hero.ThisTransform);
                        GameManager.Instance.IronFistMove = 3.0f;
						SkillManager.Instance.IronFistTime = 1.0f;
                            
						result = true;
					}					
				} break;
					
				case "SlowReaction":
					if (m_bFirst) {
						// The hit timer of each living enemy is set to 0.66 once. A green ghost of
						// the hero is spawned on every call and shifted by up to ±0.06 in x,
						// following m_fActiveTime.
						foreach (Unit unit in StreamManager.Instance.GetEnemyList()) {
							Enemy enemy = unit as Enemy;
							if (enemy != null && !enemy.IsDeath) {
								enemy.m_fHitTimerMax = 0.66f;
							}
						}
					}
					GameObject ghost = EffectManager.Instance.CreateGhost(m_Hero.GetRenderer, Color.green, 1.5f, true);
					Vector3 vPos = ghost.transform.position;
					vPos.x += Mathf.Sin(m_fActiveTime * 10) * 0.06f;
					ghost.transform.position = vPos;
					result = true;
					break;

				case "GreyOut":
					if (m_bFirst) {
						// 올그레이를 위해 스페션모드로 변경(?forceShow는 false로)
						GameManager.Instance.SetSpecialMode(true, false);
						EffectManager.Instance.SetGrayMode(true);
					}
					result = true;
					break;
	
				case "SlowAssault":
					// Applies nothing here; a true result only starts the active timer.
					result = true;
					break;

				case "Revival":
					// Rates are in percent, and the Drunken union bonus is added. Example: 30 + 10
					// gives a revival rate of 0.4.
					if (m_bFirst) {
						UIEffect.Instance.PlayRebirthUIAni(true);
						float fRevivalRate = Value1 + SkillManager.Instance.m_fRevivalAddRate;
						GameManager.Instance.StartRevival(fRevivalRate / 100.0f, false, true);
						result = true;
					}
					break;

				case "ClosestMoney":
					// Value2 is a percent bonus: 25 gives a factor of 1.25. ClearEffect restores a
					// length of 0 and a factor of 1.
					SkillManager.Instance.m_fClosestMoneyLength = Value1;
					SkillManager.Instance.m_fClosestMoneyFactor = 1.0f + Value2/100.0f;
					result = true;
					break;

				case "Vampire": {
					Enemy enemy = target as Enemy;
					// Heals only when the enemy's type name equals the target string exactly.
					if (enemy != null && enemy.EnemyType.ToString() == m_Info.target) {
						m_Hero.Heal(Value1, true);
						result = true;
					}
					} break;

				case "Seckilling": {
					Enemy enemy = target as Enemy;
					// result stays false even after a kill, so this action never sets m_bFirst or
					// runs the timer.
					if (CheckSecKilling(enemy)) {
						enemy.IsWeaken = true;
						enemy.GetHit(m_Hero);
					}
					} break;

				case "StunAttack": {
					Enemy enemy = target as Enemy;
					// Same as Seckilling: the stun is applied but result stays false.
					if (CheckStunAttack(enemy)) {
						enemy.CreateShockEffect();
						enemy.m_fHitTimerMax = 1.0f;
					}
					} break;

				case "KnockbackAttack": {
					Enemy enemy = target as Enemy;
					if (CheckKnockbackAttack(enemy)) {
						EffectManager.Instance.SetEffectIronfist(m_Hero.ThisTransform);
                        GameManager.Instance.IronFistMove = 3.0f;
						SkillManager.Instance.IronFistTime = 1.0f;
					}
					} break;

				case "FreezingTiger":
					// result is true even when the probability roll fails, so the timer runs on
					// every call.
					if (Util.CheckProbability(Value1)
						&& BrawlController.IsBrawling == false
						&& BonusManager.IsSetup == false
						&& BonusManager.IsActive == false 
						&& SpecialAttackManager.Instance.IsTheOneActive == false
						&& SpecialAttackManager.Instance.IsSmashActive == false
						&& GameManager.Instance.m_Hero.m_FatalityType != Character.eFatalityType.Assault) {

                        Enemy enemy = target as Enemy;
                        if (enemy != null)
                        {
                            Unit.eDirection dirTarget = enemy.HeroDistance > 0 ? Unit.eDirection.Right : Unit.eDirection.Left;
                            FreezingPoint(dirTarget);
                        }
					}
					result = true;
					break;

				case "Union":
					// UseUnion adds to passive stats but leaves result false.
					UseUnion();
					break;

				case "StatUp":
					// Each call adds Value1 to the stat again, so the bonus grows with every call.
					UsePassiveStat();
					result = true;
					break;

 				case "WeaponRate":
					SkillManager.Instance.m_fThrowWeaponRate = Value1;
					result = true;
					break;

 				case "Recall":
					// Runs on every call, not just the first, so each call creates a new effect.
					// Every non-magic skill is flagged, including this one if its owner item is
					// not magic.
					m_Effect = EffectManager.Instance.CreateEffect("Effect_SkillRecall", m_Hero.Position);
					m_Effect.transform.parent = m_Hero.ThisTransform;
						
					foreach (Skill skill in SkillManager.Instance.m_SkillList) {
						if (!skill.IsMagic) {
							skill.m_bRecall = true;	
						}
					}
					result = true;
					break;
					
 				case "Miracle":
					// Sets the override on every call. ClearEffect zeroes it for every skill whose
					// action is not Miracle.
					if (m_bFirst) {
						m_Effect = EffectManager.Instance.CreateEffect("Effect_SlowAssult", m_Hero.Position);
						m_Effect.transform.parent = m_Hero.ThisTransform;
					}

					foreach (Skill skill in SkillManager.Instance.m_SkillList) {
						if (!skill.IsMagic) {
							skill.m_MiracleTurn = (int)Value1;
						}
					}
					result = true;
					break;

 				case "Juggler":
					// Saves TopSpeed before scaling Speed by Value1. ClearEffect restores the
					// speed from the saved value.
					if (m_bFirst) {
						m_Effect = EffectManager.Instance.CreateEffect("Effect_Juggler", m_Hero.Position);
						m_Effect.transform.parent = m_Hero.ThisTransform;
						
						SkillManager.Instance.m_EnemyGenFactor = Value1;
                                
                        SkillManager.Instance.m_fSaveTopSpeed = StreamManager.Instance.TopSpeed;
                        StreamManager.Instance.Speed *= SkillManager.Instance.m_EnemyGenFactor;
					}
					result = true;
					break;

 				case "EarthQuake": {
					// UI, bar and loop sound are set up once. Every call then kills each living
					// unit in the closest list, but a weapon is killed only if it is attacking the
					// hero.
					if (m_bFirst) {
						m_Effect = EffectManager.Instance.CreateEffect("Effect_Earthquake", m_Hero.Position);
						UIEffect.Instance.SuperSkill_TouchButton(true);
						UITheOne.Instance.SetSkillBar(this);
						
						SoundManager.Instance.PlayLoopSingleSound("Earthquake_002");
					}
				
					m_Hero.m_AniController.SetSuperAnimation(3);
					
					bool isWeapon = true;
					foreach (Unit unit in GameManager.Instance.GetClosestList()) {
						isWeapon = (unit.IsWeapon) ? ((Weapon)unit).IsAttackHero : true;
						if (!unit.IsDeath && isWeapon) {
							unit.Life = 0;
							unit.IsSkillDeath = true;
							unit.GetHit();
							
							Enemy enemy = unit as Enemy;
							if (enemy != null) {
								enemy.DeepImpactDeath();
							}
						}
					}
					
					SoundManager.Instance.SoundPlay("Earthquake_001");
					TimeScaleManager.Instance.SetShake(0.5f, new Vector2(0.05f, 0.05f));
					result = true;
					} break;

 				case "Awaken":
					// Fills each non-magic skill's counter to its Turn, which makes all of them
					// IsActive at once.
					m_Effect = EffectManager.Instance.CreateEffect("Effect_Paradise", m_Hero.Position);
					m_Effect.transform.parent = m_Hero.ThisTransform;
					foreach (Skill skill in SkillManager.Instance.m_SkillList) {
						if (!skill.IsMagic) {
							skill.m_iActive = skill.Turn;
						}
					}
					result = true;
					break;

				case "OutsideKill": {
					if (m_bFirst) {
						m_Effect = EffectManager.Instance.CreateEffect("Effect_SwordHell", m_Hero.Position);
						m_Effect.transform.parent = m_Hero.ThisTransform;
					}
					
					List<Unit> closetList = GameManager.Instance.GetClosestList();
					bool isWeapon = true;
					// Kills living enemies and hero-attacking weapons that lie in a ring between
					// 2.8 and 5.4 units from the hero, checked on every call.
					foreach (Unit unit in StreamManager.Instance.GetEnemyList()) {
						isWeapon = (unit.IsWeapon) ? ((Weapon)unit).IsAttackHero : true;
						if (!unit.IsDeath && isWeapon && Util.Abs(unit.HeroDistance) < 5.4f && Util.Abs(unit.HeroDistance) > 2.8f ) {
							unit.Life = 0;
							unit.IsSkillDeath = true;
							unit.GetHit();
							
							Enemy enemy = unit as Enemy;
							if (enemy != null) {
								enemy.DeepImpactDeath();
							}
						}
					}
					result = true;
					} break;

					case "RegenHP":
					// Heals Value1 per second, scaled by frame time. The effect shows each time 3
					// seconds pass without interruption, and m_HealStop restarts that count.
					if (!m_Hero.IsLifeFull) {
						bool bEffect = false;
						m_fActiveTime += Time.deltaTime;
						if (m_Hero.m_HealStop) {
							m_fActiveTime = 0.0f;
							m_Hero.m_HealStop = false;
						}
						if (m_fActiveTime > 3.0f) {
							m_fActiveTime = 0.0f;
							bEffect = true;
						}
						m_Hero.Heal(Time.deltaTime * Value1, bEffect);
					}
					result = true;
					break;

 				case "ImpactGold":
					if (m_bFirst) {
						SkillManager.Instance.m_iImpactGold += (int)Value1;
					}
					result = true;
					break;

 				case "BrawlGold":
					if (m_bFirst) {
						SkillManager.Instance.m_iBrawlGold += (int)Value1;
					}
					result = true;
					break;

 				case "ComboBonus":
					if (GameManager.Instance.m_iComboCount >= (int)(Value2 - 1)) {
						RewardManager.Instance.AddBonusFactor(Value1/100.0f);
					}
				result = true;
				break;

 				case "BonusKill":
					if (m_bFirst) {
						SkillManager.Instance.m_bThrowMoreKillRate += Value1;
					}
					result = true;
					break;

 				case "TurnDown":
					if (m_bFirst) {
						foreach (int myqItemID in PlayerInfo.Instance.m_EquipedMystiques) {
							if (ItemManager.m_Mystiques[myqItemID].m_Info.classType == Info.target) {
								foreach (Skill skill in ItemManager.m_Mystiques[myqItemID].m_AbilityList) {
									skill.m_iActiveMax = Mathf.Max(5, skill.ValueTurn - (int)Value1);
								}
							}
						}
					}
					result = true;
					break;

 				case "StunRecover": {
					Enemy enemy = target as Enemy;
					if (enemy != null) {
						if (GameManager.Instance.m_IsShock || (enemy.IsHit && SkillManager.Instance.CheckOccupied("SlowReaction"))) {
							m_Hero.Heal(Value1, true);
							result = true;
						}
					}
					} break;

 				case "IncreaseTime":
					if (m_bFirst) {
						foreach (Skill skill in SkillManager.Instance.m_SkillList) {
							if (skill.Action == m_Info.target) {
								skill.m_fActiveTimeMax += Value1;
							}
						}
					}
					result = true;
					break;

				case "StayHeal":
					// Heals in whole-second steps. Example: at 2.3 seconds, Count is 2, the heal
					// is 2*Value1 and 0.3 seconds carry over. result is true only on frames where
					// a step fires.
					if (!m_Hero.IsLifeFull) {
						m_fActiveTime += Time.deltaTime;
						if (m_Hero.m_HealStop) {
							m_fActiveTime = 0.0f;
							m_Hero.m_HealStop = false;
						}
						if (m_fActiveTime > 1.0f) {
							int Count = (int)m_fActiveTime;
							m_fActiveTime -= Count;
							m_Hero.Heal(Count * Value1, true);
							result = true;
						}
					}
					break;

				case "Thorns":
					// Only starts the iron-fist timers when the roll passes outside bonus, assault
					// fatality and TheOne.
					if (Util.CheckProbability(Value1)
						&& BonusManager.IsActive == false 
						&& GameManager.Instance.m_Hero.m_FatalityType != Character.eFatalityType.Assault
						&& SpecialAttackManager.Instance.IsTheOneActive == false)
					{
						GameManager.Instance.IronFistMove = 3.0f;
						SkillManager.Instance.IronFistTime = 1.0f;
						result = true;
					}
					break;

 				case "StylePoint":
					// Adds to the factor on every call whose attack style matches, and leaves
					// result false.
					if (m_Hero.AttackStyle.ToString() == m_Info.target) {
						SkillManager.Instance.m_PassiveStat.m_fPointFactor += Value1/100.0f;
					}
					break;

 				case "StyleMoney":
					if (m_Hero.AttackStyle.ToString() == m_Info.target) {
						SkillManager.Instance.m_PassiveStat.m_fMoneyFactor += Value1/100.0f;
					}
					break;

				case "Blizzard":
					if (m_bFirst) {
						BlizzardActive();
					}
					result = true;
					break;

				case "Avatar":
					// Setup runs once. The leaf effect is refreshed on every call with Value1
					// truncated to a count.
					if (m_bFirst) {
						AvatarPoint();
					}
					EffectManager.Instance.SetEffectAvatar(m_Hero.Position, (int)Value1);
					result = true;
					break;

 				case "HaveSmash":
					// These Have* actions keep the largest value over all skills: skills with 20
					// and 35 leave 0.35. result stays false.
					SkillManager.Instance.m_bHaveSmash = true;
					if (SkillManager.Instance.m_fSmashPointFactor < (Value1/100.0f))
						SkillManager.Instance.m_fSmashPointFactor = Value1/100.0f;
					break;

 				case "HaveFatality":
					SkillManager.Instance.m_bHaveFatality = true;
					if (SkillManager.Instance.m_fFatalityPointFactor < (Value1/100.0f))
						SkillManager.Instance.m_fFatalityPointFactor = Value1/100.0f;
					break;

 				case "HaveLastHit":
					SkillManager.Instance.m_bHaveLastHit = true;
					if (SkillManager.Instance.m_fLastHitPointFactor < (Value1/100.0f))
						SkillManager.Instance.m_fLastHitPointFactor = Value1/100.0f;
					break;

 				case "HavePickWeapon":
					SkillManager.Instance.m_bHavePickWeapon = true;
					if (SkillManager.Instance.m_iPickWeaponPoint < (int)Value1)
						SkillManager.Instance.m_iPickWeaponPoint = (int)Value1;
					break;

				case "Berserk":
					// Turns on fast auto-play and attaches a purple aura effect. ClearEffect turns
					// auto-play off again.
					if (m_bFirst) {
						AutoPlayer.Instance.m_bAutoPlayMode = true;
						AutoPlayer.Instance.m_autoPlayResponseTime = 0.1f;
						
						m_Effect = EffectManager.Instance.CreateEffect("Effect_Aura_Purpple");
						m_Effect.transform.parent = m_Hero.ThisTransform;
						m_Effect.transform.localPosition = new Vector3(0, 0.7f, 0);
						m_Effect.transform.localScale = Vector3.one;
						SoundManager.Instance.SoundPlay("Berserk");
					}
					result = true;
					break;
					
				case "Berserk_Death":
					if (m_bFirst) {
						float fBerserkLength = 0.0f;
						// Below VersionBajiQuan, the berserk length stays 0.
						if( GameInfo.ClientVersion >= GameInfo.VersionBajiQuan )
						{
							fBerserkLength = Value1;
							
							// 카포에라 마스터리 사용시 서리마법사 증가시간 하림마법사의 아티팩트 지속시간 증가량 중복 증가
							if( m_Hero.AttackStyle == Character.eStyle.Capoeira )
							{
								// With Capoeira, the Value1 of each Berserk_Artifact skill is
								// added to the length. SkipFirstUsing on those skills stops them
								// from starting a second berserk.
								foreach (Skill skill in SkillManager.Instance.m_SkillList) 
								{
									if (skill.Action == "Berserk_Artifact") 
									{
										fBerserkLength += skill.Value1;
										skill.SkipFirstUsing();
									}
								}
							}
							
							Debug.Log("Berserk_Death : " + fBerserkLength);
						}
						
						AutoPlayer.Instance.m_bAutoPlayMode = true;
						AutoPlayer.Instance.m_autoPlayResponseTime = 0.1f;
						
						m_Effect = EffectManager.Instance.CreateEffect("Effect_Aura_Purpple");
						m_Effect.transform.parent = m_Hero.ThisTransform;
						m_Effect.transform.localPosition = new Vector3(0, 0.7f, 0);
						m_Effect.transform.localScale = Vector3.one;
						
						EffectManager.Instance.CreateEffect("Effect_Wind", m_Hero.ThisTransform.position);
						SoundManager.Instance.SoundPlay("Capoeira_Reboot");
						GameManager.Instance.StartBerserk(fBerserkLength, m_Effect);
						result = true;
					}
					break;
					
				case "Berserk_Artifact":
					if (m_bFirst) {
						// Adds up Value1 over every Berserk_Artifact skill, and with Capoeira over
						// every Berserk_Death skill too. Example: 5 + 8 = 13. This skill is in the
						// loop, so its own m_bFirst is already false at the step after the switch,
						// and no fly-in or sound plays for it.
						float fBerserkLength = 0.0f;
						if( m_Hero.AttackStyle == Character.eStyle.Capoeira )
						{
							// 작은 폭풍의 정령 사용시 마녀의 작은 목걸이 증가시간 하림 마법사의 아티팩트 지속시간량 중복 증가
							foreach (Skill skill in SkillManager.Instance.m_SkillList) 
							{
								if (skill.Action == "Berserk_Death") 
								{
									fBerserkLength += skill.Value1;
									skill.SkipFirstUsing();
								}
							}
						}
						
						// 하림 마법사의 아티팩트
						foreach (Skill skill in SkillManager.Instance.m_SkillList) 
						{
							if (skill.Action == "Berserk_Artifact") 
							{
								fBerserkLength += skill.Value1;
								skill.SkipFirstUsing();
							}
						}
						
						Debug.Log("Berserk_Artifact : " + fBerserkLength);
						
						AutoPlayer.Instance.m_bAutoPlayMode = true;
						AutoPlayer.Instance.m_autoPlayResponseTime = 0.1f;
						
						m_Effect = EffectManager.Instance.CreateEffect("Effect_Aura_Purpple");
						m_Effect.transform.parent = m_Hero.ThisTransform;
						m_Effect.transform.localPosition = new Vector3(0, 0.7f, 0);
						m_Effect.transform.localScale = Vector3.one;
						
						EffectManager.Instance.CreateEffect("Effect_Wind", m_Hero.ThisTransform.position);
						SoundManager.Instance.SoundPlay("Capoeira_Reboot");
						GameManager.Instance.StartBerserk(fBerserkLength, m_Effect);
						result = true;
					}
					break;
					
				case "Guillotine":
					// The first call sets up the effect and UI. Later calls restart every
					// animation on the effect from time 0 and replay the sound.
					if (m_bFirst) {
						GameManager.Instance.StartEnemyRunawaySetup();
						m_Effect = EffectManager.Instance.CreateEffect("Effect_Guilloutine", m_Hero.Position);
						UIEffect.Instance.SuperSkill_TouchButton(true);
						UITheOne.Instance.SetSkillBar(this);
						
						SoundManager.Instance.SoundPlay("Guillotine_002");
					}
					else {
						if (m_Effect != null) {
							Animation[] ani = m_Effect.GetComponentsInChildren<Animation>();
							foreach (Animation a in ani) {
								a.Stop();
								m_Effect.SampleAnimation(a.clip, 0.0f);
								a.Play();
							}
						}
						SoundManager.Instance.SoundPlay("Guillotine_002");
						m_Hero.m_AniController.SetSuperAnimation(5);
					}

					result = true;
					break;
			}

			// The fly-in text and skill sound play only on the first success, and never for
			// Passive skills. The timer then advances on every success.
			if (result) {
				if (m_bFirst) {
					m_bFirst = false;

					if (m_ActiveType != eActiveType.Passive) {
						UIFlyIn.Instance.Fly_In_Skills(Locale.Get(Info.name));
						SoundManager.Instance.SkillSoundPlay(Info.sound);
					}
				}

				CheckActiveTime();
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Ends the skill once elapsed time passes the duration. A skill whose m_iActiveMax is 0 is
	/// never ended here and keeps running until something calls Clear.
	/// </summary>
	public void CheckActiveTime() {
		m_fActiveTime += Time.deltaTime;
		if (m_fActiveTime > m_fActiveTimeMax && m_iActiveMax != 0) {
			Clear();
		}
	}

	/// <summary>
	/// Reverses only the changes made by a first Use; while m_bFirst is still true there is nothing
	/// to undo. Reversals use the current Value1, which matches the amount applied as long as the
	/// level is unchanged. m_bFirst is set back to true at the end.
	/// </summary>
	private void ClearEffect() {
		m_bRecall = false;
		if (m_Effect != null) {
			if (m_Effect.activeSelf) {
		 		EffectManager.Instance.DestroyEffect(m_Effect);
			}
			m_Effect = null;
		}
		if (!m_bFirst) {
			switch (m_Info.action) {
				case "Range":
					BackgroundManager.Instance.SetLightUpEffect(false, 0);
					EffectManager.Instance.SetEffectLightUp(false);
					break;

				case "Unarmed":
					m_Hero.SetUnarmed(false);
					break;

				case "SlowSpeed":
					if (m_Info.target == "Enemy") {
						SkillManager.Instance.EnemySlowFactor += Value1/100.0f;
					}
					else if (m_Info.target == "Brawl") {
						SkillManager.Instance.BrawlSlowFactor += Value1/100.0f;
					}
					break;

				case "SlowReaction":
					StreamManager.Instance.UpdateReactionFactor();

					foreach (Unit unit in StreamManager.Instance.GetEnemyList()) {
						Enemy enemy = unit as Enemy;
						if (enemy != null && !enemy.IsDeath) {
							enemy.m_fHitTimerMax = StreamManager.Instance.m_fReactionFactor;
						}
					}
					break;

				case "GreyOut":
					// 스페셜모드 off
					GameManager.Instance.SetSpecialMode(false, true);
					EffectManager.Instance.SetGrayMode(false);
					break;

				case "ClosestMoney":
					SkillManager.Instance.m_fClosestMoneyLength = 0.0f;
					SkillManager.Instance.m_fClosestMoneyFactor = 1.0f;
					break;

 				case "WeaponRate":
					SkillManager.Instance.m_fThrowWeaponRate = 1.0f;
					break;

				case "Miracle":
					foreach (Skill skill in SkillManager.Instance.m_SkillList) {
						if (skill.Action != "Miracle") {
							skill.m_MiracleTurn = 0;
						}
					}
					break;

				case "Juggler":
					StreamManager.Instance.TopSpeed = SkillManager.Instance.m_fSaveTopSpeed;
					// Speed goes back to the saved top speed only during a bonus stage; otherwise
					// it drops to 0.
					StreamManager.Instance.Speed = BonusManager.IsActive ? SkillManager.Instance.m_fSaveTopSpeed : 0.0f;
				
					SkillManager.Instance.m_EnemyGenFactor = 1.0f;
					break;

				case "EarthQuake":
					UITheOne.Instance.SetTheOneProgress_Bar(false);
					UIEffect.Instance.SuperSkill_TouchButton(false);
					SoundManager.Instance.SetPlayLoop(false, "Earthquake_002");
					break;

 				case "ImpactGold":
					SkillManager.Instance.m_iImpactGold -= (int)Value1;
					break;

 				case "BrawlGold":
					SkillManager.Instance.m_iBrawlGold -= (int)Value1;
					break;

				case "Blizzard":
					// 눈보라 종료 사운드 추가
					SoundManager.Instance.SetPlayLoop(false, "Blizzard");

					BlizzardClear();
					m_Hero.m_AniController.SetSuperAnimationStop();
					break;
					
				case "Avatar":
					AvatarClear();
					break;

					case "Berserk":
					AutoPlayer.Instance.m_bAutoPlayMode = false;
					GameManager.Instance.StartEnemyRunawaySetup();
					m_Hero.m_AniController.SetSuperAnimationStop();
					UITheOne.Instance.SetTheOneProgress_Bar(false);
					break;

				case "Berserk_Death":
					AutoPlayer.Instance.m_bAutoPlayMode = false;
					GameManager.Instance.StartEnemyRunawaySetup();
					m_Hero.m_AniController.SetSuperAnimationStop();
					UITheOne.Instance.SetTheOneProgress_Bar(false);
					UIEffect.Instance.ResetBerserkUI();
					m_Hero.m_CapoeiraBerserk = false;
					break;

				case "Berserk_Artifact":
					AutoPlayer.Instance.m_bAutoPlayMode = false;
					GameManager.Instance.StartEnemyRunawaySetup();
					m_Hero.m_AniController.SetSuperAnimationStop();
					UITheOne.Instance.SetTheOneProgress_Bar(false);
					UIEffect.Instance.ResetBerserkUI();
					m_Hero.m_CapoeiraBerserk = false;
					break;

				case "Guillotine":
					UITheOne.Instance.SetTheOneProgress_Bar(false);
					UIEffect.Instance.SuperSkill_TouchButton(false);
					GameManager.Instance.StartEnemyRunawaySetup();
					StreamManager.Instance.SetStreamAttackDelay(0.5f);
					m_Hero.m_AniController.SetSuperAnimationStop();
					break;

				case "IncreaseTime":
					// Takes the added duration back off each skill whose action matches the
					// target.
					foreach (Skill skill in SkillManager.Instance.m_SkillList) {
						if (skill.Action == m_Info.target) {
							skill.m_fActiveTimeMax -= Value1;
						}
					}
					break;
					
				case "Revival":
					UIEffect.Instance.PlayRebirthUIAni(false);
					break;
					
				default:
					break;
			}
		}
		m_bFirst = true;
	}
	
	/// <summary>
	/// Restores the stream speed saved in AvatarPoint, resets the enemy generation factor and hides
	/// the leaf-storm UI.
	/// </summary>
	public void AvatarClear() {
		StreamManager.Instance.TopSpeed = SkillManager.Instance.m_fSaveTopSpeed;
		StreamManager.Instance.Speed = BonusManager.IsActive ? SkillManager.Instance.m_fSaveTopSpeed:0.0f;
		SkillManager.Instance.m_EnemyGenFactor = 1.0f;
		
		EffectManager.Instance.ClearEffectLeafStorm();
		UIEffect.Instance.SuperSkill_TouchButton(false);
		UITheOne.Instance.SetTheOneProgress_Bar(false);
	}
	
	/// <summary>
	/// Undoes BlizzardActive: restarts the stream, restores the saved speed, clears the
	/// freeze-death list and sets enemies back to walking.
	/// </summary>
	public void BlizzardClear() {
		UITheOne.Instance.SetTheOneProgress_Bar(false);
		
		EffectManager.Instance.ClearEffectBlizzard(m_Hero.Position);
		GameManager.Instance.SetStreamStop(false);
		
		StreamManager.Instance.m_IsSkillRunIdle = false;
		StreamManager.Instance.TopSpeed = SkillManager.Instance.m_fSaveTopSpeed;
		StreamManager.Instance.Speed = BonusManager.IsActive ? SkillManager.Instance.m_fSaveTopSpeed:0.0f;
		DropObjManager.Instance.ClearFreezDeathList();
		StreamManager.Instance.SetStreamEnemyIdle(Character.eIdleType.Walk);
 	}

	/// <summary>
	/// With bInit, the limits are recomputed from the level, which discards TurnDown and
	/// IncreaseTime changes on this skill. Without bInit, Passive and Death skills skip
	/// ClearEffect, so their first-use changes carry over into the next cycle.
	/// </summary>
	public void Clear(bool bInit = false) {
		if (bInit) {
			m_iActiveMax = ValueTurn;
			m_fActiveTimeMax = ValueTime;
		}
		// A recalled skill restarts fully charged: m_iActive = Turn, so IsActive stays true.
		m_iActive = (bInit || !m_bRecall) ? 0 : Turn;
		m_fActiveTime = 0;

		if (bInit || (m_Info.activeType != "Passive" && m_Info.activeType != "Death")) {
			ClearEffect();
		}
	}
	
	/// <summary>
	/// Only an active skill is cleared; a skill that is still charging keeps its turn count.
	/// </summary>
	public void Cancel() {
		if (IsActive) {
			Clear();
		}
	}

	/// <summary>
	/// Lets another skill mark this one as already started. Its one-time setup is then skipped, but
	/// ClearEffect will still run its teardown.
	/// </summary>
	public void SkipFirstUsing() {
		m_bFirst = false;
	}

	/// <summary>
	/// Most targets are percentages and are divided by 100. HP, MystiqueHeal and MissDelay add the
	/// raw Value1. HP is skipped while the hero is poisoned. An unknown target changes nothing.
	/// </summary>
	private void UsePassiveStat() {

		switch (m_Info.target) {
			case "HP":
				if(!PlayerInfo.Instance.IsPoisonHero)
				{
					SkillManager.Instance.m_PassiveStat.m_fLife			+= Value1;
				}
				break;

			case "DEF":
				SkillManager.Instance.m_PassiveStat.m_fDef			+= Value1/100.0f;
				break;

			case "Dodge":
				SkillManager.Instance.m_PassiveStat.m_fDodge		+= Value1/100.0f;
				break;

			case "Point":
				SkillManager.Instance.m_PassiveStat.m_fPointFactor  += Value1/100.0f;
				break;

			case "Money":
				SkillManager.Instance.m_PassiveStat.m_fMoneyFactor  += Value1/100.0f;
				break;

			case "Exp":
				SkillManager.Instance.m_PassiveStat.m_fExpFactor  	+= Value1/100.0f;
				break;

			case "Heal":
				SkillManager.Instance.m_PassiveStat.m_fHealFactor  += Value1/100.0f;
				break;

			case "Fever":
				SkillManager.Instance.m_PassiveStat.m_fTimeFactor	+= Value1/100.0f;
				break;

			case "WeaponUsePoint":
				SkillManager.Instance.m_PassiveStat.m_fWeaponUsePoint += Value1/100.0f;
				break;

			case "MystiqueHeal":
				SkillManager.Instance.m_PassiveStat.m_fMystiqueHeal += Value1;
				break;

			case "FreeheatPoint":
				SkillManager.Instance.m_PassiveStat.m_fFreeheatPointFactor += Value1/100.0f;
				break;

			case "BallUsePoint":
				SkillManager.Instance.m_PassiveStat.m_fBallUsePoint += Value1/100.0f;
				break;

			case "TheOneGage":
				SkillManager.Instance.m_PassiveStat.m_fTheOneGageFactor += Value1/100.0f;
				break;

			case "FistPoint":
				SkillManager.Instance.m_PassiveStat.m_fFistPoint += Value1/100.0f;
				break;
				
			case "GreyPoint":
				SkillManager.Instance.m_PassiveStat.m_fGreyPointFactor += Value1/100.0f;
				break;

			case "GreyMoney":
				SkillManager.Instance.m_PassiveStat.m_fGreyMoneyFactor += Value1/100.0f;
				break;
						
			case "MissDelay":
				SkillManager.Instance.m_PassiveStat.m_fMissDelay += Value1;
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// Applies the same kill rule as EarthQuake to the closest list: living units, and weapons only
	/// if they attack the hero.
	/// </summary>
	private void KillClosestList() {
		bool isWeapon = true;
		foreach (Unit unit in GameManager.Instance.GetClosestList()) {
			isWeapon = (unit.IsWeapon) ? ((Weapon)unit).IsAttackHero : true;
			if (!unit.IsDeath && isWeapon) {
				unit.Life = 0;
				unit.IsSkillDeath = true;
				unit.GetHit();

				Enemy enemy = unit as Enemy;
				if (enemy != null) {
					enemy.DeepImpactDeath();
				}
			}
		}		
	}

	/// <summary>
	/// Saves TopSpeed before setting the generation factor, so AvatarClear can restore it.
	/// </summary>
	private void AvatarPoint() {
		SkillManager.Instance.m_EnemyGenFactor = Value1;
		SkillManager.Instance.m_fSaveTopSpeed = StreamManager.Instance.TopSpeed;
		EffectManager.Instance.SetEffectLeafStormAvatar(m_Hero.Position);
		UIEffect.Instance.SuperSkill_TouchButton(true);
		UITheOne.Instance.SetSkillBar(this);
		
		m_Hero.m_AniController.SetSuperAnimation(2);
	}
	
	/// <summary>
	/// Scales the speed from the saved top speed. Example: TopSpeed 4 and Value1 0.5 give 2.
	/// </summary>
	private void BlizzardActive() {
		// 스피드가 0이될시 timescalemanager의 speed값을 0으로 더이상 slow효과를
		// 줄수없게 만듦으로 초기화 시켜줌
		TimeScaleManager.Instance.TimeSlowEnd();
		
		EffectManager.Instance.SetEffectBlizzard(m_Hero.Position);
		SkillManager.Instance.m_fSaveTopSpeed = StreamManager.Instance.TopSpeed;
		
		GameManager.Instance.SetStreamStop(true);
		StreamManager.Instance.m_IsSkillRunIdle = true;
		StreamManager.Instance.Speed = StreamManager.Instance.TopSpeed * Value1;
		GameManager.Instance.StartEnemyRunawaySetup();
		
		UITheOne.Instance.SetSkillBar(this);
		
		m_Hero.m_AniController.SetSuperAnimation(4);
		StreamManager.Instance.SetStreamEnemyIdle(Character.eIdleType.Run);
		
		// 눈보라 사운드 추가
		SoundManager.Instance.PlayLoopSingleSound("Blizzard");
	}

	/// <summary>
	/// Faces the hero toward dir first, so the effect's rotation follows the flip. The particle
	/// start rotation is in radians, so a 180° flip becomes π.
	/// </summary>
	private void FreezingPoint(Unit.eDirection dir) {
		m_Hero.Flip(dir, true);
		m_Hero.m_AniController.SetSuperAnimation(0);
		
		GameObject FreezeEffect = EffectManager.Instance.CreateEffect("Effect_Frozen", m_Hero.Position, m_Hero.FlipTaget.rotation);
		ParticleSystem FreezeParticle = FreezeEffect.GetComponentInChildren<ParticleSystem>();
		FreezeParticle.startRotation = ((m_Hero.FlipTaget.eulerAngles.y) *Mathf.Deg2Rad);
		SpriteRenderer FreezeRenderer = FreezeEffect.GetComponentInChildren<SpriteRenderer>();
		FreezeRenderer.transform.rotation = Quaternion.Euler(0, m_Hero.FlipTaget.eulerAngles.y, 0);
		
		SoundManager.Instance.SoundPlay("ice_cast");

		SkillManager.Instance.IsSuper = true;
	}

	/// <summary>
	/// Plays super animation 1 with a particle burst, a camera zoom and a sound, and sets
	/// SkillManager.IsSuper.
	/// </summary>
	private void DeepImpact() {
		m_Hero.m_AniController.SetSuperAnimation(1);
		
		EffectManager.Instance.CreateEffect("Effect_DeepImpact_Particle", m_Hero.Position);
		TimeScaleManager.Instance.SetZoomEffect(true, 0.0f, 6.0f);
		SoundManager.Instance.SoundPlay("super");

		SkillManager.Instance.IsSuper = true;
	}

	/// <summary>
	/// Only Union skills can pass. Mantis and Drunken need at least one equipped mystique of each
	/// class: Physical, Illusion and Weapon. Any other target needs one equipped mystique whose
	/// class equals the target.
	/// </summary>
	public bool CheckUnion() {
		if (Action == "Union") {
			if (m_Info.target == "Mantis" || m_Info.target == "Drunken") {
				bool bPhysical = false;
				bool bIllusion = false;
				bool bWeapon = false;

				foreach (int myqItemID in PlayerInfo.Instance.m_EquipedMystiques) {
					Item myq = ItemManager.m_Mystiques[myqItemID];
					if (myq.m_Info.classType == "Physical") {
						bPhysical = true;
					}
					else if (myq.m_Info.classType == "Illusion") {
						bIllusion = true;
					}
					else if (myq.m_Info.classType == "Weapon") {
						bWeapon = true;
					}
				}

				if (bPhysical && bIllusion && bWeapon) {
					return true;
				}
			}
			else {
				foreach (int myqItemID in PlayerInfo.Instance.m_EquipedMystiques) {
					Item myq = ItemManager.m_Mystiques[myqItemID];
					if (myq.m_Info.classType == m_Info.target) {
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Every target except Drunken adds its bonus on each call while the union holds. Drunken sets
	/// its rate instead of adding to it, so the rate falls back to 0 when the union breaks.
	/// </summary>
	private void UseUnion() {
		bool bUnion = CheckUnion();

		switch (m_Info.target) {
			case "Mantis":
				if (bUnion) {
					SkillManager.Instance.m_PassiveStat.m_fDodge += Value1/100.0f;
				}
				break;

			case "Drunken":
				SkillManager.Instance.m_fRevivalAddRate = bUnion ? Value1 : 0.0f;
				break;

			case "Weapon":
				if (bUnion) {
					SkillManager.Instance.m_PassiveStat.m_fPointFactor += Value1/100.0f;
				}
				break;

			case "Illusion":	// %, DODGE up
				if (bUnion) {
					SkillManager.Instance.m_PassiveStat.m_fPointFactor += Value1/100.0f;
					SkillManager.Instance.m_PassiveStat.m_fDodge += Value2/100.0f;
				}
				break;

			case "Physical":
				if (bUnion) {
					SkillManager.Instance.m_PassiveStat.m_fPointFactor += Value1/100.0f;
					SkillManager.Instance.m_PassiveStat.m_fDef += Value2/100.0f;
				}
				break;
		}
	}

	/// <summary>
	/// All blocking states are checked before the probability roll, so the roll happens only when
	/// the kill could be applied.
	/// </summary>
	private bool CheckSecKilling(Enemy enemy) {
		return enemy != null
			&& !enemy.IsDeath
			&& !BrawlController.Instance.IsActive
			&& !BossManager.IsActive
			&& !SpecialAttackManager.Instance.IsTheOneActive
			&& !BonusManager.IsActive
			&& Util.CheckProbability(Value1);
	}

	/// <summary>
	/// Only enemies of the target type that still have more than 1 life can be stunned.
	/// </summary>
	private bool CheckStunAttack(Enemy enemy) {
		return enemy != null
			&& !enemy.IsDeath
			&& (enemy.EnemyType.ToString() == m_Info.target)
			&& enemy.Life > 1
			&& !BrawlController.Instance.IsActive
			&& !SpecialAttackManager.Instance.IsTheOneActive
			&& !BonusManager.IsActive
			&& Util.CheckProbability(Value1);
	}

	/// <summary>
	/// Needs a hero who is unarmed, or who holds an unthrown weapon whose type comes before Ball in
	/// enum order. Brawlers and enemies carrying thrown weapons are excluded.
	/// </summary>
	private bool CheckKnockbackAttack(Enemy enemy) {
		return enemy != null
			&& (enemy.HasThrowWeapon == false)
			&& !enemy.IsBrawler
			&& !BonusManager.IsActive
			&& !BrawlController.Instance.IsActive
			&& !SpecialAttackManager.Instance.IsTheOneActive
			&& (m_Hero.CurWeapon == null || (m_Hero.CurWeapon.WeaponType < Weapon.eWeaponType.Ball && !m_Hero.CurWeapon.m_bNormalThrowing))
			&& Util.CheckProbability(Value1);
	}
}
