/*
 * Drives banner ads from scene objects. Enabling a component shows the shared banner and hides
 * whichever banner was shown last; disabling it hides the banner again. Banners come either from
 * GoogleAdManager.NewBanner at a preset edge, or from a custom size placed relative to the screen
 * centre. Nothing is shown for ad-free players or when the carrier flag in GameInfo is set.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;
using System.Security.Cryptography;

/// <summary>
/// Marker attribute that takes a type argument and keeps nothing.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
	public MonoPInvokeCallbackAttribute(Type type)
	{
	}
}

public class BannerAd : MonoBehaviour
{
	/// <summary>
	/// Banner last shown by any BannerAd, so that enabling another one can hide it first.
	/// </summary>
	private static BannerView currentShowing;

	public enum Size{
		Banner,
		MediumRectangle,			/** The dimensions of banner for medium rectangle ads are 300x250 density-independent pixels. */
		IABBanner,				/** The dimensions of banner for IAB ads are 468x60 density-independent pixels. */
		Leaderboard,				/** The dimensions of banner for Leaderboard ads are 728x90 density-independent pixels. */
		SmartBanner		/** The dimensions of banner for Smart Banner ads are screen width x 32|50|90 density-independent pixels. */
	};
	public BannerAd.Size size;

	public AdPosition position = AdPosition.Bottom;
	/// <summary>
	/// Static, so all BannerAd components share one banner; Prepare or OnEnable on any of them
	/// replaces it for the rest.
	/// </summary>
	public static BannerView bannerView;
	
	public void Prepare(){
		bannerView = GoogleAdManager.Instance.NewBanner(size, position);
		bannerView.Hide();
	}
	public void DestroyPreloadedAd(bool ifNotLoaded){
		// With ifNotLoaded true, only a banner that has not yet loaded is destroyed; with false,
		// it is destroyed regardless.
		if(bannerView != null)
			if(!ifNotLoaded || !bannerView.isLoaded){
				bannerView.Destroy();
				bannerView = null;
			}
	}
	
	void OnEnable()
	{
		if(PlayerInfo.Instance.isAdFree) return;
		if(GameInfo.IsKDDI) return;

		if(currentShowing != null && currentShowing != bannerView)
			currentShowing.Hide();
		currentShowing = bannerView;

		// While the enchant tap panel is active, no banner is created or shown.
		if (!UIManager.Instance.m_BanelEnchantTap.activeSelf) 
        {
            if (bannerView == null)
				bannerView = GoogleAdManager.Instance.NewBanner(size, position);
            else
                bannerView.Show();
        }
	}

	void OnDisable()
	{
		if(bannerView != null)	bannerView.Hide();
	}

	/// <summary>
	/// ゲームチュートリアル画面等に広告を出す。.
	/// </summary>
	/// <param name="width">Width.</param>
	/// <param name="hight">Hight.</param>
	/// <param name="posX">Position x.</param>
	/// <param name="posY">Position y.</param>
	public void ShowGameTipAdmobBanner(int width, int hight, float posX, float posY){
		if (bannerView != null) {
			bannerView.Destroy ();
		}
		
		// Offsets are measured from the screen centre with integer halving. For example, on
		// 1080x1920 with posX -100 and posY 200, the banner goes to (440, 1160).
		float screenX = Screen.width / 2 + posX,
		screenY = Screen.height / 2 + posY;
		AdSize adSize = new AdSize(width, hight);
		bannerView = new BannerView(GoogleAdManager.adUnitIdForBanner, adSize, AdPosition.Custom, screenX, screenY);
		
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
		bannerView.Show();
	}

	public void BannerView_Hide(){
		if(bannerView != null){
			// Setting it to null lets the next OnEnable build a fresh banner through NewBanner.
			bannerView.Destroy();
			bannerView = null;
		}
	}
}
