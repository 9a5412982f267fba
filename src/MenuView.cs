/*
 * Main menu panel that maps button names to view events and, for some buttons, calls static
 * methods on Android Java classes. Its presenter is added in Start rather than Awake. InitPanel
 * resets the global time scale to 1, which the game-over view sets to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuView : ViewMono
{
    public const string btnMore = "btnMore";
    public const string btnPlay = "btnPlay";
    public const string btnExit = "btnExit";
    public const string btnRate = "btnRate";
    public const string btnShare = "btnShare";
    public const string btnRank = "btnRank";
    public const string btnLevel = "btnLevel";
    public const string btnSet = "btnSet";
    public const string btnGetFree = "btnGetFree";
    public const string btnGame1 = "btnGame1";

    public const string txtTickets = "txtTickets";


    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
	{
		this.gameObject.AddComponent<MenuViewPresenter>();
	}

	protected override void InitPanel()
	{
		base.InitPanel ();
		Time.timeScale = 1f;
    }

	protected override bool HandButton(GameObject btn)
	{
		Debug.Log ("====> MenuView.HandButton=="+btn.name);
		// The second if-chain below does not depend on the first; because no name appears in both,
		// each click still triggers at most one action.
		if (base.HandButton(btn))
		{
			return true; 
		}
		string btnName = btn.name;
		if (btnName == btnMore) {
			OnSendMessage (ViewEvent.MoreGame);
		} else if (btnName == btnRate) {
			OnSendMessage (ViewEvent.Rate);
		} else if (btnName == btnLevel) {
			OnSendMessage (ViewEvent.Level);
        } else if (btnName == btnRank) {
            OnSendMessage(ViewEvent.Rank);
        }else if (btnName == btnPlay) {
            OnSendMessage(ViewEvent.Next);
            // The menu hides its own view object right after it asks for the next screen.
            ViewObject.SetActive(false);
            // The Android call sits in a try/catch that drops any exception, so the play flow
            // still goes on where that Java class cannot be reached.
            try
            {
                AndroidJavaClass unityActivity = new AndroidJavaClass("com.selrobex.huawei.Comm");
                unityActivity.CallStatic("checkOrder");
            }
            catch (System.Exception)
            {
            }
        }
        if (btnName == btnExit) {
            // Quitting goes through a static Java method rather than Application.Quit.
            AndroidJavaClass unityActivity = new AndroidJavaClass("com.selrobex.KdTool");
            unityActivity.CallStatic("exit");
        } else if (btnName == btnGame1) {
			Debug.Log ("====> btnGame1");
            OnSendMessage(ViewEvent.Game1);
        } else if (btnName == btnShare) {
            OnSendMessage(ViewEvent.Share);
        }else if (btnName == btnSet) {
            OnSendMessage(ViewEvent.Set);
        } else if (btnName == btnGetFree) {
            OnSendMessage(ViewEvent.FreeCoins);
        }
        // Returns true for every name, whether or not it matched.
        return true; 
	}
}
