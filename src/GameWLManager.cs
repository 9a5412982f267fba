/*
 * Holds the parsed ad list and per-screen positions in 800-wide reference units that LcAds scales.
 * addGameWL keeps one entry per package, and loadTextures rebuilds each entry's texture from its
 * saved file.
 */
using UnityEngine;
using System;
using System.Collections;

public class GameWLManager
{
	public int id = -1;
	public ArrayList gameWLS = new ArrayList ();
	public Vector2 menuShowPos = new Vector2 (25, 25);
	public Vector2 storeShowPos = new Vector2 (0, 410);
	public Vector2 playShowPos = new Vector2 (0, 410);
	public Vector2 exitShowPos = new Vector2 (0, 410);

	public void addGameWL (GameWL gamewl)
	{
		for (int i = 0; i < gameWLS.Count; i++) {
			if (((GameWL)gameWLS [i]).package.Equals (gamewl.package)) {
				gameWLS.RemoveAt (i);
			}
		}
		gameWLS.Add (gamewl);
	}

	public void loadTextures ()
	{
		FileManager fileManager = new FileManager ();
		for (int j = 0; j < gameWLS.Count; j++) {
			GameWL gameWl = (GameWL)gameWLS [j];
			if (gameWl.texture != null) {
				// Releases the previous texture so repeated reloads do not accumulate textures.
				Texture2D.Destroy (gameWl.texture);
			}
			gameWl.texture = new Texture2D (1, 1);
			try {
				gameWl.texture.LoadImage (fileManager.ReadFile (fileManager.PathForFile (gameWl.filename)));
				// Scales by LcAds factors; a 200x100 image with xScale 2 becomes 400x200.
				TextureScale.Bilinear (gameWl.texture, (int)(gameWl.texture.width * LcAds.xScale), (int)(gameWl.texture.height * LcAds.yScale));
				Debug.Log ("gameWl.texture" + gameWl.texture.width + ", " + gameWl.texture.height);
			} catch (Exception e) {
				// A null texture makes buttons fall back to the default image and stops
				// full-screen display.
				gameWl.texture = null;
				Debug.Log (e.ToString ());
			}
		}
	}
}
