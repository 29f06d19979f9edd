// The boss rounds: whether a boss is on and the boss's total life that the HUD bar measures.
using UnityEngine;

public class BossManager : MonoBehaviour
{
	public static BossManager Instance;

	private static bool m_bActive;

	public static bool IsActive { get { return m_bActive; } }

	public int Life { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	public void Setup()
	{
		m_bActive = true;
		Life = Config.m_CurInfo.colourMaxLifeCount;
	}

	public void End()
	{
		m_bActive = false;
	}
}
