/*
 * Calls the Admob singleton. inIt passes it the banner and interstitial IDs and hooks a logger for
 * native banner events. createBanner shows a native banner at the top or bottom center.
 * createPopup loads an interstitial and shows it when ready. Disabling the component removes all
 * banners.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using admob;
public class initAds : MonoBehaviour
{
    public string bannerID;
    public string popupID;

    public bool topPos = false;
    public Admob ad;

    private bool adscreated = false;

    void Start()
    {
       
    }

    public void inIt()
    {
        ad = Admob.Instance();
        ad.nativeBannerEventHandler += onNativeBannerEvent;

        ad.initAdmob(bannerID, popupID);

               Debug.Log("Inited");
    }

    void OnDisable()
    {
        RemoveBanner();
    }
    void onNativeBannerEvent(string eventName, string msg)
    {

        Debug.Log("handler onAdmobNativeBannerEvent---" +  eventName + "   " + msg );
    }
    
    public void createBanner()
    {
        if (topPos)
        {
            // Pixels are divided by dpi/160 to get density-independent units. For example, a
            // 1080x1920 screen at 480 dpi has a factor of 3, giving a full width of 360 and half
            // the height, 320.
            Admob.Instance().showNativeBannerRelative(new AdSize((int)(Screen.width/(Screen.dpi / 160)),  (int)(Screen.height / (Screen.dpi / 160)) / 2)
     , AdPosition.TOP_CENTER, 0, bannerID, "defaultNativeBanner");
        }
        else
        {
           Admob.Instance().showNativeBannerRelative(new AdSize((int)(Screen.width / (Screen.dpi / 160)), (int)(Screen.height / (Screen.dpi / 160)) / 2)
    , AdPosition.BOTTOM_CENTER, 0, bannerID, "defaultNativeBanner");
        }
    }
    public void RemoveBanner()
    {
        Admob.Instance().removeAllBanner();
    }

    public void createPopup()
    {
        Admob.Instance().loadInterstitial();
        StartCoroutine(ShowInterstitial());
    }

    public void nativeAds()
    { 
    
    }


    IEnumerator ShowInterstitial()
    {
        // WaitUntil checks readiness every frame, so the coroutine keeps waiting for as long as no
        // interstitial is ready.
        yield return new WaitUntil(() => Admob.Instance().isInterstitialReady() == true);
        Admob.Instance().showInterstitial();
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
