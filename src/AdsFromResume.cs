/*
 * On each return to the foreground, decides whether to show a full-screen ad, using static flags
 * shared with Ads, AdsManager and GameManager.
 */
using UnityEngine;

public class AdsFromResume : MonoBehaviour {

    public static bool bShowAdsFromResume = true;
    public static bool bLeft = false;

    public static float preTime=0f;

    /// <summary>
    /// b is true on pause and false on resume; a pause that came while Ads.bAdShowing was set is
    /// treated as the ad's own interruption, so no new ad follows.
    /// </summary>
    void OnApplicationPause (bool b) {
        if (!b) {
            if(Ads.bAdShowing && bLeft)
            {
                Ads.bAdShowing = false;
                bLeft = false;
                bShowAdsFromResume = true;
            }
			else
			{
				bLeft = false;
				Ads.bAdShowing = false;
				if (Ads.ads != null) {
                    // Example: a resume at 5.0s after an ad at 3.5s fails the 2-second gap, so it
                    // only re-arms bShowAdsFromResume.
                    if(Time.realtimeSinceStartup - preTime >= 2f &&  bShowAdsFromResume == true && Ads.bRemoveAds == false)
					{
                        preTime = Time.realtimeSinceStartup;
                        AdsManager.ShowFullAds(null,false);
					}
					else
					{
						bShowAdsFromResume = true;
					}
				}
				LogsLc.Log ("OnApplicationPause:" + b.ToString ()); 
			}
        } else {
            bLeft = true;
            LogsLc.Log ("OnApplicationPause:" + b.ToString ());
        }
    }

    private string msg = "";
}
