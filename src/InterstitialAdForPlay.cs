using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
public class InterstitialAdForPlay : MonoBehaviour 
{
	private InterstitialAd interstitial;
	public static InterstitialAdForPlay instance;
	public int adMangerTag;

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
			RequestInterstitial ();
			DontDestroyOnLoad (this.gameObject);
		}
	}

	void RequestInterstitial()
	{
		#if UNITY_EDITOR
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		#elif UNITY_ANDROID
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		#elif UNITY_IPHONE
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		#else
		string adUnitId = "unexpected_platform";
		#endif

		this.interstitial = new InterstitialAd(adUnitId);
		interstitial.OnAdLoaded += HandleInterstitialLoaded;
		interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.OnAdOpening += HandleInterstitialOpened;
		interstitial.OnAdClosed += HandleInterstitialClosed;
		interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

		AdRequest request = createAdRequest ();
		interstitial.LoadAd (request);
	}

	private AdRequest createAdRequest()
	{
		return new AdRequest.Builder()
			.Build();
	}

	public void ShowInterstitial (int tag)
	{
		adMangerTag = tag;
		if (interstitial.IsLoaded ()) 
		{
			interstitial.Show ();
		}
		else 
		{
			AdRequest request = createAdRequest ();
			interstitial.LoadAd (request);
			SceneManager.LoadSceneAsync ("LevelScene");
		}
	}

	public void HandleInterstitialLoaded(object sender, System.EventArgs args)
	{
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
	}

	public void HandleInterstitialOpened(object sender, System.EventArgs args)
	{
	}

	void HandleInterstitialClosing(object sender, System.EventArgs args)
	{
	}

	public void HandleInterstitialClosed(object sender, System.EventArgs args)
	{	
		// A shown interstitial cannot load again, so a new one is made for the next ad.
		interstitial.Destroy ();
		RequestInterstitial ();

		SceneManager.LoadSceneAsync ("LevelScene");
	}


	public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
	{
	}
}
