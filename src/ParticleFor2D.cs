/*
 * Puts this object's particle renderer on the Foreground sorting layer once, at start.
 */
using UnityEngine;

public class ParticleFor2D : MonoBehaviour {

	// Use this for initialization
	void Start () {
		particleSystem.renderer.sortingLayerName = "Foreground";
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
