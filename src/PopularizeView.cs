/*
 * Popup that closes itself or sends Game3. It skips the base button handler entirely and plays a
 * click sound for every button, including unknown names.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopularizeView : ViewMono
{

	protected override void Awake()
    {
        base.Awake();
        this.gameObject.AddComponent<PopularizeViewPresenter>();
    }

	protected override bool HandButton(GameObject btn)
	{
		switch(btn.name){
		case "btnClose":
			HidePanel ();
			break;
		case "btnGame3":
			OnSendMessage (ViewEvent.Game3);	
			break;
		}
		SoundManager.Instance.PlayAudio ("click");
		return true; 
	}

}
