// The raid boss: stands at one side of the stream, fires cannon balls and sends colour enemies to man its cannon.
using UnityEngine;

public class InGameBoss : MonoBehaviour
{
	public enum eCreateEnemyType { Nomal, Colour }

	public Unit.eDirection m_Direction = Unit.eDirection.Right;
	public Transform m_ColourPosition;

	private int[] m_iCreateEnemyCount = new int[2];

	public int Life { get; set; }
	public bool IsActiveColour { get; set; }

	void OnEnable()
	{
		Life = BossManager.Instance.Life;
		IsActiveColour = false;
		m_iCreateEnemyCount = new int[2];
	}

	public void AddCreateEnemyCount(bool bAdd, eCreateEnemyType type)
	{
		m_iCreateEnemyCount[(int)type] += bAdd ? 1 : -1;
	}

	public Vector3 CreatePosition(eCreateEnemyType type)
	{
		return type == eCreateEnemyType.Colour ? m_ColourPosition.position : transform.position;
	}

	public void SetActive(bool bActive)
	{
		gameObject.SetActive(bActive);
	}
}
