/*
 * Handles the game-over panel: restart, reward video, rating, sharing, a download link and score
 * submission. Score reads the best result for the current map's mode, which Rank submits and
 * Achievement checks against fixed tiers.
 */
using UnityEngine;

public class OverViewPresenter : ViewPresenterMono<OverViewPresenter,OverView>
{
    protected override void Execute(ViewEvent ve, object o)
    {
        switch (ve)
        {
            case ViewEvent.Restart:
                // The banner is hidden before GameMgr restarts the run.
                AdsManager.HideBanner();
                GameMgr.Instance.StartGame();
                break;
            case ViewEvent.FreeCoins:
                WatchVideo();
                break;
            case ViewEvent.Rank:
                GameManager.submitScore("YOUR_LEADERBOARD_ID", Score());
                GameManager.ShowLeaderboardsRequested();
                break;
            case ViewEvent.Share:
                GameManager.ShareOther();
                break;
            case ViewEvent.Achievement:
                // The tiers add up: a best of 25 unlocks the 5, 10 and 20 achievements but not 30
                // or 50, and every press repeats the unlock calls before the achievements screen
                // opens.
                int score = Score();
                if (score >= 5)
                {
                    GameManager.unlockAchievement("YOUR_ACHIEVEMENT_ID_5");
                }
                if (score >= 10)
                {
                    GameManager.unlockAchievement("YOUR_ACHIEVEMENT_ID_10");
                }
                if (score >= 20)
                {
                    GameManager.unlockAchievement("YOUR_ACHIEVEMENT_ID_20");
                }
                if (score >= 30)
                {
                    GameManager.unlockAchievement("YOUR_ACHIEVEMENT_ID_30");
                }
                if (score >= 50)
                {
                    GameManager.unlockAchievement("YOUR_ACHIEVEMENT_ID_50");
                }

                GameManager.ShowAchievementsRequested();
                break;
            case ViewEvent.Rate:
                GameManager.RateGame();
                break;
            case ViewEvent.Game3:
                GameManager.OpenDownload("com.example.racing.game");
                break;
            default:
                break;
        }
    }

    public void WatchVideo()
    {
        AdsManager.ShowRewardAds();
    }

    public void UpdateOverInfo(int score, int coins, int hightScore ,float dis, float miss,float highspeed)
    {
        ViewComponent.UpdateOverInfo(score, coins, hightScore, dis, miss,highspeed);
    }

    public void Show()
    {
        ViewComponent.Show2();
    }

    public int Score()
    {
        // Starts at -1, which is returned for mode No or any other type without a saved best, and
        // Rank then sends that value to the leaderboard as it is.
        int best = -1;
        switch (MapManager.Instance.currentMap.type)
        {
            case Map.Type.One:

                best = PlayerManager.Instance.player.Score0;
                break;
            case Map.Type.Two:
                best = PlayerManager.Instance.player.Score1;
                break;
            case Map.Type.Timer:
                best = PlayerManager.Instance.player.Score2;
                break;
            default:
                break;
        }

        return best;
    }
}
