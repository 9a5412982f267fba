/*
 * Turns in-game button events into input and game actions: steering, brake and throttle flags go
 * to InputSystem.inputSystem, Full goes to GameMgr, and Pause swaps this panel and the info panel
 * for the pause panel. Most payloads are read with bool.Parse(o.ToString()), so either a bool or
 * its text works, while CameraChange casts o straight to bool.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// game view presenter
/// </summary>
public class GameViewPresenter : ViewPresenterMono<GameViewPresenter,GameView>
{


    protected override void Execute(ViewEvent ve, object o)
    {
        switch (ve)
        {
            case ViewEvent.Left:
                // bool.Parse accepts only True or False, ignoring case, and throws FormatException
                // for any other text.
                UseLeftController(bool.Parse(o.ToString()));
                break;
            case ViewEvent.Right:
                UseRightController(bool.Parse(o.ToString()));
                break;
            case ViewEvent.Brake:
                SetBrakeState(bool.Parse(o.ToString()));
                break;
            case ViewEvent.Throttle:
                SetThrottle(bool.Parse(o.ToString()));
                break;
            case ViewEvent.Pause:
                HidePanel();
                GameInfoViewPresenter.Instance.HidePanel();
                PauseViewPresenter.Instance.ShowPanel();
                SoundManager.Instance.PlayAudio("click");
                AdsManager.ShowBanner();
                break;
            case ViewEvent.Full:
                UseFull(bool.Parse(o.ToString()));
                break;
            case ViewEvent.Horn:
                if (bool.Parse(o.ToString()))
                {
                    SoundManager.Instance.PlayAudio("Car_Horn2");
                }
                break;
            case ViewEvent.CameraChange:
                if((bool)o)
                {
                    GameMgr.Instance.SetCameraParent();
                }
                SoundManager.Instance.PlayAudio("click");
                break;
            case ViewEvent.ControlChange:

                break;
            default:
                break;
        }
    }

    private void UseFull(bool flag)
    {
        GameMgr.Instance.useFull = flag;
        GameMgr.Instance.CarFull(flag);
    }



    private void UseRightController(bool flag)
    {
        InputSystem.inputSystem.right = flag;
    }

    private void UseLeftController(bool flag)
    {
        InputSystem.inputSystem.left = flag;
    }

    public void SetBrakeState(bool flag)
    {
        InputSystem.inputSystem.Brake(flag);
    }

    public void SetThrottle(bool flag)
    {
        InputSystem.inputSystem.Accel(flag);
    }



    /// <summary>
    /// base.ShowPanel is passed as a callback, so the panel appears when GameManager.LoadGame
    /// invokes it, while the PLAY state and a time scale of 1 are set at once.
    /// </summary>
    public override void ShowPanel()
    {
        GameManager.LoadGame(base.ShowPanel);
        GameMgr.Instance.GameState = GameState.PLAY;
        Time.timeScale = 1;
    }

    public void UpdateFull(float f)
    {
        ViewComponent.UpdateImgFull(f);
    }
}
