/*
 * Keeps the shared ad state in static fields and registers the scene's instance in Ads.ads when
 * Start runs. While CheckTimeOutAdmobShow is running, it and AndroidRecMsg both try to clear
 * bShowAdmobIng. Whichever clears it first runs the pending Ads.action once and nulls it, so the
 * callback fires on either a native reply or a two-second timeout.
 */
using UnityEngine;
using System;
using System.Collections;

public class Ads:AdsFromResume
{
    public static bool bFirst = true;
    public static bool HasPlayedGame = false;
    public static bool LoadingAdsShowed = false;
    public static Ads ads;
    public static bool bRemoveAds = false;
    public static bool bShowAdmobIng = false;
    public static Action action = null;
    public static bool bAdShowing = false;

    public static bool bShowLcAd = true;

    public static string adsManagerClass = "lc.lcsdk.AdsManager";
    public static AndroidJavaClass jc;

    public static int showAdsCount = 0;
    static int show3Ads = -1;

    // Use this for initialization
    void Start ()
    {
        // AdsFromResume.OnApplicationPause only tries a resume ad once this is non-null, so no
        // resume ad is attempted before Start.
        ads = this;
        // strRemoveAds is set by its field initializer, so this writes "true" under that key on
        // every start.
        PlayerPrefs.SetString (strRemoveAds,"true");
    }
    
    public bool hasRewardAds()
	{
        return false;
    }

    public bool hasInterstitialAds()
    {
        return false;
    }

    public void showRewardedVideoAd()
    {
    }

    public void showInterstitialAd(Action act)
	{
    }

    public void showInterstitialAdNoAdLc(Action act)
    {
    }

    public void displayBanner()
    {
    }

    public void hideBanner()
    {
    }

    public void setbRemoveAds(bool b)
	{
	}

    protected IEnumerator CheckTimeOutAdmobShow()
    {
        float startTime = Time.realtimeSinceStartup;
        bShowAdmobIng = true;

        // If AndroidRecMsg clears the flag first, the loop ends without calling action, because
        // that path has already run it.
        while(bShowAdmobIng)
        {
            // Real time is used, so the timeout still expires when Time.timeScale is 0.
            if (Time.realtimeSinceStartup - startTime >= 2.0f)
            {
                if (bShowAdmobIng)
                {
                    bShowAdmobIng = false;
                    if (action != null)
                    {
                        action();
                    }
                    // Nulled so a later clear elsewhere cannot run the same callback a second
                    // time.
                    action = null;
                }
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    private string strRemoveAds = "bRemoveAdsStrSDK";

    public void ShowAdsLc()
    {
    }

    public void ShowAdsExitLc()
    {
    }
}
