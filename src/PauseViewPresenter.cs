/*
 * Runs the in-game pause menu. ShowPanel freezes time, marks the game paused, syncs the menu from
 * SetManager and GameMgr, and disables every AudioSource. Execute applies setting changes at once,
 * opens leaderboards or achievements, resumes play or leaves the level. Resuming or leaving
 * re-enables the audio that ShowPanel disabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class PauseViewPresenter : ViewPresenterMono<PauseViewPresenter,PauseView>
{
    /// <summary>
    /// Scratch array filled by FindObjectsOfType just before each enable or disable pass; it is
    /// reset to null after re-enabling, so it holds no scene objects between pauses.
    /// </summary>
    AudioSource[] audios;

    protected override void Execute(ViewEvent ve, object o)
    {
        switch (ve)
        {
            case ViewEvent.LoadScene:
                // o carries a bool: true returns to the menu and false restarts the scene. This
                // path skips HidePanel, so the audio sources that ShowPanel disabled are
                // re-enabled here first.
                bool b = (bool)o;
                audios = FindObjectsOfType<AudioSource>();
                for (int i = 0; i < audios.Length; i++)
                {
                    audios[i].enabled = true;
                }
                audios = null;
                LoadScene(b);
                break;
                
            case ViewEvent.SelectedMap:
                break;
            case ViewEvent.SelectedType:
                break;
            case ViewEvent.Sound:
                // Toggles mute and relabels the button, which reads off while muted.
                SetManager.Instance.SoundMute = !SetManager.Instance.SoundMute;
                ViewComponent.UpdateSound(SetManager.Instance.SoundMute?"关":"开");
                break;
            case ViewEvent.Mirrors:
                SetManager.Instance.UseMirrors = !SetManager.Instance.UseMirrors;
                ViewComponent.UpdateMirrors(SetManager.Instance.UseMirrors ? "开" : "关");
                // Applies the new mirror setting to the running game immediately, whereas the
                // settings menu only stores it.
                SetManager.Instance.SetUseMirrors(SetManager.Instance.UseMirrors);
                break;
            case ViewEvent.CameraChange:
                // o is the dropdown index; it is saved as the preference and also applied to the
                // camera right away.
                int cameraType = (int)o;
                SetManager.Instance.CameraType = cameraType;
                SetDefCamera(cameraType);
                break;
            case ViewEvent.ControlChange:
                // SetDefController reads ControlType back, so it must be stored before the call.
                SetManager.Instance.ControlType = (int)o;
                SetDefController();
                break;
            case ViewEvent.Resume:
                ResumeGame();
                break;
            case ViewEvent.Rank:
                GameManager.submitScore("YOUR_LEADERBOARD_ID",OverViewPresenter.Instance.Score());
                GameManager.ShowLeaderboardsRequested();
                break;
            case ViewEvent.Game1:
                GameManager.OpenDownload(GameDownload.game1);
                break;
            case ViewEvent.Level:
                // Thresholds are cumulative: a score of 25 passes 5, 10 and 20, so it unlocks the
                // first three achievements but not the 30 or 50 ones.
                var score = OverViewPresenter.Instance.Score();
                if (score >= 5)
                {
                    GameManager.unlockAchievement("YOUR_ACHIEVEMENT_ID_1");
                }
                if (score >= 10)
                {
                    GameManager.unlockAchievement("YOUR_ACHIEVEMENT_ID_2");
                }
                if (score >= 20)
                {
                    GameManager.unlockAchievement("YOUR_ACHIEVEMENT_ID_3");
                }
                if (score >= 30)
                {
                    GameManager.unlockAchievement("YOUR_ACHIEVEMENT_ID_4");
                }
                if (score >= 50)
                {
                    GameManager.unlockAchievement("YOUR_ACHIEVEMENT_ID_5");
                }
                GameManager.unlockAchievement("");
                GameManager.ShowAchievementsRequested();
                break;
        }
        // Runs after every event, including ones no case matches, so each click plays the sound.
        SoundManager.Instance.PlayAudio(SoundName.click);
    }

    private void LoadScene(bool b)
    {
        AdsManager.HideBanner();
        // true defers the load by handing LoadSceneDelay to BackMenu as a callback, which loads
        // GameMgr's garage scene; false reloads the active scene by name.
        if (b)
        {
            GameManager.BackMenu(LoadSceneDelay);
        }else
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    private void LoadSceneDelay()
    {
        SceneManager.LoadScene(GameMgr.Instance.garageName);
    }

    private void ResumeGame()
    {
        HidePanel();
       GameInfoViewPresenter.Instance.ShowPanel();
       GameViewPresenter.Instance.ShowPanel();
        Time.timeScale = 1;
        AdsManager.HideBanner();
    }

    public void SetDefCamera(int ty)
    {
        // Indices 0–3 map to the Near, Mid, Far and Front camera parents; any other value leaves
        // the parent unchanged but is still recorded as the current index.
        switch (ty)
        {
            case 0:
                GameMgr.Instance.SetCameraParent((int)CameraParentType.Near);
                break;
            case 1:
                GameMgr.Instance.SetCameraParent((int)CameraParentType.Mid);
                break;
            case 2:
                GameMgr.Instance.SetCameraParent((int)CameraParentType.Far);
                break;
            case 3:
                GameMgr.Instance.SetCameraParent((int)CameraParentType.Front);
                break;
        }
        GameMgr.Instance.currentCameraParentIndex = ty;
    }

    public void SetDefController()
    {
        // 0, 1 and 2 select tilt, button and wheel input, and each passes that same index to
        // SwitchController; other values change nothing. Only tilt turns wheelControl off.
        switch (SetManager.Instance.ControlType)
        {
            case 0:
                SetTiltController();
                break;
            case 1:
                SetButtonController();
                break;
            case 2:
                SetWheelController();
                break;
        }
    }

    private void SetMirrorsAndSound()
    {
       ViewComponent.UpdateSound(SetManager.Instance.SoundMute?"关":"开");
        ViewComponent.UpdateMirrors(SetManager.Instance.UseMirrors ? "开" : "关");
    }

    private void SetController(int ty)
    {
        InputSystem.inputSystem.SwitchController(ty);
    }

    private void SetTiltController()
    {
        GameMgr.Instance.lineCarControl.wheelControl = false;
        SetController(0);
    }
 
    private void SetWheelController()
    {
        GameMgr.Instance.lineCarControl.wheelControl = true;
        SetController(2);
    }

    private void SetButtonController()
    {
        GameMgr.Instance.lineCarControl.wheelControl = true;
        SetController(1);
    }

    public override void ShowPanel()
    {
        // The view appears only when GamePause invokes ShowPauseDelay, but the steps below run
        // immediately, so time freezes and audio stops before the panel shows.
        GameManager.GamePause(ShowPauseDelay);
        
        GameMgr.Instance.GameState = GameState.PAUSE;
        Time.timeScale = 0;
        SetDefController();
        SetMirrorsAndSound();
        ViewComponent.UpdatePauseInfo(GameMgr.Instance.score, GameMgr.Instance.distance, GameMgr.Instance.miss,GameMgr.Instance.highSpeedAll);
        ViewComponent.dropCamera.value = GameMgr.Instance.currentCameraParentIndex;
        ViewComponent.dropControl.value = SetManager.Instance.ControlType;
        audios = FindObjectsOfType<AudioSource>();
        for (int i = 0; i < audios.Length; i++)
        {
            audios[i].enabled = false;
        }
    }

    private void ShowPauseDelay()
    {
        base.ShowPanel();
    }

    public override void HidePanel()
    {
        base.HidePanel();
        audios = FindObjectsOfType<AudioSource>();
        for (int i = 0; i < audios.Length; i++)
        {
            audios[i].enabled = true;
            // Looping sources are restarted with Play; non-looping ones are only re-enabled.
            if (audios[i].loop)
            {
                audios[i].Play();
            }
        }

        audios = null;
    }
}
