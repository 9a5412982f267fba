/*
 * Game-specific GameInterface that turns reward, purchase and ownership callbacks into game
 * changes. Reward prefers a pending rewardAction. With none, it continues the run outside the
 * Garage scene or grants 2000 coins inside it. Pay runs and clears payAction, Payed forwards to
 * Pay, and Owed applies the removead and giftunlockall product ids.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameImp : GameInterface
{
	public const string removead = "removead";
	public const string d100="d100";
	public const string d210="d210";
	public const string d340="d340";
	public const string d600="d600";
	public const string d950="d950";
	public const string d2000="d2000";
	public const string d3500="d3500";
	public const string d7500="d7500";

	public const string giftUnlockAll = "giftunlockall";

	public override void Reward(string rewardItem)
	{
		if (GameInterface.rewardAction != null)
		{
			GameInterface.rewardAction();
			// Cleared so a later reward with no stored action takes the default branch.
			GameInterface.rewardAction = null;
		}
		else
		{
			if (SceneManager.GetActiveScene().name != "Garage")
			{
				// Hides the banner and swaps the game-over panel for the in-game panels before
				// continuing the current game.
				AdsManager.HideBanner();
				GameInfoViewPresenter.Instance.ShowPanel();
				GameViewPresenter.Instance.ShowPanel();
				OverViewPresenter.Instance.HidePanel();
				GameMgr.Instance.CotinueGame();
			}
			else
			{
				PlayerManager.Instance.player.Coins += 2000;
				// Shows a message in Chinese that states the 2000 amount.
				TipViewPresenter.Instance.UpdateTipMessage("获得 " + 2000 + " 钻石.");
				CarsViewPresenter.Instance.UpdateCoin();
				MapViewPresenter.Instance.UpdateCoins();
			}
		}
	}

	public override void Payed(string payItem)
	{
		// Payed is handled exactly like Pay.
		Pay(payItem);
	}

	public override void Pay(string payItem)
	{
		if (GameInterface.payAction != null)
		{
			GameInterface.payAction();
			// Cleared so each purchase callback runs at most once; a second Pay without a new
			// OpenPay does nothing.
			GameInterface.payAction = null;
		}
	}

	public override void Owed(string owedItem)
	{
		if (owedItem == GameImp.removead)
		{
			AdsManager.SetRemoveAds(true);
			// The null check lets this run before PlayerManager exists, and Ads.bRemoveAds is
			// still set in that case.
			if (PlayerManager.Instance != null)
			{
				PlayerManager.Instance.player.Removeads = true;
			}
			return;
		}

		if (owedItem == GameImp.giftUnlockAll)
		{
			//解锁所有车辆
			if (CarManager.Instance != null)
			{
				// Unlocks every car in CarManager's list.
				for (int i = 0; i < CarManager.Instance.cars.Count; i++)
				{
					CarManager.Instance.cars[i].Locked = false;
				}
			}

			if (PlayerManager.Instance != null)
			{
				PlayerManager.Instance.player.IsGetedGift = true;
			}
		}
	}
}
