// A foe in the stream: its kind, lives, weapons, hat ribbon, weaken and shock states, its walk, strike and death.
using UnityEngine;

public class Enemy : Character
{
	public enum eEnemyType { Normal, Colour, Brawler, Healer, Poison, Angel }

	public Transform m_HitPosition;
	public BossCannonWeapon m_Boss_Cannon_Weapon;

	public bool m_bRibbonActive;
	public bool m_bRibbonHold;
	public float m_fRibbonWait;
	/// <summary>
	/// Copied from fReactionFactor in Init. GetHit loads m_fHitTimer from it, and while that timer
	/// runs IsHit is true and the foe will not strike.
	/// </summary>
	public float m_fHitTimerMax;

	private eEnemyType m_EnemyType;
	private Color m_BaseColor = Color.white;
	/// <summary>
	/// Only a Colour foe fills this, with a string of 'A' and 'D' letters one shorter than its
	/// lives. CheckContainCommand searches it.
	/// </summary>
	private string m_Command = "";
	private bool m_bThrower;
	private float m_fHitTimer;
	private GameObject m_ShockEffect;
	private float m_fAttackWait;
	public float m_fAttackRange = 0.64f;
	public float m_fAttackDelay = 1f;
	public float m_fThrowRange = 4f;

	public int BossLife { get; set; }
	public bool HasThrown { get; set; }
	public bool IsWeaken { get; set; }
	public bool IsSpecter { get; set; }
	public bool SlowDodge { get; set; }
	public bool ManClub { get; set; }
	public bool BrawlMasterEffect { get; set; }
	public Ball BallWeapon { get; set; }

	public eEnemyType EnemyType { get { return m_EnemyType; } set { m_EnemyType = value; } }
	public Color BaseColor { get { return m_BaseColor; } }
	public bool IsThrower { get { return m_bThrower; } }
	public bool IsHit { get { return m_fHitTimer > 0f; } }
	public bool IsAngel { get { return m_EnemyType == eEnemyType.Angel; } }
	public bool IsBrawler { get { return m_EnemyType == eEnemyType.Brawler; } }
	public bool IsColour { get { return m_EnemyType == eEnemyType.Colour; } }
	public bool IsPoison { get { return m_EnemyType == eEnemyType.Poison; } }

	/// <summary>
	/// Resets all per-life state so a reused object starts without anything left from its previous
	/// life.
	/// </summary>
	public void Init(Vector3 vPos, eEnemyType type, int iMaxLifeCount, float fReactionFactor, bool bThrower)
	{
		Position = vPos;
		m_EnemyType = type;
		m_fLife = iMaxLifeCount;
		m_bThrower = bThrower;
		m_fHitTimer = 0f;
		m_fAttackWait = 0f;
		m_fHitTimerMax = fReactionFactor;
		m_bRibbonActive = false;
		m_bRibbonHold = false;
		m_fRibbonWait = 0f;
		BossLife = 0;
		HasThrown = false;
		IsWeaken = false;
		IsSpecter = false;
		SlowDodge = false;
		ManClub = false;
		BrawlMasterEffect = false;
		BallWeapon = null;
		AleadySelected = false;
		IsSkillDeath = false;
		m_CurWeapon = null;
		m_ThrowWeapons.Clear();

		m_Command = "";
		// For example, iMaxLifeCount 4 yields three random letters such as "ADA". With 1 life the
		// string stays empty, and CheckContainCommand returns false for any letter.
		if (type == eEnemyType.Colour)
			for (int i = 1; i < iMaxLifeCount; i++)
				m_Command += Random.Range(0, 2) == 0 ? 'A' : 'D';

		CurColor = m_BaseColor;
		m_AniController.SetIdleAnimation(eIdleType.Walk);
	}

	public bool CheckContainCommand(char command)
	{
		return m_Command.IndexOf(command) >= 0;
	}

	public void SetCurWeapon(Weapon weapon)
	{
		m_CurWeapon = weapon;
		// The weapon sits at the foe's origin and moves with it.
		weapon.ThisTransform.parent = ThisTransform;
		weapon.ThisTransform.localPosition = Vector3.zero;
	}

	public void SetWeaken(bool bActive, bool bWeaponClear, bool bIsBonus)
	{
		IsWeaken = bActive;
		if (bActive && bWeaponClear)
			DropAllWeapon();
		// A weakened foe turns black when bIsBonus is set and mid grey otherwise. Ending the
		// weaken restores the base colour, which is white.
		CurColor = bActive ? (bIsBonus ? Color.black : new Color(0.5f, 0.5f, 0.5f, 1f)) : m_BaseColor;
	}

