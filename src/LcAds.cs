/*
 * Draws the ads on screen. Start loads the cached WL.wat config and textures, starts the server
 * fetch and prepares scaled default and close images. In each OnGUI pass it reloads textures after
 * a download and picks an origin from the game state. It lays out adtype 0 entries as a
 * left-to-right button row and shows at most one adtype 1 entry as a centred full-screen image,
 * limited by interval and count. A click opens the entry's package as a URL or through
 * U3dCall.OpenDownload.
 */
using UnityEngine;
using System;

public class LcAds : MonoBehaviour
{
	public static LcAds lcAds = null;
	public static AdsWL adsWL = new AdsWL ();
	public Texture2D gameImg;
	private Texture2D gameImgTmp;
	public Texture2D gameClose;
	private Texture2D gameCloseTmp;
	private float startx = 20;
	private float starty = 10;
	public static float xScale;
	public static float yScale;
	private float space = 10;
	/// <summary>
	/// Zero means no full-screen ad has been shown yet.
	/// </summary>
	private float preShowTime;
	private bool bShowFullAds;
	private GameWL fullAds;
	/// <summary>
	/// True while no full-screen ad is open; cleared when one opens and restored by its close
	/// button, so a second cannot start over it.
	/// </summary>
	private bool bSwitchPage = true;

	void Start ()
	{
		CheckLc ();
		xScale = Screen.width / 800f;
		yScale = Screen.height / 480f;
		// Height reuses the width factor so images keep their aspect ratio; 1600x900 gives 2 for
		// both instead of 1.875 for height.
		yScale = xScale;
		// Assigned before the fetch starts so getAdsRet can call DownloadImg.
		lcAds = this;
		FileManager fileManager = new FileManager ();
		try {
			byte[] bytes = fileManager.ReadFile (fileManager.PathForFile ("WL.wat"));
				
			string xml = System.Text.Encoding.Default.GetString (bytes);
			adsWL.ParseAdsXml (xml);
			AdsWL.gameWLManager.loadTextures ();
		} catch (Exception e) {
			Debug.Log (e.ToString ());
		}
		// Fetches even when the cache loaded; a successful reply replaces entries by package.
		StartCoroutine (adsWL.getAds ());
		gameImgTmp = Instantiate (gameImg);
		TextureScale.Bilinear (gameImgTmp, (int)(60 * xScale), (int)(60 * yScale));
		gameCloseTmp = Instantiate (gameClose);
		TextureScale.Bilinear (gameCloseTmp, (int)(45 * xScale), (int)(46 * yScale));
	}

	void CheckLc ()
	{
		if ("test".Equals (GameLc.packageName)) {
			Debug.LogError ("Package Name Not Set");
		}
		if (GameInterface.gameInterface == null) {
			Debug.LogError ("GameInterface Not Set");
		}
		if (!GameManager.CheckPackage ()) {
			// Only a failed package check quits; the other checks just log.
			Application.Quit ();
		}
	}
	
	void OnGUI ()
	{
		// Downloads finish in coroutines, so the flag is polled here and all textures are reloaded
		// when any file arrives.
		if (AdsWL.bUpdateImageToBtn) {
			AdsWL.gameWLManager.loadTextures ();
			AdsWL.bUpdateImageToBtn = false;
		}
		switch (GameLc.gameState) {
		case GameStateLc.MENU:
			startx = (AdsWL.gameWLManager.menuShowPos.x) * xScale;
			starty = (AdsWL.gameWLManager.menuShowPos.y) * yScale;
			break;
		case GameStateLc.EXIT:
			startx = (AdsWL.gameWLManager.exitShowPos.x) * xScale;
			starty = (AdsWL.gameWLManager.exitShowPos.y) * yScale;
			break;
		case GameStateLc.PAUSE:
		case GameStateLc.GAMEPLAY:
		case GameStateLc.GAMEOVER:
			startx = (AdsWL.gameWLManager.playShowPos.x) * xScale;
			starty = (AdsWL.gameWLManager.playShowPos.y) * yScale;
			break;
		default:
			startx = (AdsWL.gameWLManager.storeShowPos.x) * xScale;
			starty = (AdsWL.gameWLManager.storeShowPos.y) * yScale;
			break;
		}
			
		space = 5 * xScale;
		for (int i = 0; i < AdsWL.gameWLManager.gameWLS.Count; i++) {
			GameWL gamewl = (GameWL)AdsWL.gameWLManager.gameWLS [i];
			if (gamewl.adtype == 0) {
				switch (GameLc.gameState) {
				case GameStateLc.MENU:
					if (gamewl.bMenuShow) {
						ShowAdsBtn (gamewl);
					}
					break;
				case GameStateLc.EXIT:
					if (gamewl.bExitShow) {
						ShowAdsBtn (gamewl);
					}
					break;
				case GameStateLc.PAUSE:
				case GameStateLc.GAMEPLAY:
				case GameStateLc.GAMEOVER:
					if (gamewl.bPlayShow) {
						ShowAdsBtn (gamewl);
					}
					break;
				default:
					if (gamewl.bStoreShow) {
						ShowAdsBtn (gamewl);
					}
					break;
				}
			} else if (gamewl.adtype == 1) {
				if (GameLc.gameState != GameStateLc.GAMEPLAY && gamewl.texture != null) {
					if (bSwitchPage) {
						// Times are in seconds; with showinterval 180 and a last show at 10, the
						// next can start after 190, and only while hasShowCount is below
						// showcount.
						if (preShowTime == 0 || (Time.time - preShowTime) > gamewl.showinterval) {
							if (gamewl.hasShowCount < gamewl.showcount) {
								bShowFullAds = true;
								bSwitchPage = false;
								fullAds = gamewl;
								preShowTime = Time.time;
								gamewl.hasShowCount++;
							}
						}
					}
					// Redrawn every pass while open; in GAMEPLAY it is hidden but not closed.
					if (bShowFullAds && fullAds == gamewl) {
						ShowAdsFullads (gamewl);
					}
				}
			}
		}
	}

