// A foe in the stream: its kind, lives, weapons, hat ribbon, weaken and shock states, and its death.
using UnityEngine;

public class Enemy : Character
{
	public enum eEnemyType { Normal, Colour, Brawler, Healer, Poison, Angel }

	public Transform m_HitPosition;
	public BossCannonWeapon m_Boss_Cannon_Weapon;

	public bool m_bRibbonActive;
	public bool m_bRibbonHold;
	public float m_fRibbonWait;
	public float m_fHitTimerMax;

	private eEnemyType m_EnemyType;
	private Color m_BaseColor = Color.white;
	private string m_Command = "";
	private bool m_bThrower;
	private float m_fHitTimer;
	private GameObject m_ShockEffect;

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

	public void Init(Vector3 vPos, eEnemyType type, int iMaxLifeCount, float fReactionFactor, bool bThrower)
	{
		Position = vPos;
		m_EnemyType = type;
		m_fLife = iMaxLifeCount;
		m_bThrower = bThrower;
		m_fHitTimer = 0f;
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
		weapon.ThisTransform.parent = ThisTransform;
		weapon.ThisTransform.localPosition = Vector3.zero;
	}

	public void SetWeaken(bool bActive, bool bWeaponClear, bool bIsBonus)
	{
		IsWeaken = bActive;
		if (bActive && bWeaponClear)
			DropAllWeapon();
		CurColor = bActive ? (bIsBonus ? Color.black : new Color(0.5f, 0.5f, 0.5f, 1f)) : m_BaseColor;
	}

	public override void GetHit(Unit attacker = null)
	{
		m_fHitTimer = m_fHitTimerMax;
		Life -= 1;

		if (IsDeath)
		{
			GameManager.Instance.AddKillCount();
			AchieveManager.AddKillCount(this);
			StreamManager.Instance.RemoveUnit(this);
			DropHat();
			DropAllWeapon();
			CharacterPool.Destroy(ThisObject, 1f);
		}
	}

	public void DeepImpactDeath()
	{
		m_AniController.PlayAnimation("Death_DeepImpact");
	}

	public void AssaultRigidbody_effect()
	{
		throw new System.NotImplementedException();
	}

	public void CreateShockEffect()
	{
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

	void Update()
	{
		if (m_fHitTimer > 0f)
			m_fHitTimer -= Time.deltaTime;
	}
}