	public override void GetHit(Unit attacker = null)
	{
		if (IsDeath)
			return;

		// Every hit costs exactly one life and restarts the hit timer, which also blocks this
		// foe's own strike.
		m_fHitTimer = m_fHitTimerMax;
		Life -= 1;
		// A raid's colour foe, hidden at the boss's cannon, is the boss struck: the boss has its lives.
		if (GameMode.m_Mode == GameMode.eMode.BossRound_Raid && IsColour)
			StreamManager.Instance.m_Boss_Raid.Life = (int)Life;
		// A foe with boss lives left refills instead of dying. For example, with BossLife 2 it
		// drops to 1 and Life becomes BossManager.Instance.Life, so the IsDeath checks below read
		// false.
		if (IsDeath && BossLife > 0)
		{
			BossLife -= 1;
			Life = BossManager.Instance.Life;
		}
		// A brawler's first hit that it survives starts a brawl around it. While it is the
		// brawler, every hit on it adds to the assault hit count.
		if (IsBrawler && !BrawlController.IsBrawling && !IsDeath)
			BrawlController.Instance.StartBrawl(this);
		if (BrawlController.Instance.Brawler == this)
			SpecialAttackManager.Instance.m_fAssaultHitCount++;

		if (IsDeath)
		{
			string type = m_EnemyType.ToString();
			if (SpecialAttackManager.Instance.IsTheOneActive)
				SpecialAttackManager.Instance.SpecialAttackReward(SpecialAttackManager.eType.TheOne, GameInfo.GetScore(type, GameMode.GameModeSet == 1));
			else if (GameManager.Instance.m_Hero.temp_AssaultTaget != this)	// a smash's target is scored by SmashClear
				RewardManager.Instance.AddOriginScore(GameInfo.GetScore(type, GameMode.GameModeSet == 1));
			// Coin, exp and the skill count are granted on every death, whichever branch took the
			// score.
			RewardManager.Instance.AddRewardMoney(GameInfo.GetCoin(type, GameMode.GameModeSet));
			RewardManager.Instance.AddRewardExp(GameInfo.GetExp(type, GameMode.GameModeSet == 1));
			SkillManager.Instance.AddActiveCount();
			if (BrawlController.Instance.Brawler == this)
				BrawlController.Instance.EndBrawl(null);
			if (m_EnemyType == eEnemyType.Healer)
				GameManager.Instance.m_Hero.Heal(GameManager.Instance.m_Hero.fLifeMax * 0.1f, true);
			if (IsAngel)
				GameManager.Instance.SetAngelReward();
			if (BallWeapon != null)
				EffectPool.Destroy(BallWeapon.ThisObject);
			if (SpecialAttackManager.Instance.IsTheOneActive)
				SpecialAttackManager.Instance.CheckTheOneEnd();

			m_AniController.PlayAnimation("Death");
			StreamManager.Instance.RemoveUnit(this);
			DropHat();
			// PassWeapon must run before DropAllWeapon. It clears m_CurWeapon when it hands the
			// weapon over, so the passed weapon is not dropped too.
			PassWeapon(attacker as Hero);
			DropAllWeapon();
			GameManager.Instance.AddKillCount();
			AchieveManager.AddKillCount(this);
			// Returned to the pool after one second so the death animation can play first.
			CharacterPool.Destroy(ThisObject, 1f);
			if (FeverManager.Instance.CheckActive())
				FeverManager.Instance.Setup();
		}
		else
			AddPosX(IsDirectionLeft ? 0.8f : -0.8f);
	}

	// A foe's hand weapon falls to the hero who struck it down.
	void PassWeapon(Hero hero)
	{
		// Only weapon types up to Staff in enum order are passed, only to an empty-handed hero,
		// and never during a bonus. Given Life 3, the weapon lasts three of the hero's strikes,
		// since Hero.SetAttack takes one life per strike.
		if (hero == null || m_CurWeapon == null || hero.CurWeapon != null || m_CurWeapon.WeaponType > Weapon.eWeaponType.Staff || BonusManager.IsActive)
			return;
		Weapon weapon = m_CurWeapon;
		m_CurWeapon = null;
		hero.AddNormalWeapon(weapon);
		weapon.Life = 3;
		SkillManager.Instance.CheckAndActive(Skill.eActiveType.PickWeapon, weapon);
	}

