/*
 * Settings window: dropdowns and buttons become view events, and UpdateSound and UpdateMirrors set
 * the label texts. Closing only deactivates the view object, and ShowSetWindow reactivates it
 * along with imgSet.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetView : ViewMono
{
	public const string btnSound = "btnSound";
	public const string btnMirrors = "btnMirrors";
	public const string btnClose = "btnClose";
	public const string txtSound = "txtSound";
	public const string txtMirrors = "txtMirrors";
	public const string imgSet = "imgSet";

	public const string off = "off";
	public const string on = "on";
	public Dropdown dropCamera;
	public Dropdown dropControl;
	protected override void Awake ()
	{
		base.Awake ();
        Dropdown.DropdownEvent evntCamera = new Dropdown.DropdownEvent ();
		// Replacing onValueChanged discards Inspector listeners, so each dropdown reports only to
		// this view.
		dropCamera.onValueChanged = evntCamera; 
		evntCamera.AddListener (DropCameraChange);
        Dropdown.DropdownEvent evntControl = new Dropdown.DropdownEvent ();
		dropControl.onValueChanged = evntControl; 
		evntControl.AddListener (DropControlChange);
		this.gameObject.AddComponent<SetViewPresenter> ();
	}

	protected override bool HandButton (GameObject btn)
	{
		if (base.HandButton (btn)) {
			return true; 
		}
		switch (btn.name) {
		case btnSound:
			OnSendMessage (ViewEvent.Sound);
			break;
		case btnMirrors:
			OnSendMessage (ViewEvent.Mirrors);
			break;
		case btnClose:
				// Close bypasses HidePanel and only deactivates the view object.
				ViewObject.SetActive (false);
			break;
		}
		return true; 
	}
	public void DropControlChange(int i){
		OnSendMessage (ViewEvent.ControlChange, i);
	}

	public void DropCameraChange(int i){
		OnSendMessage (ViewEvent.CameraChange, i);
	}

	public void UpdateSound (string str){
		TextDict [txtSound].text = str;
	}
	public void UpdateMirrors (string str){
		TextDict [txtMirrors].text = str;
	}
	public void ShowSetWindow(){
		ViewObject.SetActive (true);
		ImgDict [imgSet].gameObject.SetActive (true);
    }
}
