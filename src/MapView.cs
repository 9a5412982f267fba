/*
 * Map and type selection panel. It attaches its presenter on wake, hides the car container while
 * it is shown and brings it back when hidden, and turns button clicks into view events that carry
 * a map or type index. Each click goes to the base handler first and reaches the name checks only
 * if that returns false. The public setters move highlight images onto buttons, fill coin, price
 * and score texts, toggle lock buttons and switch between the scene and type sub-panels. They find
 * UI elements by names built from a prefix plus an index, so each index must name an element in
 * those lookups.
 */
using UnityEngine;
using UnityEngine.UI;
public class MapView : ViewMono
{
	public const string btnMap0 = "btnMap0";
	public const string btnMap1 = "btnMap1";
	public const string btnType0 = "btnType0";
	public const string btnType1 = "btnType1";
	public const string btnType2 = "btnType2";
	public const string btnType3 = "btnType3";
	public const string btnPlay = "btnPlay";
	public const string btnNext = "btnNext";
	public const string btnBack = "btnBack";
	public const string btnBack1 = "btnBack1";
	public const string btnLocked0 = "btnLocked0";
	public const string btnLocked1 = "btnLocked1";
	public const string btnGetFree = "btnGetFree";
	public const string btnGetFreeCoins = "btnGetFreeCoins";
	/// <summary>
	/// Assigned in the Inspector; ShowPanel deactivates it and HidePanel reactivates it, so the
	/// cars are out of sight only while this panel is up.
	/// </summary>
	public GameObject carContatiner;
	protected override void Awake ()
	{
		base.Awake ();
		this.gameObject.AddComponent<MapViewPresenter> ();
	}
	public override void ShowPanel ()
	{
		base.ShowPanel ();
		carContatiner.SetActive (false);
	}
	public override void HidePanel ()
	{
		base.HidePanel ();
		carContatiner.SetActive (true);
	}
	protected override bool HandButton (GameObject btn)
	{
		Debug.Log ("====> MapView.HandButton");
		// Base handling comes first; if it consumed the click, none of the names below is checked.
		if (base.HandButton (btn)) {
			return true; 
		}
		string btnName = btn.name;
		if (btnName == btnBack1) {
			// btnBack1 stays inside this panel: it swaps from the type sub-panel back to the scene
			// sub-panel without sending any event.
			ShowImgScene ();
		} else if (btnName == btnPlay) {
			OnSendMessage (ViewEvent.LoadScene);
			// After the scene load is requested, a static method on an Android Java class is
			// called to close the banner; this call works only on Android.
			AndroidJavaClass unityActivity = new AndroidJavaClass ("com.selrobex.KdTool");
			unityActivity.CallStatic ("closeBanner");
		} else if (btnName == btnBack) {
			OnSendMessage (ViewEvent.Back);
		} else if (btnName == btnNext) {
			
			OnSendMessage (ViewEvent.Next);
		} else if (btnName == btnLocked0) {
			// Locked events carry map index 0 or 1, taken from which lock button was clicked.
			OnSendMessage (ViewEvent.Locked, 0);
		} else if (btnName == btnLocked1) {
			OnSendMessage (ViewEvent.Locked, 1);
		} else if (btnName == btnMap0) {
			OnSendMessage (ViewEvent.SelectedMap, 0);
			return true;
		} else if (btnName == btnMap1) {
			OnSendMessage (ViewEvent.SelectedMap, 1);
			return true;
		} else if (btnName == btnGetFree) {
			OnSendMessage (ViewEvent.FreeCoins);
			return true;
		} else if (btnName == btnType2) {
			OnSendMessage (ViewEvent.SelectedType, 2);
			return true;
		} else if (btnName == btnType3) {
			OnSendMessage (ViewEvent.SelectedType, 3);
			return true;
		} else if (btnName == btnType0) {
			OnSendMessage (ViewEvent.SelectedType, 0);
			return true;
		} else if (btnName == btnType1) {
			OnSendMessage (ViewEvent.SelectedType, 1);
			return true;
		} 
		return true;
	}
	public void SetMapBgPos (int i)
	{
		// Moves the map highlight onto the chosen map button, e.g. i = 1 places imgMapbg at the
		// world position of btnMap1; this class names only btnMap0 and btnMap1.
		ImgDict ["imgMapbg"].rectTransform.position = ButtonDict ["btnMap" + i].GetComponent <RectTransform> ().position;
	}
	public void SetMapBg2Pos (int i)
	{
		// Same as SetMapBgPos for the type highlight; this class names btnType0 to btnType3, e.g.
		// i = 2 places imgMapbg2 over btnType2.
		ImgDict ["imgMapbg2"].rectTransform.position = ButtonDict ["btnType" + i].GetComponent <RectTransform> ().position;
	}
	public void UpdatePlayCoins (int coins)
	{
		TextDict ["txtPlayerCoin"].text = coins.ToString ();
	}
	public void UpdateImgLocked (int id, bool b)
	{
		// b = true makes the lock button for map id visible and clickable, and clicking it sends
		// ViewEvent.Locked with that id.
		ButtonDict ["btnLocked" + id].gameObject.SetActive (b);
	}
	public void UpdateTextPrice (int id, int price)
	{
		TextDict ["txtMapPrice" + id].text = price.ToString();
	}
	public void UpdateTextScore (int id, int score)
	{
		TextDict ["txtTypeScore" + id].text = score.ToString();
	}
	public void ShowImgType ()
	{
		// ShowImgType and ShowImgScene are inverses: after either call exactly one of imgType and
		// imgScene is active.
		ImgDict ["imgType"].gameObject.SetActive (true); 
		ImgDict ["imgScene"].gameObject.SetActive (false); 
	}
	public void ShowImgScene ()
	{
		ImgDict ["imgScene"].gameObject.SetActive (true); 
		ImgDict ["imgType"].gameObject.SetActive (false); 
	}

}
