// The player's fighter: life, stance, facing, weapons in hand, its strikes, misses, hurts, death and revival.
using System.Collections;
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
	/// <summary>
	/// Cleared by HitActiveClear. Enemy.GetHit skips the origin score when this target dies,
	/// leaving it to the smash.
	/// </summary>
	public Unit temp_AssaultTaget;

	private float m_fLifeMax;
	private float m_fSlideValue;
	private bool m_bDirectionLeft;
	private bool m_bFriend;
	private bool m_bFriendUsed;
	private float m_fMissDelay;
	private float m_fGuideTime;
	private int m_iContinueCount;
	private int m_iContinueCash;
	public float m_fMissDelayMax = 0.5f;
	public float m_fStrikeRange = 0.64f;

	public int MissCount { get; set; }
	public float fLifeMax { get { return m_fLifeMax; } }
	public float fHeroLifeBarValue { get { return m_fLife / m_fLifeMax; } }
	public bool IsLifeFull { get { return m_fLife >= m_fLifeMax; } }
	public float HeroSpeed { get { return m_fHeroSpeed; } }
	public float SlideValue { get { return m_fSlideValue; } }
	public bool IsGlory { get { return GameManager.Instance.m_bGlory; } }
	public override bool IsDirectionLeft { get { return m_bDirectionLeft; } }

	/// <summary>
	/// The maximum is the base life plus the store HP bonus when that item is in use, and life
	/// starts full. Only bFirst resets the run-wide counters (misses, continues, friend use), so
	/// revivals keep them.
	/// </summary>
	public void Init(float fLife, bool bFirst)
	{
		m_fLifeMax = fLife;
		if (StoreItemManager.Instance.m_bHpUpItemUse)
			m_fLifeMax += StoreItemManager.Instance.m_fHpUpValue;
		m_fLife = m_fLifeMax;
		HitActiveClear();

		if (bFirst)
		{
			m_bFriend = m_bFriendUsed = false;
			m_CapoeiraBerserk = false;
			m_fSlideValue = 0f;
			MissCount = 0;
			m_fMissDelay = 0f;
			m_iContinueCount = 0;
			m_iContinueCash = 0;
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
		// A flip to the current side is skipped unless forced. Init forces Right so the transform
		// matches the field.
		if (!bForce && m_bDirectionLeft == (dir == eDirection.Left))
			return;
		m_bDirectionLeft = dir == eDirection.Left;
		FlipTaget.localRotation = Quaternion.Euler(0, m_bDirectionLeft ? 180f : 0f, 0);
	}

	public void Heal(float fHeal, bool bEffect)
	{
		// Life is capped at the maximum; for example, 8 of 10 healed by 5 gives 10.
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

	// A tap on one side: strike the closest foe within reach there, or miss and wait out the miss delay.
	public void Attack(eDirection dir)
	{
		GameManager game = GameManager.Instance;
		// Taps are ignored during the miss delay, berserk or a special-attack delay, and whenever
		// the run is not live.
		if (!game.m_IsGameStart || game.GameFinished || IsDeath || m_fMissDelay > 0f || m_CapoeiraBerserk || SpecialAttackManager.Instance.m_fAttDelay > 0f)
			return;

		// The hero turns to the tapped side even when the tap misses.
		Flip(dir, false);
		Unit target = game.GetTagetEnemy(dir);
		if (target == null)
		{
			Miss();
			return;
		}

		// Skills and special attacks act first and may kill the target or start a smash. In either
		// case the normal strike is skipped.
		SkillManager.Instance.CheckAndActive(Skill.eActiveType.Attack, target, dir);
		SpecialAttackManager.Instance.CheckActive(dir, target);
		if (target.IsDeath || SpecialAttackManager.Instance.IsSmashActive)
			return;
		// The hero closes to strike range, not onto the target itself.
		SetMove(target.Position, m_fHeroSpeed, true);
		Enemy enemy = target as Enemy;
		if (enemy != null)
			SetAttack(enemy);
		else
			target.GetHit(this);
	}

	void Miss()
	{
		MissCount++;
		SpecialAttackManager.Instance.AttackCountClear();
		// For example, a base of 0.5 plus a stat of 0.1 gives a 0.6-second lockout, and the miss
		// guide shows for that long.
		m_fMissDelay = m_fMissDelayMax + PlayerInfo.Instance.m_Stat.m_fMissDelay;
		GameManager.Instance.m_iComboCount = 0;
		UIEffect.Instance.SetEndComboEffect();
		RewardManager.Instance.Perfect = false;
		RewardManager.Instance.AddOriginScore(-Config.Instance.missScorePenalty);
		UIFlyIn.Instance.Fly_in("Miss");
		SetGuideState(UIGuide.eGuideState.Miss, m_fMissDelay);
	}

	// The guides (UIGuide, UITempGuide) show a miss or a hit for a while, then the foes in reach again.
	void SetGuideState(UIGuide.eGuideState state, float fTime)
	{
		m_fGuideTime = fTime;
		UIGuide.Instance.SetGuideState(state);
		// The cast assumes the two guide enums share the same values.
		UITempGuide.Instance.SetGuideState((UITempGuide.eGuideState)state);
	}

	public void SetMove(Vector3 vTarget, float fSpeed, bool bAttack)
	{
		// Moves in a single step. A target 3 away with a range of 0.64 moves the hero 2.36,
		// stopping 0.64 short; a target inside the range leaves the hero in place.
		float fDis = vTarget.x - Position.x;
		if (Mathf.Abs(fDis) > m_fStrikeRange)
			AddPosX(fDis - Mathf.Sign(fDis) * m_fStrikeRange);
	}

	public void SetAttack(Enemy enemy)
	{
		// Random.Range with ints excludes the upper bound, so an animation from 1 to 4 is picked.
		m_AniController.SetAttackAnimation(AttackStyle, Random.Range(1, 5));
		EffectManager.Instance.SetEffectAttack(tag, m_AttackPosition, IsDirectionLeft, false);
		if (m_CurWeapon != null)
		{
			// Each strike costs the held weapon one life, and it is dropped once it dies.
			m_CurWeapon.Life -= 1;
			if (m_CurWeapon.IsDeath)
				DropAllWeapon();
		}
		enemy.GetHit(this);
	}

	public override void GetHit(Unit attacker = null)
	{
		// A Hit skill that activates absorbs the whole hit.
		if (IsDeath || m_CapoeiraBerserk || !GameManager.Instance.m_IsGameStart || SkillManager.Instance.CheckAndActive(Skill.eActiveType.Hit, attacker))
			return;

		Enemy enemy = attacker as Enemy;
		// An enemy deals its GameInfo attack; any other attacker, or none, deals 1. Either amount
		// is scaled by Config.DamageFactor.
		float fDamage = enemy != null ? GameInfo.GetAttack(enemy.EnemyType.ToString(), GameMode.GameModeSet == 1) : 1f;
		m_fLife -= fDamage * Config.Instance.DamageFactor;
		GameManager.Instance.m_iComboCount = 0;
		UIEffect.Instance.SetEndComboEffect();
		RewardManager.Instance.NoHit = false;
		RewardManager.Instance.AddOriginScore(-Config.Instance.getHitScorePenalty);
		TimeScaleManager.Instance.SetShake(0.2f, new Vector2(0.1f, 0.1f));
		SetGuideState(UIGuide.eGuideState.Hit, m_fMissDelayMax);
		if (enemy != null && enemy.IsPoison)
			PlayerInfo.Instance.IsPoisonHero = true;
		if (IsDeath)
			ProcessDeath();
	}

	public void ProcessDeath()
	{
		GameManager game = GameManager.Instance;
		if (!game.m_IsGameStart || game.GameWin)
			return;

		// Clearing m_IsGameStart first makes repeated calls return early. It stays cleared even
		// when a Death skill takes over.
		game.m_IsGameStart = false;
		if (SkillManager.Instance.CheckAndActive(Skill.eActiveType.Death))
			return;

		// Life is held at or below zero for the death that follows.
		m_fLife = Mathf.Min(m_fLife, 0f);
		m_AniController.PlayAnimation("Death");
		StartCoroutine(Die());
	}

	IEnumerator Die()
	{
		yield return new WaitForSeconds(1f);

		// The friend picked for the run takes over at the hero's first fall; at the friend's, the hero is back.
		if (PlayerInfo.Instance.m_PlayFriend != null && !m_bFriendUsed && GameMode.GameModeSet == 1)
		{
			m_bFriendUsed = true;
			GameManager.Instance.ChangeFriendCharcter();
			yield break;
		}
		RestoreFriendCharacter();

		// Mode set 1 uses the survival continue limit; every other set uses the stage limit.
		int iMax = GameMode.GameModeSet == 1 ? Config.Instance.maxSurvivalContinueCount : Config.Instance.maxStageContinueCount;
		int iPrice = ContinuePrice;
		// Set 2 and guest players never receive a revival offer.
		if (m_iContinueCount >= iMax || GameMode.GameModeSet == 2 || PlayerInfo.Instance.IsGuest)
		{
			GameManager.Instance.GameEnd(false);
			yield break;
		}

		UIRevival_Time revival = UIManager.PopupRevival.GetComponent<UIRevival_Time>();
		UIManager.PopupRevival.OpenTwoBtnPopup(Locale.Get("~Revival", iPrice), (bool bOk) =>
		{
			revival.Clear();
			// Ad revival is checked first; it costs no cash but still counts toward the limit.
			// Declining, or lacking the cash, ends the run.
			if (bOk && AdColonyAdManager.Instance.IsAdRevival)
			{
				m_iContinueCount++;
				GameManager.Instance.StartRevival(1f);
			}
			else if (bOk && PlayerInfo.Instance.m_Cash >= iPrice)
			{
				PlayerInfo.Instance.AddCash(-iPrice);
				m_iContinueCount++;
				m_iContinueCash += iPrice;
				GameManager.Instance.StartRevival(1f);
			}
			else
				GameManager.Instance.GameEnd(false);
		});
		revival.Init(iPrice, AdColonyAdManager.Instance.IsVideoAvailable);
	}

	/// <summary>
	/// For example, a price of 10 with an increment of 5 costs 20 after two continues.
	/// </summary>
	public int ContinuePrice { get { return Config.Instance.continuePrice + m_iContinueCount * Config.Instance.continuePriceIncrement; } }
	public int ContinueCash { get { return m_iContinueCash; } }

	// The survival styles drain life over time: Config.hpConsume seconds per life point; GameManager ends the run below zero.
	void Update()
	{
		if (m_fMissDelay > 0f)
			m_fMissDelay -= Time.deltaTime;
		if (m_fGuideTime > 0f && (m_fGuideTime -= Time.deltaTime) <= 0f)
			SetGuideState(UIGuide.eGuideState.Normal, 0f);
		GameManager game = GameManager.Instance;
		// Drains life only while a survival style is set and nothing pauses play. For example,
		// hpConsume 2 drains 0.5 life per second.
		if (GameMode.m_Style != default(GameMode.Style) && game.m_IsGameStart && !game.GameWin && !StreamManager.Instance.m_bStreamStop &&
		    !BonusManager.IsSetup && !BonusManager.IsActive && !FeverManager.IsSetup && !FeverManager.IsActive && !TutorialUICustom.Instance.m_InGameActive && !m_CapoeiraBerserk)
			m_fLife -= Time.deltaTime / Config.Instance.hpConsume;
	}

	public void StopCoroutineDie()
	{
		StopAllCoroutines();
	}

	public void RevivalStart(float fLifeRate, bool bIsFriend)
	{
		m_bFriend = bIsFriend;
		// Life comes back as a fraction of the maximum; for example, 0.5 of 10 gives 5. The strike
		// states are cleared.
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
		// While berserk, Attack, GetHit and the life drain all ignore the hero, and autoplay takes
		// over.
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
		// Looks the component up by its type name string and removes it only if present.
		Component body = GetComponent("Rigidbody");
		if (body != null)
			Destroy(body);
	}
}
