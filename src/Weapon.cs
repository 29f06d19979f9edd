// A weapon: held by a fighter, thrown along the stream, or lying on the ground to be picked up.
using UnityEngine;

public class Weapon : Unit
{
	public enum eWeaponType { Sword, Club, Staff, LightSword, Nunchaku, Ball, Dagger, Bow, Bomb, Poison_Bottle, Cannon_ball }
	public enum eAttackType { None, AttackHero, AttackEnemy }

	public SpriteRenderer m_Renderer;
	public Sprite[] m_Sprites;

	public bool m_bNormalThrowing;
	public float m_fNormalThrowPointFactor;

	private eWeaponType m_WeaponType;
	private int m_iWeaponIndex;
	private eAttackType m_AttackType;
	private bool m_bDirectionLeft;
	private float m_fSpeed;

	public eWeaponType WeaponType { get { return m_WeaponType; } }
	public int WeaponIndex { get { return m_iWeaponIndex; } }
	public Color CurColor { get { return m_Renderer.color; } set { m_Renderer.color = value; } }

	public override bool IsWeapon { get { return true; } }
	public override bool IsDirectionLeft { get { return m_bDirectionLeft; } }
	public bool IsAttackHero { get { return m_AttackType == eAttackType.AttackHero; } }
	public bool IsAttackEnemy { get { return m_AttackType == eAttackType.AttackEnemy; } }
	public bool IsAttackNone { get { return m_AttackType == eAttackType.None; } }

	public void SetWeapon(eWeaponType type, int iIndex = 0)
	{
		m_WeaponType = type;
		m_iWeaponIndex = iIndex;
		m_AttackType = eAttackType.None;
		m_bNormalThrowing = false;
		m_fNormalThrowPointFactor = 0f;
		m_fSpeed = 0f;
		Life = 1;
		AleadySelected = false;
		m_Renderer.color = Color.white;
		m_Renderer.sprite = System.Array.Find(m_Sprites, sprite => sprite.name == type + "_" + iIndex);
	}

	public void SetThrowAttack(eAttackType type)
	{
		m_AttackType = type;
	}

	public void Throw(eDirection dir, float fSpeed)
	{
		m_bDirectionLeft = dir == eDirection.Left;
		if (m_WeaponType == eWeaponType.Cannon_ball)
		{
			// The raid boss fires it from its side (dir), where the stream spawns, toward the hero.
			Position = StreamManager.Instance.CreateEnemyPosition(GameManager.Instance.m_Hero.Position, (int)dir);
			m_bDirectionLeft = !m_bDirectionLeft;
		}
		m_fSpeed = fSpeed;
		ThisTransform.parent = null;
		ThisObject.SetActive(true);
	}

	public void AddPosY(float fY)
	{
		Vector3 vPos = Position;
		vPos.y += fY;
		Position = vPos;
	}

	// A skill's weapon falls from above onto a foe in the stream and strikes it down.
	public void WeaponRain()
	{
		SetWeapon(eWeaponType.Sword, Random.Range(0, 3));
		foreach (Unit unit in StreamManager.Instance.GetEnemyList())
		{
			if (!unit.IsDeath && !unit.IsWeapon)
			{
				Position = unit.Position;
				unit.Life = 1;
				unit.GetHit(GameManager.Instance.m_Hero);
				break;
			}
		}
		DestroyWeapon(0.5f, false);
	}

	// Struck by the hero in flight: knocked out of the stream; a cannon ball struck back counts as a kill.
	public override void GetHit(Unit attacker = null)
	{
		Life = 0;
		if (attacker != null && m_WeaponType == eWeaponType.Cannon_ball)
			GameManager.Instance.AddKillCount();
		GameManager.Instance.RemoveInAirWeapon(this);
		DestroyWeapon(0, true);
	}

	public void DestroyWeapon(float fTime, bool bRemoveFromStream)
	{
		if (bRemoveFromStream)
			StreamManager.Instance.RemoveUnit(this);
		m_AttackType = eAttackType.None;
		WeaponPool.Destroy(gameObject, fTime);
	}

	void Update()
	{
		if (m_fSpeed > 0f && !IsAttackNone)
			AddPosX((m_bDirectionLeft ? -m_fSpeed : m_fSpeed) * Time.deltaTime);

		if (IsAttackHero && !IsDeath && Mathf.Abs(HeroDistance) < 0.32f)
		{
			GameManager.Instance.m_Hero.GetHit(this);
			GetHit();
		}
	}
}
