/*
 * On Android only, builds a top banner, a bottom banner and an interstitial that all share one ad
 * request, loads them and hides both banners. Other scripts then call showAd and hideAd with the
 * keys "top", "bottom" or "interstitial". On other platforms isAndroid stays false, so every
 * method does nothing and the ad fields stay null.
 */
using UnityEngine;

public class Ads : MonoBehaviour {

	GoogleMobileAds.Api.BannerView topBanner;
	GoogleMobileAds.Api.BannerView bottomBanner;
	GoogleMobileAds.Api.InterstitialAd interstitial;
	GoogleMobileAds.Api.AdRequest request;
	bool isAndroid = false;
	int counter = 0;

	void Start()
	{
		if (Application.platform == RuntimePlatform.Android) 
		{
			isAndroid = true;
		}

		if (isAndroid) 
		{
			topBanner = new GoogleMobileAds.Api.BannerView("ca-app-pub-0000000000000000/TOP_BANNER_UNIT_ID", GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Top);
			bottomBanner = new GoogleMobileAds.Api.BannerView("ca-app-pub-0000000000000000/BOTTOM_BANNER_UNIT_ID", GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Bottom);
			interstitial = new GoogleMobileAds.Api.InterstitialAd("ca-app-pub-0000000000000000/INTERSTITIAL_UNIT_ID");
			request = new GoogleMobileAds.Api.AdRequest.Builder().Build();

			topBanner.LoadAd(request);
			bottomBanner.LoadAd(request);
			interstitial.LoadAd(request);
			// Banners are hidden right after loading, so they stay invisible until showAd asks for
			// them.
			topBanner.Hide();
			bottomBanner.Hide();
		}
	}

	void Update () {
		
	}

	public void showAd(string select)
	{
		if (isAndroid) 
		{
			switch (select) 
			{
			case "top":
				topBanner.Show();
				break;
			case "bottom":
				bottomBanner.Show();
				break;
			case "interstitial":
				// Each call that doesn't show the ad adds one to counter, so the earliest show is
				// the fifth call: calls one to four raise it to 4, and call five passes 4 > 3 if
				// the ad is loaded.
				if (interstitial.IsLoaded() && counter > 3)
				{
					interstitial.Show();
					counter=0;
				}
				else {
					counter++;
					if (!(interstitial.IsLoaded()))
					{
						// An ad that isn't loaded is requested again, ready for a later call.
						interstitial.LoadAd(request);
					}
				}
				break;
			}

		}
	}

	public void hideAd(string select)
	{
		if (isAndroid) 
		{
			switch (select) 
			{
			case "top":
				topBanner.Hide();
				break;
			case "bottom":
				bottomBanner.Hide();
				break;
			}
		}
	}
}
