/*
 * Pause panel whose quit, restart and settings sub-dialogs are shown and hidden by toggling named
 * images. Awake replaces each dropdown's onValueChanged with a fresh event that holds only this
 * view's listener, so camera and control choices become CameraChange and ControlChange events
 * carrying the selected index. Buttons send view events or call a static Android Java method that
 * shows native content or a rewarded video. The restart video passes this object's name and
 * ZjzRestartSuccess in its argument string, and that method reloads the scene with false when the
 * result is "restart".
 */
using UnityEngine;
using UnityEngine.UI;
public class PauseView : ViewMono {
	public Dropdown dropCamera;
	public Dropdown dropControl;
	protected override void Awake ()
	{
		base.Awake ();
		Dropdown.DropdownEvent evntCamera = new Dropdown.DropdownEvent ();
		// Assigning a new event drops any listeners set in the Inspector before this one is added.
		dropCamera.onValueChanged = evntCamera; 
		evntCamera.AddListener (DropCameraChange);
		Dropdown.DropdownEvent evntControl = new Dropdown.DropdownEvent ();
		dropControl.onValueChanged = evntControl; 
		evntControl.AddListener (DropControlChange);
		this.gameObject.AddComponent<PauseViewPresenter> ();
	}
	protected override bool HandButton (GameObject btn)
	{
		Debug.Log ("====> PauseView.HandButton==="+this.name);
		if (base.HandButton (btn)) {
			return true; 
		}
		string btnName = btn.name;
		if (btnName == "btnNoQuit") {
			BtnNoQuit ();
		} else if (btnName == "btnRank") {
			OnSendMessage (ViewEvent.Rank);
		} else if (btnName == "btnYesQuit") {
			// This native call and the ones below it that sit in try/catch swallow exceptions, so
			// quitting goes on even where the Java class is missing.
			try{
				AndroidJavaClass unityActivity = new AndroidJavaClass("com.selrobex.KdTool");
				unityActivity.CallStatic("showKds", "native", 7);
            }catch{
            }
			// LoadScene carries true on the quit paths, while ZjzRestartSuccess sends false.
			OnSendMessage (ViewEvent.LoadScene, true);
		} else if (btnName == "btnShowSet") {
			ShowSet ();
		} else if (btnName == "btnCloseSet") {
			BtnCloseSet ();
		} else if (btnName == "btnYesRestart"){
			// Restart does not reload directly; it starts a video, and ZjzRestartSuccess does the
			// reload if the result is "restart".
			AndroidJavaClass unityActivity = new AndroidJavaClass("com.selrobex.KdTool");
			unityActivity.CallStatic("showKds", "video", 6, this.name+",ZjzRestartSuccess,restart");
		} else if (btnName == "btnLevel") {
			OnSendMessage (ViewEvent.Level);
		} else if (btnName == "btnSound") {
			OnSendMessage (ViewEvent.Sound);
		} else if (btnName == "btnShowQuit") {
			// btnShowQuit sends LoadScene before the native call, whereas btnYesQuit makes the
			// native call first; both pass true.
			OnSendMessage (ViewEvent.LoadScene, true);
			try{
				AndroidJavaClass unityActivity = new AndroidJavaClass("com.selrobex.KdTool");
				unityActivity.CallStatic("showKds", "native", 7);
			}catch{
            }
		} else if (btnName == "btnResume") {
			OnSendMessage (ViewEvent.Resume);
			try{
				AndroidJavaClass unityActivity = new AndroidJavaClass("com.selrobex.KdTool");
				unityActivity.CallStatic("showKds", "native", 7);
			}catch{
            }
		} else if (btnName == "btnNoRestart") {
			BtnNoRestart();
		} else if (btnName == "btnShowRestart") {
			ShowRestart();
		}else if(btnName == "btnRemoveAds"){
            GameManager.OpenPay("removead", RemoveAds, false);
        }else if(btnName == "btnMirrors"){
            OnSendMessage (ViewEvent.Mirrors);
        }else if (btnName == "btnTG") {
            // btnTG sends Game1 here, while OverView's btnTG sends Game3.
            OnSendMessage(ViewEvent.Game1);
        }
		return true; 
	}
    public void RemoveAds()
    {
        AdsManager.SetRemoveAds(true);
        PlayerManager.Instance.player.Removeads = true;
        TipViewPresenter.Instance.UpdateTipMessage("Remove Ads Success!");
        ButtonDict["btnRemoveAds"].gameObject.SetActive(!PlayerManager.Instance.player.Removeads);
    }
	public void DropControlChange(int i){
		OnSendMessage (ViewEvent.ControlChange, i);
	}

	public void DropCameraChange(int i){
		OnSendMessage (ViewEvent.CameraChange, i);
	}
	public void UpdateMirrors(string str){
		TextDict["txtMirrors"].text = str;
	}
	public void UpdateSound(string str){
		TextDict["txtSound"].text = str;
	}
	public void ShowQuit()
	{
		ImgDict ["imgQuit"].gameObject.SetActive (true);
	}
	public void ShowRestart()
	{
		ImgDict ["imgRestart"].gameObject.SetActive (true);
	}
	public void ShowSet()
	{
		ImgDict ["imgSet"].gameObject.SetActive (true);
	}
	public void BtnNoQuit()
	{
		ImgDict ["imgQuit"].gameObject.SetActive (false);
	}
	public void BtnNoRestart()
	{
		ImgDict ["imgRestart"].gameObject.SetActive (false);
	}
	public void BtnCloseSet()
	{
		ImgDict ["imgSet"].gameObject.SetActive (false);
	}

	public void UpdatePauseInfo(int score , float dis, int miss ,float high  ){
		TextDict["txtScore"].text = score.ToString();
		// Distance and high speed get one decimal plus a unit suffix, e.g. dis = 3.14 shows
		// "3.1KM" and high = 7 shows "7.0SEC".
		TextDict["txtDistance"].text = dis.ToString("0.0") + "KM";
		TextDict["txtMiss"].text = miss.ToString();
		TextDict["txtHightSpeed"].text = high.ToString("0.0") + "SEC";
	}
    public override void ShowPanel()
    {
        base.ShowPanel();
        // The remove-ads button follows the saved flag each time the panel opens.
        ButtonDict["btnRemoveAds"].gameObject.SetActive(!PlayerManager.Instance.player.Removeads);
    }
    public void ShowNative7()
    {
        Debug.Log("====> shownative===");
        AndroidJavaClass unityActivity = new AndroidJavaClass("com.selrobex.KdTool");
        unityActivity.CallStatic("showKds", "native", 7);
    }
    public void ZjzRestartSuccess(string re)
    {
        // Any other result leaves the pause panel as it is.
        if (re.Equals("restart"))
        {
            OnSendMessage(ViewEvent.LoadScene, false);
        }
    }
}
