/*
 * Drives the in-game guide overlay. Each frame, Update takes the live, selected units that are not
 * yet in the guide and splits them by side. For each side it stretches an extension sprite out to
 * one chosen unit, which also lights that side's marker while the guide is in Normal state.
 * SetGuideState switches between the Normal, Miss and Hit layouts, and the side markers respond
 * only in Normal. Weapon icons are kept in three per-type dictionaries; after every add or remove
 * they are flattened into one list and re-centred under m_MiddleItem. A heal effect animation is
 * also started and hidden here.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGuide : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so other scripts can use it only after this object has woken.
	/// </summary>
	public static UIGuide Instance;
	public enum eGuideState
	{
		Normal = 0,
		Miss = 1,
		Hit = 2
	};
	public GameObject m_Hit;
	public GameObject m_Miss;
	public GameObject m_MissGuide;
	public GameObject m_LeftOn;
	public GameObject m_RightOn;

	public GameObject m_WeaponGuide;
	public GameObject m_WeaponLeftOn;
	public GameObject m_WeaponRightOn;
	public UISprite m_ExtendLeftOn;
	public UISprite m_ExtendRightOn;
	public GameObject m_MiddleItem;
	public GameObject m_WeaponIconPrefab;

	/// <summary>
	/// Current layout; SetLeftOn and SetRightOn ignore their calls unless this is Normal.
	/// </summary>
	private eGuideState m_State = eGuideState.Normal;
	/// <summary>
	/// When true, the side markers also toggle the weapon-specific markers; set by WeaponGuide.
	/// </summary>
	private bool m_bWeaponGudie = false;

	public GameObject m_Heal;
	private SpriteRenderer m_HealSprite;

	/// <summary>
	/// Scratch list rebuilt by AlignWeaponIcons; the three dictionaries below are what hold the
	/// icons.
	/// </summary>
	private List<GameObject> m_WeaponIcons = new List<GameObject>();
	/// <summary>
	/// One map per weapon type, keyed by the weapon, so each weapon has at most one icon;
	/// Dictionary.Add throws if the same weapon is added twice.
	/// </summary>
	private Dictionary<Weapon, GameObject> m_ArrowIcons = new Dictionary<Weapon, GameObject>();
	private Dictionary<Weapon, GameObject> m_DaggerIcons = new Dictionary<Weapon, GameObject>();
	private Dictionary<Weapon, GameObject> m_BombIcons = new Dictionary<Weapon, GameObject>();

	private void Awake()
	{
		Instance = this;
		m_HealSprite = m_Heal.GetComponent<SpriteRenderer>();
	}

	void Update () {
		Unit LeftWeapon = null;
		Unit RightWeapon = null;
		foreach (Unit unit in StreamManager.Instance.GetEnemyList())
		{
			// Weapons count only while no brawl is running and they are not attacking; other units
			// count unless they are an Enemy that has already thrown.
			bool bValid = false;
			Enemy enemy = unit as Enemy;
			if (unit.IsWeapon)
			{
				bValid = !BrawlController.IsBrawling && !(unit as Weapon).IsAttackEnemy;
			}
			else
			{
				bValid = enemy == null || !enemy.HasThrown;
			}
			if (unit != null && !unit.IsDeath && bValid && unit.AleadySelected && !GameManager.Instance.CheckInGuide(unit))
			{
				// Weapons pick their side from the sign of HeroDistance, other units from their
				// facing.
				bool isLeft = unit.IsWeapon ? unit.HeroDistance < 0f : unit.IsDirectionLeft;
				if (isLeft)
				{
					if (RightWeapon == null || RightWeapon.Position.x < unit.Position.x)
						RightWeapon = unit;
				}
				else
				{
					if (LeftWeapon == null || LeftWeapon.Position.x > unit.Position.x)
						LeftWeapon = unit;
				}
			}
		}
		ExtendGuide(true, LeftWeapon);
		ExtendGuide(false, RightWeapon);
	}

	void OnEnable()
	{
		AlignWeaponIcons();
	}

	public void SetGuideState(eGuideState eState)
	{
		// Every state hides the side markers; Miss shows the miss sprites, Hit shows the hit
		// sprite, and both keep m_MissGuide on.
		if( eState == eGuideState.Normal)
		{
			m_LeftOn.SetActive(false);
			m_RightOn.SetActive(false);

			m_Hit.SetActive(false);
			m_Miss.SetActive(false);
			m_MissGuide.SetActive(false);
		}
		else if(eState == eGuideState.Miss)
		{
			m_LeftOn.SetActive(false);
			m_RightOn.SetActive(false);

			m_Hit.SetActive(false);
			m_Miss.SetActive(true);
			m_MissGuide.SetActive(true);
		}
		else if(eState == eGuideState.Hit)
		{
			m_LeftOn.SetActive(false);
			m_RightOn.SetActive(false);

			m_Hit.SetActive(true);
			m_Miss.SetActive(false);
			m_MissGuide.SetActive(true);
		}
		m_State = eState;
	}

	/// <summary>
	/// Acts only in Normal state, so the per-frame calls from ExtendGuide cannot overwrite a Miss
	/// or Hit layout.
	/// </summary>
	public void SetLeftOn(bool bActive)
	{
		if (m_State == eGuideState.Normal)
		{
			m_LeftOn.SetActive(bActive);
			if (m_bWeaponGudie)
				m_WeaponLeftOn.SetActive(bActive);
		}
	}

	public void SetRightOn(bool bActive)
	{
		if (m_State == eGuideState.Normal)
		{
			m_RightOn.SetActive(bActive);
			if (m_bWeaponGudie)
				m_WeaponRightOn.SetActive(bActive);
		}
	}

	public void WeaponGuide(bool bAdd)
	{
		m_bWeaponGudie = bAdd;
		m_WeaponGuide.SetActive(bAdd);
		// Also resizes GameManager's guide size: 3.76 with the weapon guide on, 2.48 with it off.
		GameManager.Instance.m_GuideSize = bAdd ? 3.76f : 2.48f;
	}

	public void ExtendGuide(bool bIsLeft, Unit unit = null)
	{
		UISprite guideSprite = bIsLeft ? m_ExtendLeftOn : m_ExtendRightOn;
		if (unit != null)
		{
			if (!guideSprite.gameObject.activeSelf)
				guideSprite.gameObject.SetActive(true);
			// Converts screen pixels to NGUI virtual units. With manualHeight 720 on a 1080-pixel
			// screen the ratio is 0.667, so a 300-pixel gap between unit and sprite gives a width
			// of 200.
			float ratio = (float)UIRoot.list[0].manualHeight / (float)Screen.height;
			Vector3 p = Util.Convert3DToNGUI(unit.Position, 0.0f);
			Vector2 p1 = Util.ConvertNGUIToGUI(p);
			Vector2 p2 = Util.ConvertNGUIToGUI(guideSprite.transform.position);
			guideSprite.width = (int)(Util.Abs(p1.x - p2.x) * ratio);

			if (bIsLeft)
				SetLeftOn(true);
			else
				SetRightOn(true);
		}
		else
		{
			if (guideSprite.gameObject.activeSelf)
				guideSprite.gameObject.SetActive(false);
		}
	}

	public void AddWeaponIcon(Weapon weapon)
	{
		Dictionary<Weapon, GameObject> icons;
		string iconName;
		// Unsupported weapon types return before anything is taken from the pool, so no icon is
		// created for them.
		if (weapon.WeaponType == Weapon.eWeaponType.Bow)
		{
			icons = m_ArrowIcons;
			iconName = "In_G_Guide_Middle_Arrow";
		}
		else if (weapon.WeaponType == Weapon.eWeaponType.Dagger)
		{
			icons = m_DaggerIcons;
			iconName = "In_G_Guide_Middle_Knife";
		}
		else if (weapon.WeaponType == Weapon.eWeaponType.Bomb)
		{
			icons = m_BombIcons;
			iconName = "In_G_Guide_Middle_Boom";
		}
		else
			return;

		GameObject icon = ItemPool.Instantiate(m_WeaponIconPrefab);
		// Parenting first and then resetting the scale keeps the icon at the prefab's size under
		// m_MiddleItem.
		icon.transform.parent = m_MiddleItem.transform;
		icon.transform.localScale = Vector3.one;
		UISprite iconSprite = icon.GetComponent<UISprite>();
		iconSprite.spriteName = iconName;
		iconSprite.MakePixelPerfect();
       
		icons.Add(weapon, icon);
		AlignWeaponIcons();
	}

	public void RemoveWeaponIcon(Weapon weapon)
	{
		GameObject icon = null;
		if (weapon.WeaponType == Weapon.eWeaponType.Bow)
		{
			if (m_ArrowIcons.ContainsKey(weapon))
			{
				icon = m_ArrowIcons[weapon];
				m_ArrowIcons.Remove(weapon);
			}
		}
		else if (weapon.WeaponType == Weapon.eWeaponType.Dagger)
		{
			if (m_DaggerIcons.ContainsKey(weapon))
			{
				icon = m_DaggerIcons[weapon]; 
				m_DaggerIcons.Remove(weapon);
			}
		}
		else if (weapon.WeaponType == Weapon.eWeaponType.Bomb)
		{
			if (m_BombIcons.ContainsKey(weapon))
			{
				icon = m_BombIcons[weapon];
				m_BombIcons.Remove(weapon);
			}
		}
		else
			return;

		// A weapon with no icon removes nothing, but the icons are still realigned.
		if (icon != null)
        {
            ItemPool.Destroy(icon);
        }
		AlignWeaponIcons();
	}

	/// <summary>
	/// Returns every icon to ItemPool, then empties all three maps and realigns, which hides
	/// m_MiddleItem.
	/// </summary>
	public void RemoveAllIcons()
    {
		foreach (GameObject icon in m_ArrowIcons.Values)
		{
            ItemPool.Destroy(icon);
		}
		foreach (GameObject icon in m_DaggerIcons.Values)
		{
            ItemPool.Destroy(icon);
        }
        foreach (GameObject icon in m_BombIcons.Values)
		{
            ItemPool.Destroy(icon);
		}
		m_ArrowIcons.Clear();
		m_DaggerIcons.Clear();
		m_BombIcons.Clear();
		AlignWeaponIcons();
	}

	/// <summary>
	/// Lays the icons out in a row spanning 35 units centred on x = 0, arrow icons first, then
	/// daggers, then bombs. With 2 icons the interval is 17.5 and the positions are -8.75 and 8.75;
	/// a single icon sits at 0.
	/// </summary>
	void AlignWeaponIcons()
	{
        m_WeaponIcons.Clear();
        foreach (GameObject g in m_ArrowIcons.Values)
        {
            m_WeaponIcons.Add(g);
        }
        foreach (GameObject g in m_DaggerIcons.Values)
        {
            m_WeaponIcons.Add(g);
        }
        foreach (GameObject g in m_BombIcons.Values)
        {
            m_WeaponIcons.Add(g);
        }
        // An empty set hides the container.
        m_MiddleItem.SetActive(m_WeaponIcons.Count > 0);

		if (m_WeaponIcons.Count > 0)
		{
			float interval = 35f / m_WeaponIcons.Count;
			float p = -interval * (m_WeaponIcons.Count - 1) / 2f;
			foreach (GameObject g in m_WeaponIcons)
			{
				Vector3 t = g.transform.localPosition;
				t.x = p;
				t.y = 0;
				g.transform.localPosition = t;
				p += interval;
			}
		}
	}

	public void SetVisible(bool bShow)
	{
		// Hidden whatever bShow says in hard mode with GameModeSet 0, or in hard survival; &&
		// binds before ||.
		if (GameMode.IsHard && GameMode.GameModeSet == 0 || PlayerInfo.Instance.IsHardSuvival)
		{
			bShow = false;
		}
		// If the heal animation is still playing, its object is switched off along with the guide.
		if(m_Heal.animation.IsPlaying("Effect_Heal"))
		{
			m_Heal.SetActive(false);
		}
		gameObject.SetActive(bShow);
	}
	
	public void ShowHealSprite()
	{
		if(!m_Heal.activeInHierarchy)
		{
			m_Heal.SetActive(true);
		}
		// Playback runs at 2 plus twice the frame's unscaled time, or at 10 while IsTheOneActive
		// is set.
		float healSpeed = 2f + 2f * Time.unscaledDeltaTime;
		if(SpecialAttackManager.Instance.IsTheOneActive)
			healSpeed = 10f;
		
		UIFlyIn.Instance.Fly_In_Skills("Heal");	
			
		m_Heal.animation["Effect_Heal"].speed = healSpeed;
		m_Heal.animation.Play("Effect_Heal");
	}
	
}
