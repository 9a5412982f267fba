/*
 * Handles a reward callback. Outside the Garage scene it hides the over panel and resumes the run
 * through GameMgr.CotinueGame. In the Garage it adds 5000 coins and refreshes the tip and coin
 * displays.
 */
using UnityEngine;

public class GameInterfaceImp : GameInterface
{
    public override void Reward(string rewardItems)
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Garage")
        {
            OverViewPresenter.Instance.HidePanel();
            GameMgr.Instance.CotinueGame();
            return;
        }
        PlayerManager.Instance.player.Coins += 5000;
        
        TipViewPresenter.Instance.UpdateTipMessage("获得 " + 5000 + " 钻石.");
        CarsViewPresenter.Instance.UpdateCoin();
        MapViewPresenter.Instance.UpdateCoins();
    }
}
