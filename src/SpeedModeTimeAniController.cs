/*
 * Relays parameterless ChangeToRed and ChangeToWhite, reachable through Unity messages or
 * animation events, to uihud.
 */
using UnityEngine;

public class SpeedModeTimeAniController : MonoBehaviour
{
    public UIHUD uihud;

	// Use this for initialization
	void Start ()
    {
	}

    void ChangeToRed()
    {
        uihud.ChangeToRed();
    }

    void ChangeToWhite()
    {
        uihud.ChangeToWhite();
    }
}
