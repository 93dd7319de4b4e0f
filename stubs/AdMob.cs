// Stand-in for the AdMob plugin's interstitial: no ad network here, so showing one is logged.
using UnityEngine;

public static class AndroidAdMobBannerInterstitial
{
    public static void ShowBanner() { Debug.Log("AdMob interstitial shows"); }
}