	void ShowAdsFullads (GameWL gamewl)
	{
		Texture2D tmpTex2D = null;
		if (gamewl.texture == null) {
			tmpTex2D = gameImgTmp;
		} else {
			tmpTex2D = gamewl.texture;
		}
		// The close rect sits in the top-right corner of the centred image; closing restarts the
		// interval from now.
		if (GUI.Button (new Rect (Screen.width * 0.5f + tmpTex2D.width * 0.5f - gameCloseTmp.width, (Screen.height - tmpTex2D.height) * 0.5f, gameCloseTmp.width, gameCloseTmp.height), "")) {
			preShowTime = Time.time;
			bShowFullAds = false;
			bSwitchPage = true;
		} else if (GUI.Button (new Rect ((Screen.width - tmpTex2D.width) * 0.5f, (Screen.height - tmpTex2D.height) * 0.5f, tmpTex2D.width, tmpTex2D.height), "")) {
			// A package starting with "http" is opened as a URL; anything else is passed to
			// OpenDownload.
			if (gamewl.package.StartsWith ("http")) {
				Application.OpenURL (gamewl.package);
			} else {
				U3dCall.OpenDownload (gamewl.package);
			}

		}
		// Drawn after the buttons, whose labels are empty, so the images show over them.
		GUI.DrawTexture (new Rect ((Screen.width - tmpTex2D.width) * 0.5f, (Screen.height - tmpTex2D.height) * 0.5f, tmpTex2D.width, tmpTex2D.height), tmpTex2D);
		GUI.DrawTexture (new Rect (Screen.width * 0.5f + tmpTex2D.width * 0.5f - gameCloseTmp.width, (Screen.height - tmpTex2D.height) * 0.5f, gameCloseTmp.width, gameCloseTmp.height), gameCloseTmp);
	}

	void ShowAdsBtn (GameWL gamewl)
	{
		Texture2D tmpTex2D = null;
		if (gamewl.texture == null) {
			tmpTex2D = gameImgTmp;
		} else {
			tmpTex2D = gamewl.texture;
		}
		if (GUI.Button (new Rect (startx, starty, tmpTex2D.width, tmpTex2D.height), "")) {
			if (gamewl.package.StartsWith ("http")) {
				Application.OpenURL (gamewl.package);
			} else {
				U3dCall.OpenDownload (gamewl.package);
			}
		}
		GUI.DrawTexture (new Rect (startx, starty, tmpTex2D.width, tmpTex2D.height), tmpTex2D);
		// Moves right by width plus space; startx 50, width 120 and space 10 give 180 for the next
		// button.
		startx += tmpTex2D.width;
		startx += space;
	}

	/**
	 * 加载图片
	 */
	public void DownloadImg (GameWL gamewl)
	{
		FileManager fileManager = new FileManager ();
		StartCoroutine (fileManager.DownloadFile (gamewl.img, fileManager.PathForFile (gamewl.filename)));
	}
	
	public void DownloadImg ()
	{
		for (int i = 0; i < AdsWL.gameWLManager.gameWLS.Count; i++) {
			GameWL gamewl = (GameWL)AdsWL.gameWLManager.gameWLS [i];
			FileManager fileManager = new FileManager ();
			// Starts one download coroutine per entry, all running at once.
			StartCoroutine (fileManager.DownloadFile (gamewl.img, fileManager.PathForFile (gamewl.filename)));
		}
	}
}
