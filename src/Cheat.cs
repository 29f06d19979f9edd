/*
 * While aniTypeIndex is anything but -1, Update rewrites Config every frame to allow no enemies
 * and zero every special-hit and death-style probability, and with noDamage on it also resets the
 * hero's life to 1000.
 */
using UnityEngine;

public class Cheat : MonoBehaviour
{
	public static Cheat Instance;

	public int aniTypeIndex = -1;
	public bool noDamage = true;
	public bool cheatOn{
		get{
			return aniTypeIndex != -1;
		}
	}
	void Awake(){
		Instance = this;
	}
	void Update () {
		if(cheatOn){
			// These values are rewritten every frame, so Config changes made elsewhere are
			// overwritten while the cheat is on.
			Config.Instance.enemyMaxCount = 0;
			Config.Instance.probabilityImpaleActive = 0.0f;
			Config.Instance.probabilityXyActiveActive = 0.0f;
			Config.Instance.probabilityEnvActive = 0.0f;
			Config.Instance.probabilityFatalityActive = 0.0f;
			Config.Instance.probabilityFatalityWeaponActive = 0.0f;
			Config.Instance.probabilityDelayedStrikeActive = 0.0f;
			Config.Instance.probabilityPowerHitActive = 0.0f;
			Config.Instance.probabilityStyleHitActiveActive = 0.0f;
			Config.Instance.probabilityDeathFaceplant = 0.0f;
			Config.Instance.probabilityDeathFlip = 0.0f;
			Config.Instance.probabilityDeathSplat = 0.0f;
			Config.Instance.probabilityDeathFly = 0.0f;
			Config.Instance.probabilityDeathDropObject = 0.0f;
			if(noDamage){
				GameManager.Instance.m_Hero.Life = 1000.0f;
			}
		}
	}
}
