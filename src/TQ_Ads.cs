/*
 * Shows StartApp banner and AdTapsy interstitial ads unless the remove-ads purchase is recorded.
 * Start waits 1.2 seconds, then adsInit adds the banner, starts the AdTapsy session and hooks its
 * events. The first scheduling and every shown or failed interstitial queue another attempt 240
 * seconds later. Other scripts reach it through the static instance set in Awake.
 */
using UnityEngine;
using StartApp;
using System;
using UnityEngine.Assertions;

public class TQ_Ads : MonoBehaviour
{
    public static TQ_Ads instance {get; private set;}
    void Awake()
    { 
        instance = this;
    }
    private DateTime lastAdShown;
    public void hidebanner()
    {
        StartApp.StartAppWrapper.removeBanner(StartApp.StartAppWrapper.BannerPosition.BOTTOM);
    }
    void Start()
    {
        Invoke("adsInit",1.2f);
    }

    void adsInit()
    {
        if(dataManager.removeAdsPurchased)
        {
            return;
        }
        StartApp.StartAppWrapper.addBanner(StartApp.StartAppWrapper.BannerType.AUTOMATIC, StartApp.StartAppWrapper.BannerPosition.BOTTOM);

        AdTapsy.StartSessionAndroid("YOUR_ADTAPSY_APP_ID");
        AdTapsy.OnAdShown += () => {
            lastAdShown=System.DateTime.Now;
            Invoke("showFullScreenAd",240);
            Debug.Log("***AdTapsySDK.OnAdShown***");
        };
        AdTapsy.OnAdSkipped += () => {
            Debug.Log("***AdTapsySDK.OnAdSkipp***");
        };
        AdTapsy.OnAdFailedToShow += () => {
            Invoke("showFullScreenAd",240);
            Debug.Log("***AdTapsySDK.OnAdFailedToShow***");
        };
        AdTapsy.OnAdClicked += () => {
            Debug.Log("***AdTapsySDK.OnAdClicked***");
        };
        Invoke("showFullScreenAd",240);
    }

    public void checkIfAdIsRecentlyShown()
    {
        // lastAdShown starts at DateTime.MinValue, so the first call always passes the 30-second
        // check.
        if((System.DateTime.Now-lastAdShown).TotalSeconds>30)
        {
            showFullScreenAd();
        }
    }

    /// <summary>
    /// When AdTapsy reports no ad ready nothing is shown; only OnAdShown and OnAdFailedToShow
    /// schedule the next 240-second attempt.
    /// </summary>
    public void showFullScreenAd()
    {
        if(dataManager.removeAdsPurchased)
        {
            hidebanner();
            return;
        }
        if(AdTapsy.isAdReadyToShow())
        {
            AdTapsy.ShowInterstitial ();
        }
    }
}
