// The bonus rounds, in which the hero fights with one bonus weapon (light sword, nunchaku).
using UnityEngine;

public class BonusManager : MonoBehaviour
{
	public static BonusManager Instance;

	private static bool m_bActive;
	private static bool m_bSetup;

	public static bool IsActive { get { return m_bActive; } }
	public static bool IsSetup { get { return m_bSetup; } }

	public Weapon.eWeaponType m_BonusType;

	private int m_iActivePoint;

	void Awake()
	{
		Instance = this;
	}

	public void StartBonus()
	{
		m_bSetup = false;
		m_bActive = true;
		m_iActivePoint = 0;
		// The hero fights the round with its weapon, held as on a revival during the round (GameManager.StartRevival).
		Weapon weapon = EffectPool.Instantiate(GameManager.Instance.m_WeaponObject).GetComponent<Weapon>();
		weapon.SetWeapon(m_BonusType);
		GameManager.Instance.m_Hero.AddNormalWeapon(weapon);
		weapon.Life = 100000;
		weapon.ThisObject.SetActive(false);
	}

	// A survival kill past the stage's foes: the bonus phase, endless and speeding, starts with the first.
	public void AddActivePoint()
	{
		m_iActivePoint++;
		m_bActive = true;
	}

	public void EndBonus()
	{
		m_bActive = false;
		m_bSetup = false;
		GameManager.Instance.m_Hero.DropAllWeapon();
	}

	public void Reset()
	{
		m_bActive = false;
		m_bSetup = false;
		m_iActivePoint = 0;
	}
}
