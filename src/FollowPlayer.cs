/*
 * Each frame, tracks the hero's x at the fixed height m_AddY, adding offset and the shake vector
 * m_vShake.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{

	public Vector3 offset;
	public float m_AddY;

	//搖晃的變量.
	public Vector3 m_vShake = Vector2.zero;
	
	private Transform player;

	void Awake()
	{
		player = GameObject.Find("Hero").transform;


		// From here on, offset also includes the object's placed starting position.
		offset += transform.position;
	}

	void Update () 
	{
		Vector3 pos = Vector3.zero;

		pos.x = player.position.x;
		pos.y = m_AddY;
		transform.position = pos + offset + m_vShake;
	}
}
