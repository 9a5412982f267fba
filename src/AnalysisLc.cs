/*
 * Analytics entry points for events, ad screens and scores. Each call is gated on not running in
 * the Windows editor and GameManager.bTestMode being false.
 */
using UnityEngine;

public class AnalysisLc {
	static AndroidJavaClass firebaseLc;
	static AndroidJavaClass adsManager;

	public static void Event(string ev)
	{
		if (Application.platform != RuntimePlatform.WindowsEditor && !GameManager.bTestMode)
		{
		}
	}

	public static void EventAd(string screenName)
	{
		if (Application.platform != RuntimePlatform.WindowsEditor && !GameManager.bTestMode)
		{
		}
	}

	public static void DisableEventAds()
	{
	}

	public static void EventScore(string ev,long score)
	{
		if (Application.platform != RuntimePlatform.WindowsEditor && !GameManager.bTestMode)
		{
		}
	}
}
