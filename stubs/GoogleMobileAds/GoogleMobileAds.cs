// Stand-in for Google Mobile Ads (AdMob) GoogleMobileAds.Api (no network here): a load succeeds while the network is reachable and raises the loaded event; showing a loaded ad prints one note.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);
		public static readonly AdSize MediumRectangle = new AdSize(300, 250);
		public int Width { get; }
		public int Height { get; }
		public AdSize(int width, int height) { Width = width; Height = height; }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class BannerView
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		readonly string adUnitId;
		readonly AdSize size;
		readonly AdPosition position;
		bool loaded, visible;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
			size = adSize;
			this.position = position;
		}

		/// Loads an ad; the view shows only after Show().
		public void LoadAd(AdRequest request)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
				return;
			}
			Set(visible, true);
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public void Show() => Set(true, loaded);
		public void Hide() => Set(false, loaded);
		public void Destroy() => Set(false, false);

		void Set(bool show, bool load)
		{
			bool was = visible && loaded;
			visible = show;
			loaded = load;
			if (!was && visible && loaded) UnityHost.Note($"AdMob banner {size.Width}x{size.Height} shown at {position} (unit {adUnitId})");
		}
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request) => loaded = Application.internetReachability != NetworkReachability.NotReachable;
		public bool IsLoaded() => loaded;

		/// Shows the loaded ad once; it must be loaded again for the next show.
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			UnityHost.Note($"AdMob interstitial shown (unit {adUnitId})");
		}

		public void Destroy() => loaded = false;
	}
}
