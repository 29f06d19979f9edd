/*
 * Keeps one persistent component that loads interstitials through GoogleAdManager and shows them
 * once ready. Show loads an ad if none is held, hooks closing, failed loads and leaving the app to
 * Close, and then polls each frame until the ad has loaded. Close destroys the ad and loads the
 * next one, so an ad is ready for the following Show.
 */
using UnityEngine;
using System.Collections;
using System;
using GoogleMobileAds.Api;

public class InterstitialAd : MonoBehaviour
{
	GoogleMobileAds.Api.InterstitialAd interstitial;

	public static InterstitialAd Instance;

	/// <summary>
	/// The first instance survives scene loads; later copies destroy their own GameObject.
	/// </summary>
	void Awake(){
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}else{
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Checks IsLoaded once per frame and shows the ad on the first true result; with no
	/// interstitial, the coroutine ends at once.
	/// </summary>
	IEnumerator ShowWhenReady(){
		if(interstitial != null){
			while(true){
				if(interstitial.IsLoaded()){
					interstitial.Show ();
					yield return true;
					yield break;
				}
				yield return 0;
			}
		}
	}

	public static void Prepare()
	{
		if (Instance == null)
			return;
		Debug.Log ("InterstitialAd.Prepare:" + Instance.interstitial);
		Instance.interstitial = GoogleAdManager.Instance.NewInterstitial ();
	}
	
	public bool IsLoaded()
	{
		return interstitial != null && interstitial.IsLoaded();
	}

	public static void Destroy(){
		if (Instance != null && Instance.interstitial != null) {
			Instance.interstitial.Destroy ();
			Instance.interstitial = null;
		}
	}
	
	void Close(object sender, EventArgs e)
	{
		Debug.Log ("InterstitialAd.Close");
		if (interstitial != null)
			interstitial.Destroy ();
		Prepare ();
	}
	
	public static void Show(){
		if (Instance == null)
			return;
		if (Instance.interstitial == null)
			Prepare ();
		
		if (Instance.interstitial != null) {
			Debug.Log ("InterstitialAd.OnEnable:" + Instance.interstitial.IsLoaded ());
			Instance.interstitial.AdClosed -= Instance.Close;
			Instance.interstitial.AdFailedToLoad -= Instance.Close;
			Instance.interstitial.AdLeftApplication -= Instance.Close;
			Instance.interstitial.AdClosed += Instance.Close;
			Instance.interstitial.AdFailedToLoad += Instance.Close;
			Instance.interstitial.AdLeftApplication += Instance.Close;
		}
		
		Instance.StartCoroutine (Instance.ShowWhenReady ());
	}
	
	public static void ShowIfPossible()
	{
		Util.DebugLog ("Tester - ShowIfPossible : " + (Instance != null) + " " + (Instance != null && Instance.IsLoaded()));
		// Unlike Show, this never waits: nothing happens unless an ad has already loaded.
		if(Instance != null && Instance.IsLoaded())
			Show();
	}
}
