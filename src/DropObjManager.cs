// Objects that fall into the battle (pots and crates to smash), and the frozen dead left by a freeze.
using System.Collections.Generic;
using UnityEngine;

public class DropObjManager : MonoBehaviour
{
	public static DropObjManager Instance;

	public GameObject[] m_DropObjects;
	public GameObject[] m_SmashDropObjects;
	public float m_fDropHeight = 6f;
	public float m_fDropRange = 5f;

	public List<GameObject> m_FreezDeathList = new List<GameObject>();

	private GameObject[] m_CurObjects;
	private List<GameObject> m_DropObjList = new List<GameObject>();

	void Awake()
	{
		Instance = this;
		// The plain drop set is used until SetObjectArraylist(true) switches to the smash set.
		m_CurObjects = m_DropObjects;
	}

	public void SetObjectArraylist(bool bSmash)
	{
		m_CurObjects = bSmash ? m_SmashDropObjects : m_DropObjects;
	}

	/// <summary>
	/// iRate is the chance handed to Util.CheckProbability, and bForce skips that roll. The object
	/// appears m_fDropHeight above the hero and up to m_fDropRange to either side. For example, a
	/// hero at x = 2 with the defaults gives x from -3 to 7 and y raised by 6.
	/// </summary>
	public void Add(int iRate, bool bForce)
	{
		if (!bForce && !Util.CheckProbability(iRate))
			return;

		Vector3 vPos = GameManager.Instance.m_Hero.Position;
		vPos.x += Random.Range(-m_fDropRange, m_fDropRange);
		vPos.y += m_fDropHeight;
		// The drop is kept in m_DropObjList so SetupTheOne and Clear_DropObj can reach it.
		// m_CurObjects must hold at least one prefab, because index 0 is read even from an empty
		// array.
		m_DropObjList.Add(ItemPool.Instantiate(m_CurObjects[Random.Range(0, m_CurObjects.Length)], vPos, Quaternion.identity));
	}

	/// <summary>
	/// Hides every tracked drop while bTheOne is true and shows them all again when it is false.
	/// </summary>
	public void SetupTheOne(bool bTheOne)
	{
		foreach (GameObject obj in m_DropObjList)
			obj.SetActive(!bTheOne);
	}

	/// <summary>
	/// Sends the drops back to ItemPool and the frozen dead to CharacterPool, and leaves both lists
	/// empty.
	/// </summary>
	public void Clear_DropObj()
	{
		foreach (GameObject obj in m_DropObjList)
			ItemPool.Destroy(obj);
		m_DropObjList.Clear();
		ClearFreezDeathList();
	}

	public void ClearFreezDeathList()
	{
		foreach (GameObject obj in m_FreezDeathList)
			CharacterPool.Destroy(obj);
		m_FreezDeathList.Clear();
	}
}
