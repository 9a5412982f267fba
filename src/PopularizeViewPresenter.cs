/*
 * Forwards the view's Game3 event to GameManager to open that download and ignores all other
 * events.
 */
using UnityEngine;

public class PopularizeViewPresenter : ViewPresenterMono<PopularizeViewPresenter, PopularizeView>
{
    protected override void Execute(ViewEvent ve, object o)
    {

        switch (ve)
        {
            case ViewEvent.Game3:
                GameManager.OpenDownload(GameDownload.game3);
                break;
        }
    }
}
