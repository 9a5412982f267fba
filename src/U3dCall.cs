using UnityEngine;

/// <summary>
/// Calls into the Android side: store pages, sharing, leaderboards, achievements and
/// subscriptions. Each is one static call of the same name on the Java class ClassName.
/// </summary>
public class U3dCall
{
    public const string ClassName = "com.selrobex.KdTool";

    public static void RateGame()
    {
        new AndroidJavaClass(ClassName).CallStatic("RateGame");
    }

    public static void ShareOther()
    {
        new AndroidJavaClass(ClassName).CallStatic("ShareOther");
    }

    public static void OpenDownload(string pName)
    {
        new AndroidJavaClass(ClassName).CallStatic("OpenDownload", pName);
    }

    public static void ShowLeaderboardsRequested()
    {
        new AndroidJavaClass(ClassName).CallStatic("ShowLeaderboardsRequested");
    }

    public static void ShowAchievementsRequested()
    {
        new AndroidJavaClass(ClassName).CallStatic("ShowAchievementsRequested");
    }

    public static void submitScore(string lbItem, int score)
    {
        new AndroidJavaClass(ClassName).CallStatic("submitScore", lbItem, score);
    }

    public static void unlockAchievement(string amItem)
    {
        new AndroidJavaClass(ClassName).CallStatic("unlockAchievement", amItem);
    }

    /// <summary>
    /// Only asks for the purchase; it is granted when the Android side reports the payment.
    /// </summary>
    public static void OpenPaySub(string payItem)
    {
        new AndroidJavaClass(ClassName).CallStatic("OpenPaySub", payItem);
    }
}
