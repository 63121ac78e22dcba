// Stand-in for the mobile ads SDK (not its code): there is no ad network here, so every load fails
// with OnAdFailedToLoad and IsLoaded() stays false. A banner remembers whether it was shown.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public readonly string AdUnitId;

		public InterstitialAd(string adUnitId) { AdUnitId = adUnitId; }
		public void LoadAd(AdRequest request) => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No ad network" });
		public bool IsLoaded() => false;
		public void Show() { }
		public void Destroy() { }
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition { Top, Bottom }

	public class BannerView
	{
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public bool IsShown { get; private set; }

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
		public void LoadAd(AdRequest request) => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No ad network" });
		public void Show() => IsShown = true;
	}
}
