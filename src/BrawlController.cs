// The brawl: a one-on-one fight with a brawler while the rest of the stream is pushed aside.
using UnityEngine;

public class BrawlController : MonoBehaviour
{
	public static BrawlController Instance;

	private static bool m_bBrawling;

	public static bool IsBrawling { get { return m_bBrawling; } }

	public float Speed { get; set; }

	private Enemy m_Brawler;

	public Enemy Brawler { get { return m_Brawler; } }
	public bool IsActive { get { return m_bBrawling && gameObject.activeSelf; } }

	void Awake()
	{
		Instance = this;
	}

	public void StartBrawl(Enemy brawler)
	{
		m_bBrawling = true;
		m_Brawler = brawler;
		GameManager.Instance.SetupBrawl();
	}

	public void CancelBrawl()
	{
		if (m_bBrawling)
			EndBrawl(null);
	}

	// A brawl won (its brawler struck down) pays the free attack's bonus for the hits it took.
	public void EndBrawl(Enemy winner)
	{
		if (m_Brawler != null && m_Brawler.IsDeath)
			SpecialAttackManager.Instance.SpecialAttackReward(SpecialAttackManager.eType.FreeAttack);
		SpecialAttackManager.Instance.Clear();
		m_bBrawling = false;
		m_Brawler = null;
		Speed = 0f;
	}
}
