/*
 * Handles the share panel's events by opening the Game1 or Game2 download and playing a click.
 */
using System;
using UnityEngine.UI;

public class ShareViewPresenter : ViewPresenterMono<ShareViewPresenter, ShareView>
{
    private ShareView shareView;

    protected override void InitPanel()
    {
        // base.InitPanel subscribes Execute to the view, so this override must keep the call.
        base.InitPanel();
        this.shareView = ViewComponent;
    }

    public void ShowPanelAndMore()
    {
        ShowPanel();
        shareView.HideYesNo();
    }

    protected override void Execute(ViewEvent ve, object o)
    {
        switch (ve)
        {
            case ViewEvent.Game1:
                GameManager.OpenDownload(GameDownload.game1);
                break;
            case ViewEvent.Game2:
                GameManager.OpenDownload(GameDownload.game2);
                break;
            default:
                // Any other event throws here, so the click below plays only for Game1 and Game2.
                throw new ArgumentOutOfRangeException();
        }
        SoundManager.Instance.PlayAudio(SoundName.click);
    }
}
