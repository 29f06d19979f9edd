// A fighter on the battle line (the hero or an enemy): stance, animation, colour, hat and weapons.
using System.Collections.Generic;
using UnityEngine;

public class Character : Unit
{
	public enum eStyle { Mantis, Drunken, Crane, Eagle, Tiger, Capoeira, BajiQuan }
	public enum eIdleType { Walk, Run }
	public enum eFatalityType { None, Assault, SpecialAttackSmash }

	public CharAnimation m_AniController;
	public SpriteRenderer m_Renderer;

	protected eStyle m_AttackStyle;
	protected Hat m_Hat;
	protected Weapon m_CurWeapon;
	protected List<Weapon> m_ThrowWeapons = new List<Weapon>();

	public eStyle AttackStyle { get { return m_AttackStyle; } set { m_AttackStyle = value; } }
	public SpriteRenderer GetRenderer { get { return m_Renderer; } }
	public Color CurColor { get { return m_Renderer.color; } set { m_Renderer.color = value; } }
	public Hat CurHat { get { return m_Hat; } }
	public Weapon CurWeapon { get { return m_CurWeapon; } }
	/// <summary>
	/// Counts only stored throw weapons, not the weapon in hand.
	/// </summary>
	public bool HasThrowWeapon { get { return m_ThrowWeapons.Count > 0; } }

	public void SetHat(Hat hat)
	{
		m_Hat = hat;
	}

	public void DropHat()
	{
		// With no hat nothing happens, and clearing the reference keeps a second call from
		// destroying the same hat again.
		if (m_Hat != null)
		{
			m_Hat.Destroy();
			m_Hat = null;
		}
	}

	public void AddThrowWeapon(Weapon weapon)
	{
		// Parenting to the character makes the stored weapon move with it, and it stays hidden
		// until it is used.
		weapon.ThisTransform.parent = ThisTransform;
		weapon.ThisObject.SetActive(false);
		m_ThrowWeapons.Add(weapon);
	}

	public void DropAllWeapon()
	{
		if (m_CurWeapon != null)
		{
			// The held weapon is destroyed and the reference cleared, so CurWeapon reads null
			// afterwards.
			m_CurWeapon.DestroyWeapon(0, false);
			m_CurWeapon = null;
		}

		foreach (Weapon weapon in m_ThrowWeapons)
			weapon.DestroyWeapon(0, false);
		// The list is cleared only after the loop, since removing items while a foreach walks the
		// list would throw.
		m_ThrowWeapons.Clear();
	}
}
