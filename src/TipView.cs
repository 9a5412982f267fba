/*
 * Shows tip messages by writing to the "txtMessage" text that the base Awake registers in
 * TextDict, and attaches a TipViewPresenter when woken.
 */
using UnityEngine;

public class TipView : ViewMono
{
    //message text
    public const string txtMessage = "txtMessage";
    
    protected override void Awake()
    {
        base.Awake();
        gameObject.AddComponent<TipViewPresenter>();
    }
    //update tip message
    public void UpdateTipMess(string message)
    {
        // Throws KeyNotFoundException if no child text object named txtMessage was found during
        // InitText.
        TextDict[txtMessage].text = message;
    }

}
