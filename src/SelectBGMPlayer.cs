/*
 * Switches the music to the "select" clip whenever enabled. A select track that is already playing
 * keeps going.
 */
using UnityEngine;

public class SelectBGMPlayer : MonoBehaviour {

	void OnEnable () {
		BGMManager.Instance.SetBGM("select");
	}
	
	void OnDisable () {
	}
}
