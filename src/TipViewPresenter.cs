/*
 * Shows a tip panel with a message, first replacing known English reward texts with Chinese ones.
 */
using UnityEngine;

public class TipViewPresenter : ViewPresenterMono<TipViewPresenter,TipView>
{
    public void UpdateTipMessage(string message)
    {
        // Each check tests the possibly replaced message, but no translation equals a later
        // English key, so at most one applies. Unknown messages pass through unchanged, and a null
        // message throws at Equals.
        if(message.Equals("Get 340 Diamonds"))
        {
            message = "获得340个钻石";
        }
        if(message.Equals("Get 210 Diamonds")) 
        {
            message = "获得210个钻石";
        }
        if(message.Equals("Get 950 Diamonds"))
        {
            message = "获得950个钻石";
        }
        if(message.Equals("Get 7500 Diamonds"))
        {
            message = "获得7500个钻石";
        }
        if(message.Equals("Unlock All Cars Success!"))
        {
            message = "解锁所有车成功";
        }
        if(message.Equals("Unlock The Car Success!"))
        {
            message = "解锁这辆车成功";
        }
        if(message.Equals("Get 100 Diamonds"))
        {
            message = "获得100个钻石";
        }
        if(message.Equals("Get 3500 Diamonds"))
        {
            message = "获得3500个钻石";
        }
        if(message.Equals("Get 2000 Diamonds"))
        {
            message = "获得2000个钻石";
        }
        if(message.Equals("Get 600 Diamonds"))
        {
            message = "获得600个钻石";
        }

        // Hiding before updating means ShowPanel always runs on a hidden panel, even if a tip is
        // already visible.
        HidePanel();
        ViewComponent.UpdateTipMess(message);
        ShowPanel();
    }
}
