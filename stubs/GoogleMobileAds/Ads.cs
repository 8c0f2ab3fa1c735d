// Stand-in for Google's mobile ads plugin (GoogleMobileAds.Api): LoadAd makes an ad loaded, Show
// and Hide go to the player's trace, and showing an interstitial uses it up. No ad is fetched.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdSize { Banner }

    public enum AdPosition { Top, Bottom }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        readonly AdPosition position;
        internal bool loaded, shown;

        public BannerView(string adUnitId, AdSize size, AdPosition position) { this.position = position; }

        public void LoadAd(AdRequest request) { loaded = true; }

        public void Show()
        {
            if (loaded && !shown) Player.Log("ad: " + position + " banner shown");
            shown = loaded;
        }

        public void Hide()
        {
            if (shown) Player.Log("ad: " + position + " banner hidden");
            shown = false;
        }
    }

    public class InterstitialAd
    {
        internal bool loaded;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (loaded) Player.Log("ad: interstitial shown");
            loaded = false;
        }
    }
}
