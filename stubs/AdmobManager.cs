// Stand-in for the AdMob plug-in's manager: no ad network is reached; it keeps and prints what a
// banner and an interstitial would do.
using UnityEngine;

public class AdmobManager : MonoBehaviour
{
    public static AdmobManager instance;
    public bool bannerShown, interstitialLoaded;

    void Awake()
    {
        instance = this;
    }

    public void RequestBanner()
    {
        bannerShown = true;
        print("AdmobManager: banner shown");
    }

    public void HideBannerAd()
    {
        bannerShown = false;
        print("AdmobManager: banner hidden");
    }

    public void RequestInterstitial(bool option)
    {
        interstitialLoaded = true;
        print("AdmobManager: interstitial loaded");
    }

    public bool IsInterstitialReady()
    {
        return interstitialLoaded;
    }

    public void ShowInterstitial()
    {
        if (interstitialLoaded)
            print("AdmobManager: interstitial shown");
        interstitialLoaded = false;
    }
}
