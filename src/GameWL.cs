/*
 * One ad parsed from server XML; defaults apply for missing fields, while hasShowCount and texture
 * are filled at runtime.
 */
using UnityEngine;

public class GameWL
{
	public string name = "";
	public string package = "";
	public string img = "";
	public string filename = "";
	public int adtype = 0;
	public bool bMenuShow = true;
	public bool bStoreShow = false;
	public bool bPlayShow = true;
	public bool bExitShow = false;
	public int showinterval = 180;
	public int showcount = 2;
	public int hasShowCount = 0;
	public Texture2D texture;
}
