using UnityEngine;

public class PlayRandomSound : MonoBehaviour {
	public AudioClip[] clips;
	AudioSource source;
	// Use this for initialization
	void Start () {
		source = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void Play () {
		source.clip = clips [Random.Range (0, clips.Length)];
		source.Play();
	}
}
