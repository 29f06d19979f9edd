/*
 * Holds the equipped skill list and the shared combat modifiers that skills and other systems read
 * and write. Start sets the singleton and, if the player is logged in, builds an empty list. Until
 * then the list is null, and most methods loop over it without a null check. Each frame every
 * skill is ticked and the iron fist timer counts down. Game events call CheckAndActive to fire
 * skills of a given trigger type, and CalculatePassiveStat rebuilds passive stats from passive
 * skills and the stance enchant tables.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillManager : MonoBehaviour
{
	public static SkillManager Instance = null;

	public List<Skill> m_SkillList = null;

	public PlayerInfo.StatInfo m_PassiveStat = new PlayerInfo.StatInfo();

	private float m_fEnemySlowFactor = 1f;
	public float EnemySlowFactor { get { return m_fEnemySlowFactor; } set { m_fEnemySlowFactor = value; } }
	
	private float m_fBrawlSlowFactor = 1f;
	public float BrawlSlowFactor { get { return m_fBrawlSlowFactor; } set { m_fBrawlSlowFactor = value; } }
	
	private bool m_bSuper = false;
	public bool IsSuper { get { return m_bSuper; } set { m_bSuper = value; } }

	private bool m_bSuperEnemyStop = false;
	public bool IsSuperEnemyStop { get { return m_bSuperEnemyStop; } set { m_bSuperEnemyStop = value; } }
	
	private float m_fIronFistTime = 0f;
	public float IronFistTime { get { return m_fIronFistTime; } set { m_fIronFistTime = value; } }

	public float m_fClosestMoneyLength = 0f; // 가장 가까운 금화의 현재 거리
	public float m_fClosestMoneyFactor = 1f; // 가장 가까운 금화의 거리에 비례하여 금화이동속도 증가요인

	public float m_fThrowWeaponRate = 1f;

	public float m_fSaveTopSpeed = 0f;

	public int m_iImpactGold = 0;

	public int m_iBrawlGold = 0;

	public float m_bThrowMoreKillRate = 0;

	public float m_fRevivalAddRate = 0;

	public float m_EnemyGenFactor = 1f; // DeadNumMob 에 비례해서 증가되는 비율

	public bool m_bSkillUse = true; // 스킬 사용 가능 여부

	// 기여도 기반 능력치
	public bool m_bHaveSmash = false;
	public float m_fSmashPointFactor; // 스매쉬 포인트 증가
	public bool m_bHaveFatality = false;	// 페이탈리티 포인트 증가
	public float m_fFatalityPointFactor;
	public bool m_bHaveLastHit = false;	// 라스트힛 포인트 증가능력
	public bool m_bHaveLastHitPoison = false;
	public float m_fLastHitPointFactor;
	public bool m_bHavePickWeapon = false;
	public int m_iPickWeaponPoint;

	void Start() 
	{
		Instance = this;

		if(PlayerInfo.Instance.m_bIsLogined)
		{
	        Load();
		}
	}
	
	void Update()
	{
		if(m_SkillList != null)
		{
			foreach(var skill in m_SkillList)
			{
				skill.Update();
			}

			// Counted down in unscaled time and held at zero, and only while the list exists.
			if(m_fIronFistTime > 0)
			{
				m_fIronFistTime -= Time.unscaledDeltaTime;
				if(m_fIronFistTime < 0)
				{
					m_fIronFistTime = 0;
				}
			}
		}
	}
	
	//--
	public static void Load()
	{
		// Static, but it works on the singleton, so Start must have set Instance first.
		Instance.m_SkillList = new List<Skill>();
		ItemManager.CreateInven();
	}
	
	public static bool IsLoaded()
	{
		// The manager counts as loaded once its list exists, even an empty one.
		return Instance.m_SkillList != null;
	}

	public void EquipSkill(Skill skill)
	{
		// Duplicates are ignored.
		if(m_SkillList.Contains(skill) == false)
		{
			m_SkillList.Add(skill);
		}
	}
	
	public void UnequipSkill(Skill skill)
	{
		if(m_SkillList.Contains(skill))
		{
			// The skill's state is cleared before it leaves the list.
			skill.Clear();
			
			m_SkillList.Remove(skill);
		}
	}
	
	public void AddActiveCount()
	{
		foreach(var skill in m_SkillList)
		{
			skill.AddTurn();
		}
	}

	public bool CheckAndActive(Skill.eActiveType eType, Unit target = null, Unit.eDirection dir = Unit.eDirection.None)
	{
		bool bActive = false;

		// While the game mode hides skills or a bonus round is active, no skills fire, except for
		// the Death and BonusScore triggers, which are always checked.
		if((!GameMode.IsHideSkill && !BonusManager.IsActive) || eType == Skill.eActiveType.Death || eType == Skill.eActiveType.BonusScore)
		{
			foreach(var skill in m_SkillList)
			{
				if(skill.ActiveType == eType)
				{
					// Use runs only for skills that report IsActive. Every matching skill is tried
					// unless one of the stops below applies.
					if(skill.IsActive && skill.Use(target, dir))
					{
						bActive = true;

						// For Super, the first skill that succeeds clears the angels and ends the
						// loop. Death also stops after its first success, so only one fires.
						if(eType == Skill.eActiveType.Super)
						{
	                        GameManager.Instance.ClearAngels();
							break;
						}
						else if(eType == Skill.eActiveType.Death)
						{
							break;
						}
					}
				}
			}
		}

		return bActive;
	}

	public bool CheckOccupied(string action)
	{
		foreach(var skill in m_SkillList)
		{
			if(skill.Action == action && skill.IsOccupied)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public bool CheckOccupied(Skill.eActiveType eType)
	{
		foreach(var skill in m_SkillList)
		{
			if(skill.ActiveType == eType && skill.IsOccupied)
			{
				return true;
			}
		}
		
		return false;
	}

	public void SkillCancel(string action = null)
	{
		foreach(var skill in m_SkillList)
		{
			// A null or empty action cancels every occupied skill.
			if(string.IsNullOrEmpty(action) || skill.Action == action)
			{
				if(skill.IsOccupied)
				{
					skill.Cancel();
				}
			}
		}
	}
	
	public void SetSkillUse(bool bSet)
	{
		// Turning skills off cancels every skill, occupied or not, before the flag is set.
		if(!bSet)
		{
			foreach(var skill in m_SkillList)
			{
				skill.Cancel();
			}
		}
		
		m_bSkillUse = bSet;
	}
	
	public void Reset()
	{
		SetSkillUse(true);

		foreach(var skill in m_SkillList)
		{
			skill.Clear();
		}
	}
	
	public void Clear()
	{
		// This is the only method here that checks for a missing list.
		if(m_SkillList != null)
		{
			foreach(var skill in m_SkillList)
			{
				skill.Clear();
			}
			
			m_SkillList.Clear();
		}
	}

	public PlayerInfo.StatInfo CalculatePassiveStat(PlayerInfo.ItemUserInfo stanceInfo)
	{
		// The same StatInfo instance is reset and returned on every call, so callers holding an
		// earlier result see it change.
		m_PassiveStat.Reset();

		// 패시브 스킬만 먼저 적용한 후에,
		foreach(var skill in m_SkillList)
		{
			if(skill.ActiveType == Skill.eActiveType.Passive)
			{
				// Passive skills are applied first, before the enchant bonuses are added.
				skill.Use();
			}
		}
		
		// Enchant 능력치도 서버 데이터를 참조하여 적용해준다
		if (GameInfo.ClientVersion >= GameInfo.VersionTrainStance)
		{
			m_PassiveStat.m_fTheOneTime1 = Config.Instance.TheOneTime1;
			m_PassiveStat.m_fTheOneTime2 = Config.Instance.TheOneTime2;
			m_PassiveStat.m_fTheOneTime3 = Config.Instance.TheOneTime3;

			int key = int.Parse(stanceInfo.itemIndex);
			int index = stanceInfo.trainValue;

			// Walks the stance's step rows in order and keeps the totalStep of the last row whose
			// cumulativePoint is reached, stopping at the first row that isn't. For example, rows
			// at 0, 100 and 300 with steps 0, 1 and 2 and a trainValue of 150 give index 1. If no
			// row is reached, index stays at trainValue.
			for (int i = 0; i < GameInfo.m_dicEnchantStanceUpgradeinfoTable[key].Count; i++)
			{
				if (stanceInfo.trainValue >= GameInfo.m_dicEnchantStanceUpgradeinfoTable[key][i].cumulativePoint)
				{
					index = GameInfo.m_dicEnchantStanceUpgradeinfoTable[key][i].totalStep;
				}
				else
				{
					break;
				}
			}

			var upgradeInfo = GameInfo.m_dicEnchantStanceUpgradeinfoTable[key][index];

			m_PassiveStat.m_fLife += upgradeInfo.buffHP;
			// buffDEF is divided by 10000, so 500 adds 0.05.
			m_PassiveStat.m_fDef += upgradeInfo.buffDEF / 10000f;
			// TheOne 최대 카운트 수
			m_PassiveStat.m_fTheOneNeedNumMob = upgradeInfo.TheOneMaxValue;
			// TheOne 지속 시간 추가
			m_PassiveStat.m_fTheOneTime1 += upgradeInfo.buffTheOneTime / 100f;
			// buffTheOneTime is divided by 100, so 150 adds 1.5 to each of the three times.
			m_PassiveStat.m_fTheOneTime2 += upgradeInfo.buffTheOneTime / 100f;
			m_PassiveStat.m_fTheOneTime3 += upgradeInfo.buffTheOneTime / 100f;

			Debug.Log("m_PassiveStat.m_fDef : " + m_PassiveStat.m_fDef);

		}
		return m_PassiveStat;
	}
	
	public void InitStayHeal()
	{
		foreach(var skill in m_SkillList)
		{
			if(skill.Action == "StayHeal")
			{
				skill.Clear(false);
			}
		}
	}
	
	public void CheckhaveSkill()
	{
		// Every have-factor is reset first, so this pass rebuilds them from the artifacts held
		// now.
		ClearHaveSkillFactor();
		// Scans each artifact's whole ability list and uses only the Have-type abilities.
		foreach (Item item in ItemManager.m_Artifacts.Values) {
			foreach (Skill skill in item.m_AbilityList) {
				if (skill.ActiveType == Skill.eActiveType.Have) {
					skill.Use();
				}
			}
		}
	}
	
	public void ClearHaveSkillFactor()
	{
		m_bHaveSmash = false;
		m_bHaveFatality = false;
		m_bHaveLastHit = false;
		m_bHavePickWeapon = false;
		m_bHaveLastHitPoison = false;
		m_fSmashPointFactor = 0f;
		m_fFatalityPointFactor = 0f;
		m_fLastHitPointFactor = 0f;
		m_iPickWeaponPoint = 0;
	}
	
	public void SkipRevival()
	{
		foreach(var skill in m_SkillList)
		{
			if(skill.ActiveType == Skill.eActiveType.Death)
			{
				// Applies to every Death-trigger skill.
				skill.SkipFirstUsing();
			}
		}
	}
}
