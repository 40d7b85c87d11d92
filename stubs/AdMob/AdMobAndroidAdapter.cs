// Stand-in for the AdMob banner and interstitial adapter (a MonoBehaviour on AdMobAndroidBanner):
// keeps the state its callers read back and serves no ad, so no interstitial is ever ready.
using UnityEngine;

public class AdMobAndroidAdapter : MonoBehaviour
{
    public bool IsBannerEnabled;
    public string bannerSize;
    public bool interstitialRequested;
    bool fullScreenAdDisplay = true;

    void Awake()
    {
        // The banner outlives scene loads, as the plugin's object does.
        DontDestroyOnLoad(this);
    }

    public void InitAdmobBinding(string publisherId, string interstitialId) { Debug.Log("AdMob init " + publisherId); }
    public void SetBannerSizeTo320x50() { bannerSize = "320x50"; }
    public void SetBannerSizeTo468x60() { bannerSize = "468x60"; }

    public void RequestInterstital()
    {
        interstitialRequested = true;
        Debug.Log("AdMob RequestInterstital");
    }

    public bool IsInterstialReady() { return false; }
    public void DisplayInterstital() { Debug.Log("AdMob DisplayInterstital"); }
    public bool IsEnabledFullScreenAdDisplay() { return fullScreenAdDisplay; }
    public void DisableFullScreenAdDisplay() { fullScreenAdDisplay = false; }

    public void EnableBanner(string location)
    {
        IsBannerEnabled = true;
        Debug.Log("AdMob banner shown at " + location);
    }

    public void DisableBanner(string location)
    {
        IsBannerEnabled = false;
        Debug.Log("AdMob banner hidden at " + location);
    }
}
