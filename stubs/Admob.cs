// Stand-in for the admob plug-in: the ad service is not rebuilt and serves no ads. Each request is
// written out; a banner shown raises nativeBannerEventHandler, and a loaded interstitial is ready.
using UnityEngine;

namespace admob
{
    public enum AdPosition { TOP_CENTER, BOTTOM_CENTER }

    public record AdSize(int width, int height);

    public class Admob
    {
        static Admob instance;
        public Action<string, string> nativeBannerEventHandler;
        bool interstitialLoaded;

        public static Admob Instance() => instance ??= new Admob();

        public void initAdmob(string bannerID, string interstitialID) =>
            Debug.Log("admob initAdmob " + bannerID + " " + interstitialID);

        public void showNativeBannerRelative(AdSize size, AdPosition position, int marginY, string adUnitID, string layout)
        {
            Debug.Log($"admob showNativeBannerRelative {size.width}x{size.height} {position} {marginY} {adUnitID} {layout}");
            nativeBannerEventHandler?.Invoke("onAdLoaded", "no ad served here");
        }

        public void removeAllBanner() => Debug.Log("admob removeAllBanner");

        public void loadInterstitial()
        {
            Debug.Log("admob loadInterstitial");
            interstitialLoaded = true;
        }

        public bool isInterstitialReady() => interstitialLoaded;

        public void showInterstitial()
        {
            Debug.Log("admob showInterstitial");
            interstitialLoaded = false;
        }
    }
}
