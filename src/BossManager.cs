// The boss rounds: whether a boss is on and the boss's lives that the HUD bar measures; a boss round's stream brings
// the one boss, a colour foe that gets up again until its lives are spent.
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
		if (GameMode.m_Mode == GameMode.eMode.BossRound)
			StreamManager.Instance.SetStreamEnemy(1);
	}

	public void End()
	{
		m_bActive = false;
	}
}
