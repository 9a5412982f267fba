/*
 * Fetches ad configuration from a remote server and turns it into shared static state. getAds is a
 * coroutine that posts a JSON body of app and device fields. Its reply goes to getAdsRet, which
 * wraps it in an RMD through getRMD. When the reply code is 0, the data string is parsed as XML by
 * ParseAdsXml, saved to WL.wat, and image downloads are started through LcAds.lcAds. ParseAdsXml
 * fills the static gameWLManager with a config id, per-screen positions and one GameWL per ad
 * element.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System;
using System.Collections.Generic;
using LitJson;
using System.Xml;

public class AdsWL
{
	public const string Server = "https://api.wlserver.example/ads/adsWL";
	/// <summary>
	/// Sent to the server as the "Test" field of every request.
	/// </summary>
	public static bool bTest = false;
	public static string session = null;
	/// <summary>
	/// Reset to -1 at the start of each getAds and set to the reply code once a reply is parsed, so
	/// it stays -1 while pending or after a network error.
	/// </summary>
	public static int ret = -1;
	/// <summary>
	/// The last parsed reply, replaced on every getRMD call.
	/// </summary>
	public static RMD rmd = null;
	/// <summary>
	/// Shared with LcAds, which draws from it; its id is sent back as AdsWLVersion on the next
	/// request.
	/// </summary>
	public static GameWLManager gameWLManager = new GameWLManager();
	/// <summary>
	/// Set by FileManager.DownloadFile after each image is written; LcAds.OnGUI reloads all
	/// textures when it sees it and then clears it.
	/// </summary>
	public static bool bUpdateImageToBtn = false;
	private void ResetRet ()
	{
		ret = -1;
	}

	RMD getRMD (string postRet)
	{
		// Any parse failure (bad JSON, a missing key or a non-integer rc) yields an RMD with rc -1
		// instead of an exception, and msg and data may stay null.
		rmd = new RMD ();
		try {
			Debug.Log (postRet);
			var jo = JsonMapper.ToObject (postRet);
			rmd.setRc (int.Parse (jo ["rc"].ToString ()));
			rmd.setMsg (jo ["msg"].ToString ());
			rmd.setData (jo ["data"]);
		} catch (Exception e) {
			rmd.setRc (-1);
			Debug.Log (e.ToString ());
		}
		return rmd;
	}

	public IEnumerator getAds ()
	{
		ResetRet ();
		// AdsWLVersion carries the id from the last parsed config, -1 before any is loaded;
		// orientation compares screen sides, so 1280x720 gives "landscape".
		Hashtable table = new Hashtable () {
			{ "ServerVersion", "1" },
			{ "AppVersion", "1" },
			{ "ApiLevel", "16" },
			{ "PackageName", GameLc.packageName },
			{ "Language", Application.systemLanguage },
			{ "Platform", "Android" },
			{ "Test", bTest.ToString () ?? "" },
			{ "AdsWLVersion", "" + gameWLManager.id },
			{ "orientation", (Screen.width > Screen.height ? "landscape" : "portrait") ?? "" },
		};
		var json = JsonMapper.ToJson (table);
		byte[] bytes = Encoding.UTF8.GetBytes (json);
		// Passing a byte body makes WWW issue a POST.
		WWW www_instance = new WWW (Server, bytes);
		yield return www_instance;
		// On a network error only the message is logged and ret keeps its reset value of -1.
		if (www_instance.error != null) {
			Debug.Log (www_instance.error);
		} else {
			getAdsRet (www_instance.text);
		}
	}
	
	private void getAdsRet (string postRet)
	{
		try {
			rmd = getRMD (postRet);
			Debug.Log (rmd.rc);
			Debug.Log (rmd.msg);
			Debug.Log (rmd.data);
			ret = rmd.rc;
			if (rmd.rc == 0) {
				// The data's string form is the XML text, the same format LcAds.Start reads back
				// from WL.wat.
				string jStr = rmd.data.ToString ();
				ParseAdsXml (jStr);
				FileManager fileManager = new FileManager ();
				// Saving comes after parsing, so a reply that fails in ParseAdsXml jumps to the
				// catch and is never cached.
				fileManager.SaveNativeFile (Encoding.Default.GetBytes (jStr), fileManager.PathForFile ("WL.wat"));

				// Needs LcAds.lcAds, which LcAds.Start assigns before it starts this coroutine.
				LcAds.lcAds.DownloadImg ();
			}
		} catch (Exception e) {
			Debug.Log (e.ToString ());
		}
	}

	/**
	 * 解析
	 */
	public void ParseAdsXml (string text)
	{
		// Expects a root "game" element and ignores unknown children; without that root, xn is
		// null and the loop throws.
		XmlDocument xml = new XmlDocument ();
		// A null resolver keeps LoadXml from fetching external DTDs or entities.
		xml.XmlResolver = null;
		
		xml.LoadXml (text);
		XmlNode xn = xml.SelectSingleNode ("game");
		foreach (XmlNode xnn in xn.ChildNodes) {
			if ("id".Equals (xnn.Name)) {
				Debug.Log (xnn.InnerText);
				// Not guarded, so a non-numeric id throws out of the whole method and leaves later
				// nodes unparsed.
				gameWLManager.id = int.Parse (xnn.InnerText);
			} else if ("admobbannerid".Equals (xnn.Name)) {
				// These network ids are only logged, not stored.
				Debug.Log (xnn.InnerText);
			} else if ("admobfullid".Equals (xnn.Name)) {
				Debug.Log (xnn.InnerText);
			} else if ("unityid".Equals (xnn.Name)) {
				Debug.Log (xnn.InnerText);
			} else if ("chartboostappid".Equals (xnn.Name)) {
				Debug.Log (xnn.InnerText);
			} else if ("chartboostappsign".Equals (xnn.Name)) {
				Debug.Log (xnn.InnerText);
			} else if ("MenuShowPos".Equals (xnn.Name)) {
				// Reads "x,y", so "25, 40" sets x 25 and y 40 and extra parts are ignored;
				// "30,abc" sets x to 30, then the catch leaves y unchanged.
				try {
					string[] tmps = xnn.InnerText.Split (',');
					for (int i = 0; i < tmps.Length; i++) {
						if (i == 0) {
							gameWLManager.menuShowPos.x = int.Parse (tmps [i].Trim ());
						} else if (i == 1) {
							gameWLManager.menuShowPos.y = int.Parse (tmps [i].Trim ());
						}
					}
					Debug.Log (gameWLManager.menuShowPos);
				} catch (Exception) {
				}
			} else if ("StoreShowPos".Equals (xnn.Name)) {
				try {
					string[] tmps = xnn.InnerText.Split (',');
					for (int i = 0; i < tmps.Length; i++) {
						if (i == 0) {
							gameWLManager.storeShowPos.x = int.Parse (tmps [i].Trim ());
						} else if (i == 1) {
							gameWLManager.storeShowPos.y = int.Parse (tmps [i].Trim ());
						}
					}
					Debug.Log (gameWLManager.storeShowPos);
				} catch (Exception) {
				}
			} else if ("PlayShowPos".Equals (xnn.Name)) {
				try {
					string[] tmps = xnn.InnerText.Split (',');
					for (int i = 0; i < tmps.Length; i++) {
						if (i == 0) {
							gameWLManager.playShowPos.x = int.Parse (tmps [i].Trim ());
						} else if (i == 1) {
							gameWLManager.playShowPos.y = int.Parse (tmps [i].Trim ());
						}
					}
					Debug.Log (gameWLManager.playShowPos);
				} catch (Exception) {
				}
			} else if ("ExitShowPos".Equals (xnn.Name)) {
				try {
					string[] tmps = xnn.InnerText.Split (',');
					for (int i = 0; i < tmps.Length; i++) {
						if (i == 0) {
							gameWLManager.exitShowPos.x = int.Parse (tmps [i].Trim ());
						} else if (i == 1) {
							gameWLManager.exitShowPos.y = int.Parse (tmps [i].Trim ());
						}
					}
					Debug.Log (gameWLManager.exitShowPos);
				} catch (Exception) {
				}
			} else if ("ads".Equals (xnn.Name)) {
				foreach (XmlNode xn1 in xnn) {
					if ("ad".Equals (xn1.Name)) {
						// Starts from GameWL defaults, so any field missing or unparsable keeps
						// its default.
						GameWL gamewl = new GameWL ();
						foreach (XmlNode xn2 in xn1) {
							if ("adtype".Equals (xn2.Name)) {
								try {
									// LcAds.OnGUI shows adtype 0 in a button row and adtype 1 as a
									// centred full-screen image.
									gamewl.adtype = int.Parse (xn2.InnerText);
									Debug.Log (gamewl.bMenuShow);
								} catch (Exception) {
								}
							} else if ("name".Equals (xn2.Name)) {
								gamewl.name = xn2.InnerText;
								Debug.Log (gamewl.name);
							} else if ("package".Equals (xn2.Name)) {
								gamewl.package = xn2.InnerText;
								Debug.Log (gamewl.package);
							} else if ("img".Equals (xn2.Name)) {
								gamewl.img = xn2.InnerText;
								Debug.Log (gamewl.img);
							} else if ("filename".Equals (xn2.Name)) {
								gamewl.filename = xn2.InnerText;
								Debug.Log (gamewl.filename);
							} else if ("MenuShow".Equals (xn2.Name)) {
								try {
									gamewl.bMenuShow = bool.Parse (xn2.InnerText);
									Debug.Log (gamewl.bMenuShow);
								} catch (Exception) {
								}
							} else if ("StoreShow".Equals (xn2.Name)) {
								try {
									gamewl.bStoreShow = bool.Parse (xn2.InnerText);
									Debug.Log (gamewl.bStoreShow);
								} catch (Exception) {
								}
							} else if ("PlayShow".Equals (xn2.Name)) {
								try {
									gamewl.bPlayShow = bool.Parse (xn2.InnerText);
									Debug.Log (gamewl.bPlayShow);
								} catch (Exception) {
								}
							} else if ("ExitShow".Equals (xn2.Name)) {
								try {
									gamewl.bExitShow = bool.Parse (xn2.InnerText);
									Debug.Log (gamewl.bExitShow);
								} catch (Exception) {
								}
							} else if ("showinterval".Equals (xn2.Name)) {
								try {
									gamewl.showinterval = int.Parse (xn2.InnerText);
									Debug.Log (gamewl.bExitShow);
								} catch (Exception) {
								}
							} else if ("showcount".Equals (xn2.Name)) {
								try {
									gamewl.showcount = int.Parse (xn2.InnerText);
									Debug.Log (gamewl.showcount);
								} catch (Exception) {
								}
							}
						}
						// addGameWL drops an entry with the same package before appending, so
						// loading the cache and then the fresh reply keeps one entry per package.
						gameWLManager.addGameWL (gamewl);
					}
				}
			}
		}
	}
}
