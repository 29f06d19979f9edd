// The small panel that follows an enemy on screen while it lives.
using UnityEngine;

public class UIEnemyPanel : MonoBehaviour
{
	private Enemy m_Owner;

	public void SetOwner(Enemy owner)
	{
		m_Owner = owner;
		gameObject.SetActive(true);
	}

	void Update()
	{
		if (m_Owner == null || m_Owner.IsDeath || !m_Owner.ThisObject.activeSelf)
		{
			m_Owner = null;
			UIPool.Destroy(gameObject);
			return;
		}
		transform.position = Util.Convert3DToNGUI(m_Owner.m_HitPosition.position, 0f);
	}
}
