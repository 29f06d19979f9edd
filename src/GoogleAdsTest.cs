/*
 * Debug screen with three buttons, each 100 pixels high, that toggle the smart banner, mid banner
 * and interstitial objects. Activating an object runs its components' OnEnable, and deactivating
 * it runs OnDisable.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleAdsTest : MonoBehaviour {
	public GameObject smartBanner , midBanner, interstitial;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI(){
		GUILayoutOption height = GUILayout.Height(100);
		
		if (GUILayout.Button ("SmartBanner", height)) {
			// An unassigned smartBanner only writes a log line.
			if(smartBanner != null)
			{
				smartBanner.SetActive(!smartBanner.activeSelf);
			}
			else
			{
				Debug.Log("WTH");
			}
		}
		if (GUILayout.Button ("MidBanner", height)) {
			midBanner.SetActive(!midBanner.activeSelf);
		}
		if (GUILayout.Button ("Interstitial", height)) {
			interstitial.SetActive(!interstitial.activeSelf);
		}
	}
}
