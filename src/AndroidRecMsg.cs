/*
 * Receives string messages from the Android side through public single-string methods, the form
 * Unity's native messaging calls by name. Ad messages update the Ads flags and its pending
 * callback. Reward, purchase and ownership messages go to GameInterface.gameInterface.
 */
using UnityEngine;

public class AndroidRecMsg : MonoBehaviour
{
    public static string AdmobFullOpened = "AdmobFullOpened";
    public static string NotAdmobFull = "NotAdmobFull";

    public static string AdmobReward = "AdmobReward";
    public static string UnityAdsReward = "UnityAdsReward";
    public static string ChartboostAdsReward = "ChartboostAdsReward";

    public static string AdLoaded = "AdAdmobLoaded";
    public static string NoAdLoaded = "NoAdmobAdLoaded";
    // Use this for initialization
    void Start ()
    {
		
    }

    /// <summary>
    /// Strings that match no case are ignored.
    /// </summary>
    public void ReceiveFromAndroid(string str)
    {
        switch (str)
        {
            case "AdmobFullOpened":
                // Runs the callback only if the Ads timeout has not already done so; an ad that
                // opens after the 2-second timeout changes nothing.
                if (Ads.bShowAdmobIng)
                {
                    Ads.bShowAdmobIng = false;
                    if (Ads.action != null)
                    {
                        Ads.action();
                    }
                    Ads.action = null;
                }
                break;
            case "NotAdmobFull":
                // Clears the flag and runs any pending callback without checking the flag, which
                // also ends the timeout loop on its next frame.
                Ads.bShowAdmobIng = false;
                if (Ads.action != null)
                {
                    Ads.action();
                }
                Ads.action = null;
                break;
            case "AdmobReward":
            case "UnityAdsReward":
            case "ChartboostAdsReward":
            case "Reward":
                // All four reward sources lead to one Reward call carrying the source name.
                GameInterface.gameInterface.Reward(str);
                break;
        }
    }

    public void PayedItemFromAndroid(string str)
    {
        GameInterface.gameInterface.Payed (str);
    }

    public void PayItemFromAndroid(string str)
    {
        GameInterface.gameInterface.Pay (str);
    }

    public void OwnedItemFromAndroid(string str)
    {
        // GameImp uses Owed to restore owned products such as ad removal.
        GameInterface.gameInterface.Owed (str);
    }
}