	public void DeepImpactDeath()
	{
		m_AniController.PlayAnimation("Death_DeepImpact");
	}

	public void AssaultRigidbody_effect()
	{
		// With Life set to 1, the GetHit below is lethal and is credited to the hero.
		Life = 1;
		GetHit(GameManager.Instance.m_Hero);
	}

	public void CreateShockEffect()
	{
		// The shock effect is made once and reused. It is reparented on every call so it stays on
		// m_HitPosition.
		if (m_ShockEffect == null)
			m_ShockEffect = EffectManager.Instance.CreateEffect("Effect_Shock", m_HitPosition.position);
		m_ShockEffect.transform.parent = m_HitPosition;
	}

	public void ClearShockEffect()
	{
		if (m_ShockEffect != null)
		{
			EffectManager.Instance.DestroyEffect(m_ShockEffect);
			m_ShockEffect = null;
		}
	}

	// Walks toward the hero at the stream's speed, throws what it carries (a ball too) from afar, and strikes him on reaching him.
	void Update()
	{
		// Both timers keep ticking even while the checks below freeze the foe.
		if (m_fHitTimer > 0f)
			m_fHitTimer -= Time.deltaTime;
		if (m_fAttackWait > 0f)
			m_fAttackWait -= Time.deltaTime;

		GameManager game = GameManager.Instance;
		// && binds tighter than ||, so the final clause halts every foe except the current brawler
		// while a brawl is on.
		if (IsDeath || HasThrown || game == null || !game.m_IsGameStart || game.GameWin || game.m_IsShock || IsWeaken ||
		    StreamManager.Instance.m_bStreamStop || BrawlController.Instance.Brawler != null && BrawlController.Instance.Brawler != this)
			return;

		float fDis = HeroDistance;
		float fDir = Mathf.Sign(fDis);
		// At most one weapon is thrown per frame while in range.
		if (HasThrowWeapon && Mathf.Abs(fDis) < m_fThrowRange)
			ThrowWeapon(fDir);
		if (BallWeapon != null && Mathf.Abs(fDis) < m_fThrowRange)
		{
			// The ball is thrown 2 faster than the stream and released, so it is thrown only once.
			BallWeapon.Throw(this, StreamManager.Instance.Speed + 2f);
			BallWeapon = null;
		}

		// A ribbon foe runs in while it is the next to come; coming into reach, it stops there for its wait if its
		// line is clear, else it loses its hat.
		float fSpeed = StreamManager.Instance.Speed;
		if (m_bRibbonActive && !m_bRibbonHold)
		{
			if (game.CheckInGuide(this))
			{
				m_bRibbonActive = false;
				game.CheckRibbonActive(this);
			}
			else if (game.IsFastApproach(this))
				fSpeed *= 2f;
		}

		// A positive ribbon wait holds the foe in place. Otherwise, outside m_fAttackRange it
		// steps fDir·speed·dt; for example, speed 3 at 60 fps moves 0.05 per frame.
		if (m_fRibbonWait > 0f)
			m_fRibbonWait -= Time.deltaTime;
		else if (Mathf.Abs(fDis) > m_fAttackRange)
			AddPosX(fDir * fSpeed * Time.deltaTime);
		else if (m_fAttackWait <= 0f && !IsHit && GameInfo.GetAttack(m_EnemyType.ToString(), false) > 0f)
		{
			m_fAttackWait = m_fAttackDelay;
			m_AniController.PlayAnimation("Attack");
			game.m_Hero.GetHit(this);
			AddPosX(-fDir * m_fAttackRange);
		}
	}

	void ThrowWeapon(float fDir)
	{
		// Throws the oldest weapon first and removes it from the list. The weapon is inserted into
		// the stream and registered as airborne so it can hit the hero.
		Weapon weapon = m_ThrowWeapons[0];
		m_ThrowWeapons.RemoveAt(0);
		weapon.Position = Position;
		weapon.Throw(fDir > 0 ? eDirection.Right : eDirection.Left, StreamManager.Instance.Speed + 2f);
		weapon.SetThrowAttack(Weapon.eAttackType.AttackHero);
		StreamManager.Instance.InsertUnit(weapon);
		GameManager.Instance.AddInAirWeapon(weapon);
	}
}
