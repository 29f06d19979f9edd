// The cannon a raid boss's colour enemy mans: it faces the side the enemy comes from.
using UnityEngine;

public class BossCannonWeapon : MonoBehaviour
{
	public void SetDir(int iDir)
	{
		Vector3 vScale = transform.localScale;
		vScale.x = Mathf.Abs(vScale.x) * iDir;
		transform.localScale = vScale;
	}
}
