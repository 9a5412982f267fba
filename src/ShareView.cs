/*
 * Dialog used in two modes. ShowPanel always opens in quit mode, with Yes and No visible and the
 * title set to QUIT, while HideYesNo switches to MORE mode with those buttons hidden. Yes quits
 * the application, No and Close hide the panel, and Left and Right send Game1 and Game2.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareView : ViewMono
{
	public const string btnLeft = "btnLeft"; 
	public const string btnRight = "btnRight";
	public const string btnClose = "btnClose";
	public const string btnYes = "btnYes";
	public const string btnNo = "btnNo";
	public const string txtTitle = "txtTitle";
	public const string QUIT = "QUIT";
	public const string MORE = "MORE";
	protected override void Awake()
	{
		base.Awake();
		this.gameObject.AddComponent<ShareViewPresenter>();
	}

	public override void ShowPanel ()
	{
		base.ShowPanel ();
		ShowYesNo ();
	}

	protected override bool HandButton(GameObject btn)
	{
		if(base.HandButton(btn))
		{
			return true; 
		}
		switch(btn.name){
		case btnLeft:
			OnSendMessage (ViewEvent.Game1);	
			break;
		case btnRight:
			OnSendMessage (ViewEvent.Game2);	
			break;
		case btnClose:
			HidePanel();
			break;
		case btnYes:
			// Application.Quit has no effect in the Unity Editor.
			Application.Quit ();
			break;
		case btnNo:
			HidePanel();
			break;
		}

		return true;
	}

	public void ShowYesNo(){
		SetButtonActive (btnYes);
		SetButtonActive (btnNo);
		TextDict [txtTitle].text = QUIT;
	}

	public void HideYesNo(){
		SetButtonActive (btnYes,false);
		SetButtonActive (btnNo,false);
		TextDict [txtTitle].text = MORE;
	}


}
