// Stand-in for the Google Mobile Ads plug-in: ads load at once, show and close, with no network.
using System;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Bottom, Custom }

	public class AdSize
	{
		public AdSize(int width, int height)
		{
		}

		public static readonly AdSize Banner = new AdSize(320, 50);
		public static readonly AdSize MediumRectangle = new AdSize(300, 250);
		public static readonly AdSize IABBanner = new AdSize(468, 60);
		public static readonly AdSize Leaderboard = new AdSize(728, 90);
		public static readonly AdSize SmartBanner = new AdSize(-1, -2);
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class BannerView
	{
		public bool isLoaded;
		public bool isShown;

		public BannerView(string adUnitId, AdSize adSize, AdPosition adPosition)
		{
		}

		public BannerView(string adUnitId, AdSize adSize, AdPosition adPosition, float x, float y)
		{
		}

		public void LoadAd(AdRequest request)
		{
			isLoaded = true;
		}

		public void Show()
		{
			isShown = true;
		}

		public void Hide()
		{
			isShown = false;
		}

		public void Destroy()
		{
			isLoaded = false;
		}
	}

	public class InterstitialAd
	{
		bool m_Loaded;

		public event EventHandler<EventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;

		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			m_Loaded = true;
		}

		public bool IsLoaded()
		{
			return m_Loaded;
		}

		public void Show()
		{
			m_Loaded = false;
			if (AdClosed != null)
				AdClosed(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			m_Loaded = false;
		}
	}
}
