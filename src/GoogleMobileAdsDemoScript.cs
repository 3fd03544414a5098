/*
 * Loads and shows a bottom banner and an interstitial ad through the Google Mobile Ads API, and
 * keeps the object alive across scene loads. Both ads are requested in Awake, and each request is
 * built by CreateAdRequest from the noPersonalized preference. Ad events feed back into the
 * request methods: a loaded banner is shown, a failed or closed banner is requested again, and the
 * interstitial is reloaded after a failure, on opening and on closing.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
	public static string OutputMessage
	{
		set { outputMessage = value; }
	}
	[SerializeField]
    public  string bannerId;
    [SerializeField]
    public  string interstitialId;
	static string outputMessage = string.Empty;

	private BannerView bannerView;
	private InterstitialAd interstitial;
	private NativeExpressAdView nativeExpressAdView;
	private RewardBasedVideoAd rewardBasedVideo;

	private float deltaTime = 0.0f;

	/// <summary>
	/// Runs before Start, so both ads begin loading as soon as the object wakes; bannerId and
	/// interstitialId must already be set in the Inspector by then.
	/// </summary>
	void Awake(){
			RequestBanner();
            RequestInterstitial();
	}
    public void Start(){
        DontDestroyOnLoad(this.gameObject);
    }
	public void Update()
	{
        // Exponential moving average of frame time with weight 0.1: from 0 with a 0.02 s frame,
        // deltaTime becomes 0.002, then 0.0038 on the next such frame.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

	private AdRequest CreateAdRequest()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so only an explicit 1 sends npa=1; apart
        // from that extra, both branches add the same keywords and child-directed flag.
        if (PlayerPrefs.GetInt("noPersonalized") == 1)
        {
            return new AdRequest.Builder()
                    .AddKeyword("game")
                     .AddKeyword("fight")
                     .AddKeyword("ladybug")
                     .AddKeyword("ladybug and cat noir")
                     .AddKeyword("ladybug miraculous")
                     .AddKeyword("girl")
                     .AddKeyword("cat")
                     .AddKeyword("dog")

                    .TagForChildDirectedTreatment(false)
                    .AddExtra("npa", "1")
                    .Build();

        }
        else
        {
            return new AdRequest.Builder()
                .AddKeyword("game")
                 .AddKeyword("fight")
                 .AddKeyword("ladybug")
                 .AddKeyword("ladybug and cat noir")
                 .AddKeyword("ladybug miraculous")
                 .AddKeyword("girl")
                 .AddKeyword("cat")
                 .AddKeyword("dog")

                .TagForChildDirectedTreatment(false)
                .AddExtra("npa", "0")
                .Build();
        }
    }

    private void RequestBanner()
	{
		// Destroys any previous banner before replacing it, since the failed and closed handlers
		// call this method again; on the first call bannerView is null and nothing happens.
		bannerView?.Destroy();

		// Create a banner at the bottom of the screen.
		bannerView = new BannerView(bannerId, AdSize.SmartBanner, AdPosition.Bottom);

		// Register for ad events.
		bannerView.OnAdLoaded += this.HandleAdLoaded;
		bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
		bannerView.OnAdOpening += this.HandleAdOpened;
		bannerView.OnAdClosed += this.HandleAdClosed;
		bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;

		// Load a banner ad.
		bannerView.LoadAd(this.CreateAdRequest());
    }
    public void showBanner()
    {
        bannerView.Show();
    }
    public void hideBanner()
    {
        bannerView.Hide();
    }

    public void RequestInterstitial()
	{
		// Create an interstitial.
		interstitial = new InterstitialAd(interstitialId);

		// Register for ad events.
		interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
		interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
		interstitial.OnAdOpening += this.HandleInterstitialOpened;
		interstitial.OnAdClosed += this.HandleInterstitialClosed;
		interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

		// Load an interstitial ad.
		interstitial.LoadAd(this.CreateAdRequest());
	}

    public void ShowInterstitial()
    {
        // When no ad is ready, nothing is shown and only a fresh load starts, so the caller must
        // call again later to show it.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            RequestInterstitial();
        }
    }


    #region Banner callback handlers

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        showBanner();
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		RequestBanner();
	}

	public void HandleAdOpened(object sender, EventArgs args)
	{
		
	}

	public void HandleAdClosed(object sender, EventArgs args)
	{
		RequestBanner();
	}

	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
        bannerView.Destroy();
    }

	#endregion

	#region Interstitial callback handlers

	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		RequestInterstitial();
	}

	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		// A new interstitial is created and starts loading as soon as the current one opens, so
		// one can be ready for the next ShowInterstitial.
		RequestInterstitial();
	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		RequestInterstitial();
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		interstitial.Destroy();
    }

    #endregion
}
