/*
 * Static bridge between game code and the platform. It records game state in GameLc and wraps
 * native calls through U3dCall behind a check that skips them in the Windows editor or in test
 * mode. Calls that open another app or screen first call AdsManager.SetResumeAd(false), so coming
 * back does not trigger the resume ad. Purchases store their callback in GameInterface.payAction,
 * which GameImp.Pay later runs once.
 */
using System;
using UnityEngine;

public class GameManager
{
    public static bool bUnityRank = true;
    /// <summary>
    /// When true, native paths are bypassed on a device just as in the editor.
    /// </summary>
    public static bool bTestMode  = false;

    public static void SetTestMode(bool bTest)
    {
        bTestMode = bTest;
    }

    public static void SetbUnityRank(bool bur)
    {
        bUnityRank = bur;
    }

    public static void SetGameState(GameStateLc gs)
    {
        GameLc.gameState = gs;
    }

    public static void SetPackage(string pn)
    {
        GameLc.packageName = pn;
    }

    public static bool CheckPackage()
    {
        return true;
    }

    public static void RateGame() 
	{
        if (Application.platform != RuntimePlatform.WindowsEditor && !bTestMode)
        {
            // Set before the native call, because leaving the app triggers OnApplicationPause and
            // the resume that follows reads bShowAdsFromResume.
            AdsManager.SetResumeAd(false);
            U3dCall.RateGame();
        }
	}

	public static void ShareOther()
	{
        if (Application.platform != RuntimePlatform.WindowsEditor && !bTestMode)
        {
            AdsManager.SetResumeAd(false);
            U3dCall.ShareOther();
        }
	}

    public static void OpenDownload(string pName)
    {
        if (Application.platform != RuntimePlatform.WindowsEditor && !bTestMode)
        {
            AdsManager.SetResumeAd(false);
            U3dCall.OpenDownload(pName);
        }
    }

    public static void ShowLeaderboardsRequested()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor && !bTestMode)
        {
            AdsManager.SetResumeAd(false);
            U3dCall.ShowLeaderboardsRequested();
        }
    }

    public static void ShowAchievementsRequested()
	{
        if (Application.platform != RuntimePlatform.WindowsEditor && !bTestMode)
        {
            AdsManager.SetResumeAd(false);
            U3dCall.ShowAchievementsRequested();
        }
	}

	public static void submitScore(string lbItem,int score)
	{
        // On a device the score goes to U3dCall; in the editor or test mode it is only logged.
        if (Application.platform != RuntimePlatform.WindowsEditor && !bTestMode)
		{
            U3dCall.submitScore(lbItem,score);
		}
        else
        {
            Debug.Log("submitScore:"+score);
        }
	}
	public static void unlockAchievement(string amItem)
	{
        if (Application.platform != RuntimePlatform.WindowsEditor && !bTestMode)
		{
			U3dCall.unlockAchievement(amItem);
		}
	}

    public static void GameStart()
    {
        // GameStart and BackMenu both set MENU.
        SetGameState(GameStateLc.MENU);
        Debug.Log("Lc++GameStart");
    }

    /// <summary>
    /// LoadGame, GamePause, GameOver, BackMenu and MoreGame share one pattern: set
    /// GameLc.gameState, log, then run the action synchronously if one is given.
    /// </summary>
    public static void LoadGame(System.Action action)
    {
        SetGameState(GameStateLc.GAMEPLAY);
        Debug.Log("Lc++LoadGame");
        if (action != null)
        {
            action();
        }
    }

    public static void GamePause(System.Action action)
    {
        SetGameState(GameStateLc.PAUSE);
        Debug.Log("Lc++GamePause");
        if (action != null)
        {
            action();
        }
    }

    public static void GameOver(System.Action action)
    {
        SetGameState(GameStateLc.GAMEOVER);
        Debug.Log("Lc++GameOver");
        if (action != null)
        {
            action();
        }
    }

    public static void BackMenu(System.Action action)
    {
        SetGameState(GameStateLc.MENU);
        Debug.Log("Lc++ExitMenu");
        if (action != null)
        {
            action();
        }
    }

    public static void ExitGame(System.Action action)
    {
        if (Application.platform != RuntimePlatform.WindowsEditor && !bTestMode)
        {
            // Outside the editor and test mode, calls the static exit method on a Java class
            // through AndroidJavaClass.
            AndroidJavaClass jc = new AndroidJavaClass("com.selrobex.KdTool");
            jc.CallStatic("exit");
        }
    }

    public static void MoreGame(System.Action action)
    {
        SetGameState(GameStateLc.MORE);
        Debug.Log("Lc++MoreGame");
        if (action != null)
        {
            action();
        }
    }

    public static void OpenPay(string payItem, System.Action action = null, bool bConsume = true)
    {
        // Only stores the callback and logs; the purchase completes later when Pay is called, for
        // example from EvlalioShowBuyResult or AndroidRecMsg.PayItemFromAndroid.
        GameInterface.payAction = action;
        Debug.Log("====> OpenPay:" + payItem+"==base===");
    }

    public static void OpenPaySub(string payItem, System.Action action = null)
    {
        GameInterface.payAction = action;
        Debug.Log("OpenPay:" + payItem);
        if (Application.platform != RuntimePlatform.WindowsEditor && !bTestMode)
        {
            U3dCall.OpenPaySub(payItem);
        }
        else
        {
            // In the editor or test mode the purchase succeeds at once, and Pay runs and clears
            // the callback stored just above.
            GameInterface.gameInterface.Pay(payItem);
        }
    }

    public static void OpenPrivateURL()
    {
    }

    public static void EvlalioShowBuyResult(string re)
    {
        // Logs the result with a Chinese message, then treats it as a completed purchase by
        // calling Pay, which GameImp turns into running payAction.
        Debug.Log("====> 支付成功回调=="+re+"==base.name==");
        //pay item success
        GameInterface.gameInterface.Pay(re);
    }
}
