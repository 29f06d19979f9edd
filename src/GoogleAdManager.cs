/*
 * Lazily created singleton that builds and loads every banner and interstitial with one shared
 * AdRequest. The Instance getter runs Init once; Init reads the Android device ID and builds that
 * request, so NewBanner and NewInterstitial must be reached through Instance. Each factory keeps
 * only its latest ad in a static field. It destroys the previous banner or interstitial before
 * creating the next one.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using GoogleMobileAds.Api;
using UnityEngine;

public class GoogleAdManager
{
	private static GoogleAdManager _instance;
	private static BannerView bannerView;
	private static GoogleMobileAds.Api.InterstitialAd interstitial;
	private static AdRequest request;
	public static string adUnitIdForBanner = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_AD_UNIT_ID"; 
	private static string adUnitIdForInterstitial = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_ID";


	public static GoogleAdManager Instance {
		get {
			if (_instance == null){
				_instance = new GoogleAdManager();
				_instance.Init();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Reads Settings.Secure android_id through the current Unity activity's content resolver,
	/// using JNI calls.
	/// </summary>
	public static string GetAndroidID(){
		AndroidJavaClass up = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject> ("currentActivity");
		AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject> ("getContentResolver");
		AndroidJavaClass secure = new AndroidJavaClass ("android.provider.Settings$Secure");
		return secure.CallStatic<string> ("getString", contentResolver, "android_id");
	}
	public string  Md5Sum(string strToEncrypt)
	{
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		
		// hash bytes
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		
		// Convert the hash bytes to a string (base 16)
		string hashString = string.Empty;
		
		for (int i = 0; i < hashBytes.Length; i++)
		{
			// Each byte becomes two lowercase hex digits; for example, 10 gives a, padded to 0a.
			// Sixteen MD5 bytes give 32 characters.
			hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		
		return hashString.PadLeft(32, '0');
	}
	void Init(){
		string deviceId = GetAndroidID();
		string amid  = Md5Sum(deviceId).ToUpper();
		
		request = new AdRequest.Builder().Build();;
	}

	public BannerView NewBanner(BannerAd.Size size, AdPosition position){
		if (bannerView != null) {
			bannerView.Destroy ();
		}
		AdSize adSize;
		// Maps the enum to the library size, for example Leaderboard to AdSize.Leaderboard.
		// SmartBanner and any other value fall through to AdSize.SmartBanner.
		switch (size) {
		case BannerAd.Size.Banner:
			adSize = AdSize.Banner;
			break;
		case BannerAd.Size.IABBanner:
			adSize = AdSize.IABBanner;
			break;
		case BannerAd.Size.Leaderboard:
			adSize = AdSize.Leaderboard;
			break;
		case BannerAd.Size.MediumRectangle:
			adSize = AdSize.MediumRectangle;
			break;
		default:
			adSize = AdSize.SmartBanner;
			break;
		} 
		
		bannerView = new BannerView (adUnitIdForBanner, adSize, position);
		// The load starts at once, using the shared request built in Init.
		bannerView.LoadAd (request);
		return bannerView;
	}
	
	
	public GoogleMobileAds.Api.InterstitialAd NewInterstitial(){
		// Only one interstitial is held; the old one is destroyed before its replacement is
		// created and loaded.
		if (interstitial != null) {
			interstitial.Destroy ();
		}
		interstitial = new GoogleMobileAds.Api.InterstitialAd (adUnitIdForInterstitial);
		interstitial.LoadAd (request);
		return interstitial;
	}
}
