using UnityEngine;
using GoogleMobileAds.Api;

public class AdMobManager : MonoBehaviour
{
    public static AdMobManager instance;

    public string androidID;
    public string iosID;

	public InterstitialAd interstitial;

    public bool adReady;
    private string adUnitId;
    private bool isEventsReady = false;

	void OnDisable()
	{
		if (interstitial == null)
			return;
		interstitial.OnAdClosed -= Interstitial_OnAdClosed;
		interstitial.OnAdOpening -= Interstitial_OnAdOpening;
		interstitial.OnAdLoaded -= Interstitial_OnAdLoaded;
	}

	void Interstitial_OnAdLoaded(object sender, System.EventArgs e)
	{
		Debug.Log("AdMob On Ad Loaded");
	}

	void Interstitial_OnAdOpening(object sender, System.EventArgs e)
	{
		Debug.Log("AdMob On Ad Opening");
	}

	void Interstitial_OnAdClosed(object sender, System.EventArgs e)
	{
		StartRequestingAd();

		Debug.Log("AdMob On Ad Closed");
	}

	void Awake()
	{
        adReady = true;

		if (instance != null)
			return;

		instance = this;
        DontDestroyOnLoad(gameObject);

        #if UNITY_ANDROID
        string adUnitId = androidID;
        #elif UNITY_IOS
        string adUnitId = iosID;
        #else
        string adUnitId = androidID;
        #endif

		interstitial = new InterstitialAd(adUnitId);

		RequestAd();
    
	}

	public void StartRequestingAd()
	{
        Debug.Log("AdMobManager.instance.interstitial.IsLoaded = " + instance.interstitial.IsLoaded());

		if (!instance.interstitial.IsLoaded())
		{
            #if UNITY_ANDROID
            string adUnitId = androidID;
            #elif UNITY_IOS
            string adUnitId = iosID;
            #else
            string adUnitId = androidID;
            #endif
			if (interstitial != null)
			{
				interstitial.Destroy();
			}

			interstitial = new InterstitialAd(adUnitId);
			isEventsReady = false;

			RequestAd();
		}
	}

	public void RequestAd()
	{
		AdRequest request = new AdRequest.Builder().Build();

		if (!isEventsReady)
		{
			interstitial.OnAdClosed += Interstitial_OnAdClosed;
			interstitial.OnAdOpening += Interstitial_OnAdOpening;
			interstitial.OnAdLoaded += Interstitial_OnAdLoaded;

			isEventsReady = true;
		}

		interstitial.LoadAd(request);
	}

	public void ShowAdMobAd()
	{
		if (interstitial.IsLoaded())
		{
			interstitial.Show();

			Debug.Log("AdMob Show");
		}
		else {

			Debug.Log("Request Ad - No Ad");

			RequestAd();
		}
    

	}
}
