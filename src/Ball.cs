// The ball an enemy may carry into the stream; once loose it can be hit back like a foe.
using UnityEngine;

public class Ball : Unit
{
	private float m_fSpeed;

	public bool IsActive { get; set; }

	// Thrown by its carrier toward the hero, loose in the stream.
	public void Throw(Unit carrier, float fSpeed)
	{
		Position = carrier.Position;
		m_fSpeed = Mathf.Sign(HeroDistance) * fSpeed;
		Life = 1;
		IsActive = true;
	}

	// Struck by the hero: it flies back into the stream.
	public override void GetHit(Unit attacker = null)
	{
		Life = 0;
		m_fSpeed = -m_fSpeed;
	}

	// Strikes the hero on reaching him; struck back, it strikes down the first foe in its way or leaves the stream.
	void Update()
	{
		if (!IsActive || StreamManager.Instance.m_bStreamStop)
			return;

		AddPosX(m_fSpeed * Time.deltaTime);
		if (!IsDeath && Mathf.Abs(HeroDistance) < 0.32f)
		{
			GameManager.Instance.m_Hero.GetHit(this);
			EffectPool.Destroy(ThisObject);
		}
		else if (IsDeath)
		{
			Unit foe = StreamManager.Instance.GetEnemyList().Find(unit => !unit.IsDeath && !unit.IsWeapon && Mathf.Abs(unit.Position.x - Position.x) < 0.32f);
			if (foe != null)
				foe.GetHit(GameManager.Instance.m_Hero);
			if (foe != null || Mathf.Abs(HeroDistance) > 8f)
				EffectPool.Destroy(ThisObject);
		}
	}

	void OnDespawned()
	{
		IsActive = false;
		StreamManager.Instance.SetBallAsNull();
	}
}
