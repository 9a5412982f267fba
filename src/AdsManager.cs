/*
 * Static facade the game calls for ads. Full-screen calls run the given callback at once, and
 * reward calls go straight to GameInterface.gameInterface.Reward. Removing ads or suppressing the
 * resume ad only sets the flags that Ads and AdsFromResume read.
 */
using UnityEngine;
using System;

public class AdsManager
{
    public static bool bFirstFullAds = true;

    public static void ShowFullAds(Action action, bool bNoAdlc = true)
    {
        if (action != null)
        {
            action();
        }
    }

    public static void ShowFullAdsNoAdLc(Action action)
    {
		if (action != null)
		{
			action();
		}
    }

    public static void HideBanner()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor && !GameManager.bTestMode)
        {
        }
    }

    public static void ShowBanner()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor && !GameManager.bTestMode)
        {
        }
    }

    public static bool HasRewardAds()
    {
        return true;
    }

    public static bool HasInterstitialAds()
    {
        return true;
    }

    /// <summary>
    /// false makes the next resume skip its ad; AdsFromResume then sets the flag back to true, so
    /// it covers one return only.
    /// </summary>
    public static void SetResumeAd(bool b)
	{
        AdsFromResume.bShowAdsFromResume = b;
	}

    public static void ShowRewardAds()
	{
        // gameInterface must already be registered through SetInterface, or this throws
        // NullReferenceException.
        GameInterface.gameInterface.Reward("");
    }

	public static void ShowRewardAds(int i)
	{
        GameInterface.gameInterface.Reward("");
	}

	public static void ShowRewardAds(Action action, int i=-1)
	{
        // GameImp.Reward runs and clears rewardAction, so a later call without an action falls
        // through to its scene-based default.
        GameInterface.rewardAction = action;
        GameInterface.fr = i;
        Debug.Log("Lc++GetFreeCoint");
		GameInterface.gameInterface.Reward("");
	}

    public static void SetRemoveAds(bool b)
	{
        Ads.bRemoveAds = b;
	}

    public static void ShowAdsLc()
    {
    }

    public static void ShowAdsExitLc()
    {
    }
}
