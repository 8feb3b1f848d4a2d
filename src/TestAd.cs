/*
 * Sets up ad settings and the ad views on start, then exposes public methods that show or hide
 * individual ad kinds.
 */
using AdMob;
using GoogleMobileAds.Api;
using UnityEngine;

public class TestAd : MonoBehaviour
{
    private void Start()
    {
        // Builder settings are added before any Init, because the interstitial Init requests an ad
        // at once and reads them at that point.
        AdRequestBuilder.AddTestDevice("SIMULATOR");
        AdRequestBuilder.AddKeyWord("game");
        AdInitializer.Init("ca-app-pub-0000000000000000~0000000000");
        // Banner Init only stores settings; the banner is loaded when ShowBanner calls Show.
        AdBannerView.Init("ca-app-pub-0000000000000000/0000000001", AdSize.SmartBanner, AdPosition.Top);
        AdNativeExpressView.Init("ca-app-pub-0000000000000000/0000000002", new AdSize(320, 150), AdPosition.Top);
        AdInterstitialView.Init("ca-app-pub-0000000000000000/0000000003");
        AdRewardVideoView.Init("ca-app-pub-0000000000000000/0000000004");
    }

    public void ShowBanner()
    {
        AdBannerView.Show();
    }

    public void HideBanner()
    {
        AdBannerView.Hide();
    }

    public void ShowNativeExpress()
    {
        AdNativeExpressView.Show();
    }

    public void HideNativeExpress()
    {
        AdNativeExpressView.Hide();
    }

    public void ShowInterstitial()
    {
        AdInterstitialView.Show();
    }

    public void HideInterstitial()
    {
    }

    public void ShowRewardVideo()
    {
        AdRewardVideoView.Show();
    }
}
