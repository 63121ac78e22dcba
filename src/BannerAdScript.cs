using UnityEngine;
using GoogleMobileAds.Api;

public class BannerAdScript : MonoBehaviour 
{
	private BannerView bannerView;
	public static BannerAdScript instance;

	void Awake()
	{
		MakeSingletone ();
	}

	void MakeSingletone ()
	{
		if(instance != null)
		{
			Destroy (this.gameObject);
		}
		else
		{
			instance = this;
			RequestBanner ();
			DontDestroyOnLoad (this.gameObject);
		}
	}

	void RequestBanner()
	{
		#if UNITY_ANDROID
		string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
		#elif UNITY_IPHONE
		string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
		#else
		string adUnitId = "unexpected_platform";
		#endif

		bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
		bannerView.LoadAd (new AdRequest.Builder ().Build ());
	}

	public void ShowBanner()
	{
		bannerView.Show ();
	}
}
