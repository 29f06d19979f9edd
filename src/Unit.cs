// Anything on the battle line that the hero can hit: characters, weapons in flight, the ball.
using UnityEngine;

public class Unit : MonoBehaviour
{
	/// <summary>
	/// Left and Right are -1 and 1, so a direction can be cast to int and used as a sign.
	/// </summary>
	public enum eDirection { Left = -1, None = 0, Right = 1, Max = 2, LEFT = Left, RIGHT = Right }

	protected float m_fLife;

	public bool AleadySelected { get; set; }
	public bool IsSkillDeath { get; set; }

	public virtual float Life { get { return m_fLife; } set { m_fLife = value; } }
	/// <summary>
	/// The default GetHit takes one life per hit, so a unit with Life 1 dies on its first hit.
	/// </summary>
	public virtual bool IsDeath { get { return m_fLife <= 0; } }
	public virtual bool IsWeapon { get { return false; } }

	public GameObject ThisObject { get { return gameObject; } }
	public Transform ThisTransform { get { return transform; } }
	public Vector3 Position { get { return transform.position; } set { transform.position = value; } }

	/// <summary>
	/// Hero x minus unit x: with the hero at 0 and the unit at 2 this gives -2, so IsDirectionLeft
	/// is true for a unit to the hero's right.
	/// </summary>
	public float HeroDistance { get { return GameManager.Instance.m_Hero.Position.x - Position.x; } }
	public virtual bool IsDirectionLeft { get { return HeroDistance < 0; } }

	public void AddPosX(float fX)
	{
		Vector3 vPos = Position;
		vPos.x += fX;
		Position = vPos;
	}

	public virtual void GetHit(Unit attacker = null)
	{
		Life -= 1;
	}
}
