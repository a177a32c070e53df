// Stand-in for the Google Mobile Ads plug-in (global namespace): no ads are served; each call is
// logged, and a banner logs when it is shown or hidden.
using UnityEngine;

public enum GADBannerSize { BANNER }

public static class GoogleMobileAd
{
    public static void Init() { Debug.Log("GoogleMobileAd: init"); }
    public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        Debug.Log("GoogleMobileAd: banner " + size + " at " + anchor);
        return new GoogleMobileAdBanner();
    }
    public static void LoadInterstitialAd() { Debug.Log("GoogleMobileAd: load interstitial"); }
    public static void ShowInterstitialAd() { Debug.Log("GoogleMobileAd: show interstitial"); }
}

public class GoogleMobileAdBanner
{
    bool shown;
    // The menu calls these every frame, so only a change is logged.
    public void Show() { if (!shown) Debug.Log("GoogleMobileAd: banner shown"); shown = true; }
    public void Hide() { if (shown) Debug.Log("GoogleMobileAd: banner hidden"); shown = false; }
}
