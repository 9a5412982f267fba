/// <summary>
/// Drives the settings window used outside a level. ShowSeting fills its toggles and dropdowns from
/// SetManager, and Execute writes the user's changes back to SetManager without applying them to a
/// running game.
/// </summary>
public class SetViewPresenter : ViewPresenterMono<SetViewPresenter,SetView>
{
    private SetView setView;
    protected override void Awake()
    {
        base.Awake();
        // ViewComponent is assigned only inside base.Awake, so the cache must be taken after that
        // call.
        setView = ViewComponent;
        SetViewPresenter.Instance = this;
    }

    protected override void Execute(ViewEvent ve, object o)
    {
        switch (ve)
        {

            case ViewEvent.Sound:
                SetManager.Instance.SoundMute = !SetManager.Instance.SoundMute;
                ViewComponent.UpdateSound(SetManager.Instance.SoundMute?"关":"开");
                // PlayBGM is called after the flag flips, so it sees the new mute state.
                SoundManager.Instance.PlayBGM();
                break;
            case ViewEvent.Mirrors:
                SetManager.Instance.UseMirrors = !SetManager.Instance.UseMirrors;
                ViewComponent.UpdateMirrors(SetManager.Instance.UseMirrors ? "开" : "关");
                break;
            case ViewEvent.CameraChange:
                SetManager.Instance.CameraType = (int)o;
                break;
            case ViewEvent.ControlChange:
                SetManager.Instance.ControlType = (int)o;
                break;
        }
    }


    public void BtnSound()
    {
        
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
    }

    public void ShowSeting()
    {
        setView.ShowSetWindow();
        setView.UpdateSound(SetManager.Instance.SoundMute?"关":"开");
        setView.UpdateMirrors(SetManager.Instance.UseMirrors ? "开" : "关");
        // Reads the saved camera preference, while the pause menu reads GameMgr's current camera
        // index.
        setView.dropCamera.value = SetManager.Instance.CameraType;
        setView.dropControl.value = SetManager.Instance.ControlType;
    }
}
