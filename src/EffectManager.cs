// Spawns the battle's effects by prefab name and keeps the lasting ones and the screen modes.
using UnityEngine;

public class EffectManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the most recently awakened manager is the one every caller reaches.
	/// </summary>
	public static EffectManager Instance;

	public GameObject[] m_Effects;
	public RetroFilmEffect m_RetroFilmEffect;
	public StormEffect m_StormEffect;
	public GameObject m_GrayMode;

	/// <summary>
	/// Each lasting effect lives in one slot so it can be cleared later. DestroyLasting empties a
	/// slot.
	/// </summary>
	private GameObject m_BackRay;
	private GameObject m_LightUp;
	private GameObject m_Blizzard;
	private GameObject m_LeafStorm;

	/// <summary>
	/// Reads true from SetEffectLightUp(true) until the light-up is switched off, because only
	/// DestroyLasting sets the field back to null.
	/// </summary>
	public bool IsEffectLightUpOn { get { return m_LightUp != null; } }

	void Awake()
	{
		Instance = this;
	}

	public GameObject CreateEffect(string name)
	{
		// Every creation path goes through FindEffect, so an unknown name still yields an object
		// rather than null.
		return EffectPool.Instantiate(FindEffect(name));
	}

	public GameObject CreateEffect(string name, Vector3 vPos)
	{
		return CreateEffect(name, vPos, Quaternion.identity);
	}

	public GameObject CreateEffect(string name, Vector3 vPos, Quaternion rot)
	{
		return EffectPool.Instantiate(FindEffect(name), vPos, rot);
	}

	// An effect the scene holds no prefab for is a blank one of that name.
	private GameObject FindEffect(string name)
	{
		// The search is a linear scan by exact, case-sensitive name, and the first match wins.
		GameObject found = System.Array.Find(m_Effects, effect => effect.name == name);
		if (found == null)
		{
			// The blank is kept inactive under this manager as a template. It is appended to
			// m_Effects, so a later call with the same name finds it instead of building another.
			found = new GameObject(name);
			found.AddComponent<SpriteRenderer>();
			found.AddComponent<ParticleSystem>();
			found.AddComponent<Animation>();
			found.SetActive(false);
			found.transform.parent = transform;
			// Builds a new array one element longer, and the field is replaced by it.
			m_Effects = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Append(m_Effects, found));
		}
		return found;
	}

	/// <summary>
	/// Used for effects that ride on a target. The effect is placed at the parent's position and
	/// then parented, so it moves along with the parent.
	/// </summary>
	private GameObject CreateEffect(string name, Transform parent)
	{
		GameObject effect = CreateEffect(name, parent.position);
		effect.transform.parent = parent;
		return effect;
	}

	public void DestroyEffect(GameObject effect, float fTime = 0f)
	{
		EffectPool.Destroy(effect, fTime);
	}

	/// <summary>
	/// Copies the source's current sprite frame into a tinted ghost. The ghost follows the source
	/// if bFollow is set, and its removal through the pool is scheduled fTime seconds later.
	/// </summary>
	public GameObject CreateGhost(SpriteRenderer source, Color color, float fTime, bool bFollow)
	{
		GameObject ghost = CreateEffect("Effect_Ghost", source.transform.position, source.transform.rotation);
		SpriteRenderer renderer = ghost.GetComponent<SpriteRenderer>();
		renderer.sprite = source.sprite;
		renderer.color = color;
		if (bFollow)
			ghost.transform.parent = source.transform;
		DestroyEffect(ghost, fTime);
		return ghost;
	}

	public void SetEffectAttack(string tag, Transform attackPosition, bool bLeft, bool bPowerHit)
	{
		// A 180° turn about Y mirrors the effect for a left-facing strike. The caller's tag is
		// copied onto the effect.
		GameObject effect = CreateEffect(bPowerHit ? "Effect_PowerHit" : "Effect_Hit", attackPosition.position, Quaternion.Euler(0, bLeft ? 180f : 0f, 0));
		effect.tag = tag;
	}

	public void SetEffectAvatar(Vector3 vPos, int iCount)
	{
		for (int i = 0; i < iCount; i++)
			CreateEffect("Effect_Avatar", vPos);
	}

	public void SetEffectBackRay(Color color)
	{
		// The ray is created once on the hero and reused, so later calls only recolour it.
		if (m_BackRay == null)
			m_BackRay = CreateEffect("Effect_BackRay", GameManager.Instance.m_Hero.ThisTransform);
		m_BackRay.GetComponentInChildren<SpriteRenderer>().color = color;
	}

	public void ClearEffectBackRay()
	{
		DestroyLasting(ref m_BackRay);
	}

	public void SetEffectLightUp(bool bOn, Transform target = null)
	{
		// target must be given when bOn is true, because the private CreateEffect reads
		// parent.position.
		if (bOn)
			m_LightUp = CreateEffect("Effect_LightUp", target);
		else
			DestroyLasting(ref m_LightUp);
	}

	public void SetEffectBlizzard(Vector3 vPos)
	{
		m_Blizzard = CreateEffect("Effect_Blizzard", vPos);
	}

	public void ClearEffectBlizzard(Vector3 vPos)
	{
		DestroyLasting(ref m_Blizzard);
		// The end effect spawns at vPos whether or not a blizzard was active.
		CreateEffect("Effect_Blizzard_End", vPos);
	}

	public void SetEffectLeafStormAvatar(Vector3 vPos)
	{
		m_LeafStorm = CreateEffect("Effect_LeafStorm", vPos);
	}

	public void ClearEffectLeafStorm()
	{
		DestroyLasting(ref m_LeafStorm);
	}

	public void SetEffectDelayStrikeWave(Transform target)
	{
		CreateEffect("Effect_DelayStrikeWave", target.position);
	}

	public void SetEffectEnemydash(Vector3 vPos)
	{
		CreateEffect("Effect_Enemydash", vPos);
	}

	public void SetEffectHeal(Transform target)
	{
		CreateEffect("Effect_Heal", target);
	}

	public void SetEffectIronfist(Transform target)
	{
		CreateEffect("Effect_Ironfist", target);
	}

	public void SetEffectLastHit(Vector3 vPos)
	{
		CreateEffect("Effect_LastHit", vPos);
	}

	public void SetPoisonEffectCreate()
	{
		CreateEffect("Effect_Poison", GameManager.Instance.m_Hero.ThisTransform);
	}

	public void SetRetroMode(bool bOn)
	{
		m_RetroFilmEffect.enabled = bOn;
	}

	public void SetStormMode(bool bOn)
	{
		m_StormEffect.enabled = bOn;
	}

	public void SetGrayMode(bool bOn)
	{
		m_GrayMode.SetActive(bOn);
	}

	/// <summary>
	/// Resets all three screen modes and every lasting effect. Here the blizzard is removed without
	/// spawning its end effect.
	/// </summary>
	public void ClearModeEffect()
	{
		SetRetroMode(false);
		SetStormMode(false);
		SetGrayMode(false);
		ClearEffectBackRay();
		SetEffectLightUp(false);
		ClearEffectLeafStorm();
		DestroyLasting(ref m_Blizzard);
	}

	private void DestroyLasting(ref GameObject effect)
	{
		// The ref parameter lets this null the caller's own field, so a later set call starts
		// fresh and IsEffectLightUpOn reads false.
		if (effect != null)
			DestroyEffect(effect);
		effect = null;
	}
}
