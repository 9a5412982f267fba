/*
 * Runs the home menu and its buttons for ads, rating, sharing, leaderboards, settings and a
 * download link. Whether the menu shows at all depends on GameMgr.menuBack: while it is false,
 * ShowPanel opens the car screen instead. CarsViewPresenter.ShowPanel sets it to true, so later
 * returns from that screen land here. Both paths call GameManager.GameStart.
 */
using UnityEngine;

public class MenuViewPresenter : ViewPresenterMono<MenuViewPresenter,MenuView>
{
    protected override void InitPanel()
    {
        base.InitPanel();
        
        GameMgr.Instance.GameState = GameState.HOME1;
        // InitPanel calls ShowPanel itself, so the first display also goes through the menuBack
        // check.
        ShowPanel();

        //版本控制
        if(PlayerPrefs.GetInt("zjzcoins",0)==0)
        {
            // The key reads 0 when it is absent, so this block runs once per set of saved
            // preferences: the flag is set to 1 first, and then 40 is taken off the coins through
            // AddCoins(-40).
            PlayerPrefs.SetInt("zjzcoins", 1);
            PlayerManager.Instance.AddCoins(-40);
        }

    }



    public override void ShowPanel()
    {
        if (!GameMgr.Instance.menuBack)
        {
            CarsViewPresenter.Instance.ShowPanel();
            // The recommend-car panel opens over the car screen only once the player has played a
            // game.
            if (PlayerManager.Instance.player.IsPlayedGame)
            {
                RecoCarView.Instance.ShowPanel();
            }
        }
        else
        {
            base.ShowPanel();
        }

        GameManager.GameStart();
    }

    protected override void Execute(ViewEvent ve, object o)
    {
        switch (ve)
        {
            case ViewEvent.Exit:
                AdsManager.ShowAdsExitLc();
                break;
            case ViewEvent.MoreGame:
                // ShowMore is handed to the full-screen ad as a callback.
                AdsManager.ShowFullAds(ShowMore, true);
                break;
            case ViewEvent.Next:
                CarsViewPresenter.Instance.ShowPanel();
                Debug.Log("IsPlayedGame:" + PlayerManager.Instance.player.IsPlayedGame.ToString());
                if (PlayerManager.Instance.player.IsPlayedGame)
                {
                    RecoCarView.Instance.ShowPanel();
                }
                break;
            case ViewEvent.Rate:
                GameManager.RateGame();
                break;
            case ViewEvent.Share:
                GameManager.ShareOther();
                break;
            case ViewEvent.Rank:
                // Picks the highest of the three mode scores, as the car screen does.
                int result = PlayerManager.Instance.player.Score0;
                if (PlayerManager.Instance.player.Score1 > result)
                {
                    result = PlayerManager.Instance.player.Score1;
                }
                if (PlayerManager.Instance.player.Score2 > result)
                {
                    result = PlayerManager.Instance.player.Score2;
                }
                GameManager.submitScore("YOUR_LEADERBOARD_ID", result);
                GameManager.ShowLeaderboardsRequested();
                break;
            case ViewEvent.Level:
                int result2 = PlayerManager.Instance.player.Score0;
                if (PlayerManager.Instance.player.Score1 > result2)
                {
                    result2 = PlayerManager.Instance.player.Score1;
                }
                if (PlayerManager.Instance.player.Score2 > result2)
                {
                    result2 = PlayerManager.Instance.player.Score2;
                }
                GameManager.submitScore("YOUR_LEADERBOARD_ID", result2);
                GameManager.ShowAchievementsRequested();
                break;
            case ViewEvent.Set:
                SetViewPresenter.Instance.ShowSeting();
                break;
            case ViewEvent.FreeCoins:
                AdsManager.ShowRewardAds();
                break;
            case ViewEvent.Game1:
                GameManager.OpenDownload("com.example.racing.game");
                break;
            
            default:
                break;
        }
        SoundManager.Instance.PlayAudio("click");
    }


    private void ShowExitDelay()
    {
        ShareViewPresenter.Instance.ShowPanel();
    }

    private void ShowMore()
    {
        // AdsManager.ShowAdsLc is passed on to MoreGame as a callback.
        GameManager.MoreGame(AdsManager.ShowAdsLc);
    }
}
