// The player's fighter: life, stance, facing, weapons in hand and the state flags of its attacks.
using UnityEngine;

public class Hero : Character
{
	public Transform FlipTaget;
	public Transform m_AttackPosition;
	public float m_fHeroSpeed = 10f;

	public bool m_CapoeiraBerserk;
	public bool m_HealStop;
	public bool m_IsDelayedStrikeActive;
	public bool m_IsFatalityActive;
	public bool m_IsFatalityNo_Slow;
	public bool m_IsStyleHitActive;
	public int m_iAssaultHitCount;
	public eFatalityType m_FatalityType;
	public Unit temp_AssaultTaget;

	private float m_fLifeMax;
	private float m_fSlideValue;
	private bool m_bDirectionLeft;
	private bool m_bFriend;

	public int MissCount { get; set; }
	public float fLifeMax { get { return m_fLifeMax; } }
	public float fHeroLifeBarValue { get { return m_fLife / m_fLifeMax; } }
	public bool IsLifeFull { get { return m_fLife >= m_fLifeMax; } }
	public float HeroSpeed { get { return m_fHeroSpeed; } }
	public float SlideValue { get { return m_fSlideValue; } }
	public bool IsGlory { get { return GameManager.Instance.m_bGlory; } }
	public override bool IsDirectionLeft { get { return m_bDirectionLeft; } }

	public void Init(float fLife, bool bFirst)
	{
		m_fLifeMax = fLife;
		if (StoreItemManager.Instance.m_bHpUpItemUse)
			m_fLifeMax += StoreItemManager.Instance.m_fHpUpValue;
		m_fLife = m_fLifeMax;
		HitActiveClear();

		if (bFirst)
		{
			m_bFriend = false;
			m_CapoeiraBerserk = false;
			m_fSlideValue = 0f;
			MissCount = 0;
			DropAllWeapon();
			Flip(eDirection.Right, true);
		}
	}

	public void InitStyle(eStyle style)
	{
		AttackStyle = style;
		m_AniController.SetStyleIdleAnimation(style, true);
	}

	public void Flip(eDirection dir, bool bForce)
	{
		if (!bForce && m_bDirectionLeft == (dir == eDirection.Left))
			return;
		m_bDirectionLeft = dir == eDirection.Left;
		FlipTaget.localRotation = Quaternion.Euler(0, m_bDirectionLeft ? 180f : 0f, 0);
	}

	public void Heal(float fHeal, bool bEffect)
	{
		m_fLife = Mathf.Min(m_fLife + fHeal, m_fLifeMax);
		if (bEffect)
			EffectManager.Instance.SetEffectHeal(ThisTransform);
	}

	public bool IsSpecialAttack()
	{
		return !IsDeath && !m_IsFatalityActive && !m_CapoeiraBerserk;
	}

	public void HitActiveClear()
	{
		m_IsDelayedStrikeActive = false;
		m_IsFatalityActive = false;
		m_IsFatalityNo_Slow = false;
		m_IsStyleHitActive = false;
		m_iAssaultHitCount = 0;
		m_FatalityType = eFatalityType.None;
		temp_AssaultTaget = null;
	}

	public void AddNormalWeapon(Weapon weapon)
	{
		m_CurWeapon = weapon;
		weapon.SetThrowAttack(Weapon.eAttackType.None);
		weapon.ThisTransform.parent = m_AttackPosition;
		weapon.ThisTransform.localPosition = Vector3.zero;
		weapon.ThisObject.SetActive(true);
	}

	public void SetThrowWeapon()
	{
		GameMode.ThrowModeWeapon = m_ThrowWeapons[m_ThrowWeapons.Count - 1];
		GameMode.ThrowModeWeapon.ThisObject.SetActive(true);
	}

	public void DropThrowWeapon()
	{
		foreach (Weapon weapon in m_ThrowWeapons)
			weapon.DestroyWeapon(0, false);
		m_ThrowWeapons.Clear();
	}

	public void SetUnarmed(bool bUnarmed)
	{
		if (bUnarmed)
			DropAllWeapon();
	}

	public void SetMove(Vector3 vTarget, float fSpeed, bool bAttack)
	{
		throw new System.NotImplementedException();
	}

	public void SetAttack(Enemy enemy)
	{
		throw new System.NotImplementedException();
	}

	public void ProcessDeath()
	{
		throw new System.NotImplementedException();
	}

	public void StopCoroutineDie()
	{
		StopAllCoroutines();
	}

	public void RevivalStart(float fLifeRate, bool bIsFriend)
	{
		m_bFriend = bIsFriend;
		m_fLife = m_fLifeMax * fLifeRate;
		HitActiveClear();
		m_AniController.PlayAnimation("Boss_Get_Up");
	}

	public void RestoreFriendCharacter()
	{
		if (m_bFriend)
		{
			m_bFriend = false;
			GameManager.Instance.RestoreFriendCharacter();
		}
	}

	public void BerserkStart()
	{
		m_CapoeiraBerserk = true;
		m_fLife = m_fLifeMax;
		AutoPlayer.Instance.m_bAutoPlayMode = true;
	}

	public void Victory()
	{
		m_AniController.PlayAnimation("Victory");
	}

	public void Destroy_Rigidbody()
	{
		Component body = GetComponent("Rigidbody");
		if (body != null)
			Destroy(body);
	}
}
