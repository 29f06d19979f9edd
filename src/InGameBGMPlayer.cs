/*
 * Its enable and disable handlers are empty, so attaching it changes nothing.
 */
using UnityEngine;

public class InGameBGMPlayer : MonoBehaviour {

	void OnEnable ()
	{
	}
	void OnDisable ()
	{
	}
}
