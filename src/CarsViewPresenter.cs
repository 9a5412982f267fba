/*
 * Drives the car-select screen: it shows the current car and the player's coins and tickets, and
 * turns view events into car browsing, purchase, paint, stat upgrades, a ticket-paid bonus spin
 * and a daily sign-in reward. The shown car's PlayShare component, cached by ShowCar, is the
 * shared state that every paint preview writes to, so ShowPanel, which runs ShowCurrCar first,
 * must come before any color event. Purchases and upgrades read and change
 * CarManager.Instance.currentCar, charge through PlayerManager and then refresh the view. Sign-in
 * state is six saved time fields on the player, written by UpdateSignTime and compared against the
 * clock by CheckTime.
 */
using System;
using UnityEngine;

//车辆选择界面展示器
public class CarsViewPresenter : ViewPresenterMono<CarsViewPresenter,CarsView>
{

	/// <summary>
	/// Component of the car object the view currently shows; it is replaced on each ShowCar call,
	/// and its bodyMaterial is used by the paint preview and by ShowCarColor.
	/// </summary>
	PlayShare playShare;
	public int carid;

	protected override void InitPanel()
	{
		base.InitPanel();

	}

	/// <summary>
	/// Order matters: ShowCurrCar caches playShare before anything paints. Background music starts
	/// only when none is playing, so re-entering the screen doesn't restart it. menuBack is set so
	/// a later MenuViewPresenter.ShowPanel shows the menu instead of jumping here. The sign-in
	/// panel opens only when ShowSign has not yet set isShowSign and CheckTime reports that a claim
	/// is due.
	/// </summary>
	public override void ShowPanel()
	{
		base.ShowPanel();
		GameMgr.Instance.GameState = GameState.CARSSELECT;
        ShowCurrCar();
        UpdateCoin();//初始化钱
        UpdateTickets();

        if (SoundManager.Instance != null && !SoundManager.Instance.musicAudioCSource.isPlaying)
		{
			SoundManager.Instance.PlayBGM( "music_muscle");
		}
        GameMgr.Instance.menuBack = true;
        if (!GameMgr.Instance.isShowSign && CheckTime())
        {
            ShowSign();
        }
    }





	/// <summary>
	/// Each event is handled first, and then the click sound plays after every one, including
	/// unmatched events that fall to default.
	/// </summary>
	protected override void Execute(ViewEvent ve, object o)
	{
		switch (ve)
		{
            

			// The payload must be a boxed int reward slot from 0 to 6; a payload of another type
			// makes the cast throw InvalidCastException.
			case ViewEvent.Sign://签到
				GetSignAward((int)o);
				break;
			case ViewEvent.Back://返回按钮
                HidePanel();
                MenuViewPresenter.Instance.ShowPanel();
				break;
			case ViewEvent.Next:
                MapViewPresenter.Instance.ShowPanel();
                MapViewPresenter.Instance.ShowScene();
				break;
			case ViewEvent.Rate:
				GameManager.RateGame();
				break;
			case ViewEvent.Share:
				GameManager.ShareOther();
				break;
			case ViewEvent.Rank:
				// Submits the highest of the three mode scores; for example, scores of 120, 300
				// and 250 submit 300.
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
				// Uses the same highest-score pick as Rank, but opens the achievements screen
				// after submitting.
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
			case ViewEvent.Game3:
				GameManager.OpenDownload("com.example.racing.game");
				break;
            case ViewEvent.PreCar:
				ShowPreCar();
                break;
            case ViewEvent.NextCar:
                ShowNextCar();
                break;
            case ViewEvent.BuyCar:
                BuyCar();
                break;
            case ViewEvent.ShowColor:
                ShowColorPanel();
                break;
            case ViewEvent.ChangeColor:
                // The payload must be a boxed Color. This only previews the color: the material
                // and currentColor change, while currentCar.color and the saved preference stay as
                // they are until ApplyColor.
                Color color = (Color)o;
                playShare.bodyMaterial.SetColor("_DiffuseColor", color);
                CarManager.Instance.currentColor = color;
                break;
            // Undoes a preview by repainting the car's saved color.
            case ViewEvent.ColorRest:
                ShowCarColor();
                break;
            case ViewEvent.ApplyColor:
                ApplyColor();
                break;
            case ViewEvent.Upgrade:
                Upgrade((int)o);
                break;
            case ViewEvent.Bonus:
                BonusStart();
                break;
            default:
				break;
		}
		SoundManager.Instance.PlayAudio("click");
	}

	public void ShowCurrCar()
	{
		ShowCar(CarManager.Instance.currentCar.id, CarManager.Instance.currentCar);
        CarManager.Instance.currentColor = CarManager.Instance.currentCar.color;

    }

	private void ShowNextCar()
	{
        // The model shown comes from the id that GetNextCar returns, while the stats panel and the
        // color come from currentCar.
        ShowCar(CarManager.Instance.GetNextCar().id, CarManager.Instance.currentCar);
        CarManager.Instance.currentColor = CarManager.Instance.currentCar.color;


    }

	private void ShowPreCar()
	{
        // Mirrors ShowNextCar, taking the id from GetPreCar.
        ShowCar(CarManager.Instance.GetPreCar().id, CarManager.Instance.currentCar);
        CarManager.Instance.currentColor = CarManager.Instance.currentCar.color;


    }

	/// <summary>
	/// The view must build the car object first; playShare is then taken from
	/// ViewComponent.CurrCarObj, so ShowCarColor paints the new model and not the previous one.
	/// </summary>
	private void ShowCar(int id, Car carInfo)
	{
		ViewComponent.ShowCar(id);
		playShare = ViewComponent.CurrCarObj.GetComponent<PlayShare>();
        ShowCarColor();
        ViewComponent.UpdateInfo(carInfo);

    }

    /// <summary>
    /// _DiffuseColor is the same shader property the preview writes. Resetting currentColor drops
    /// any preview choice that was not applied.
    /// </summary>
    public void ShowCarColor()
    {
        playShare.bodyMaterial.SetColor("_DiffuseColor", CarManager.Instance.currentCar.color);
        CarManager.Instance.currentColor = CarManager.Instance.currentCar.color;
    }



    public void UpdateCoin()
    {
        ViewComponent.UpdatePlayerCoin(PlayerManager.Instance.player.Coins);
    }

    public void UpdateTickets()
    {
        ViewComponent.UpdatePlayerTickets(PlayerManager.Instance.player.Tickets);
    }

    private void UpdateCurrLock()
    {
        ViewComponent.Lock = CarManager.Instance.currentCar.Locked;
    }

    /// <summary>
    /// Equal coins are enough: with 3000 coins and a 3000 price, the car unlocks and 0 coins
    /// remain. When the player is short, a tip appears, shop tab 0 opens and nothing else changes.
    /// </summary>
    private void BuyCar()
    {
        if (PlayerManager.Instance.player.Coins < CarManager.Instance.currentCar.price)
        {
            TipViewPresenter.Instance.UpdateTipMessage("钻石不足");
            ShopView.Instance.ShowPanel(0);
            return;
        }
        CarManager.Instance.currentCar.Locked = false;
        UpdateCurrLock();
        PlayerManager.Instance.player.Coins -= CarManager.Instance.currentCar.price;
        UpdateCoin();
        TipViewPresenter.Instance.UpdateTipMessage("解锁成功");
    }

    /// <summary>
    /// A locked car can't open the paint panel; only a tip is shown.
    /// </summary>
    private void ShowColorPanel()
    {
        if (CarManager.Instance.currentCar.Locked)
        {
            TipViewPresenter.Instance.UpdateTipMessage("未解锁");
            return;
        }
        ViewComponent.OnBtnShowColor();
    }

    /// <summary>
    /// The payload index picks the stat: 0 is speed, 1 brake, 2 fuel and 3 acceleration; any other
    /// value does nothing.
    /// </summary>
    private void Upgrade(int i)
    {
        switch (i)
        {
            case 0:
                UpSpeed();
                break;
            case 1:
                UpBrake();
                break;
            case 2:
                UpFuel();
                break;
            case 3:
                UpAcc();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Levels run from 0 to 3, and the next level's cost is GameData.maxspeed at the current level,
    /// so the table needs entries at 0–2. Example: at level 1, if GetCoins(maxspeed[1]) returns
    /// true, the level becomes 2 and the stats and coins refresh; if it returns false, a tip
    /// appears and shop tab 0 opens.
    /// </summary>
    private void UpSpeed()
    {
        if (CarManager.Instance.currentCar.Locked)
        {
            TipViewPresenter.Instance.UpdateTipMessage("未解锁");
            return;
        }
        if (CarManager.Instance.currentCar.SpeedLevel == 3)
        {
            TipViewPresenter.Instance.UpdateTipMessage("最高等级");
        }else
        if (PlayerManager.Instance.GetCoins(GameData.maxspeed[CarManager.Instance.currentCar.SpeedLevel]))
        {
            CarManager.Instance.currentCar.SpeedLevel++;
            ViewComponent.UpdateInfo(CarManager.Instance.currentCar);
            ViewComponent.UpdatePlayerCoin(PlayerManager.Instance.player.Coins);
            TipViewPresenter.Instance.UpdateTipMessage("升级成功");
        }
        else
        {
            TipViewPresenter.Instance.UpdateTipMessage("钻石不足");
            ShopView.Instance.ShowPanel(0);
        }
    }

    /// <summary>
    /// Follows the same flow as UpSpeed, priced from GameData.brake and capped at BrakeLevel 3.
    /// </summary>
    private void UpBrake()
    {
        if (CarManager.Instance.currentCar.Locked)
        {
            TipViewPresenter.Instance.UpdateTipMessage("未解锁");
            return;
        }
        if(CarManager.Instance.currentCar.BrakeLevel == 3)
        {
            TipViewPresenter.Instance.UpdateTipMessage("最高等级");
        }
        else if (PlayerManager.Instance.GetCoins(GameData.brake[CarManager.Instance.currentCar.BrakeLevel]))
        {
            CarManager.Instance.currentCar.BrakeLevel++;
            ViewComponent.UpdateInfo(CarManager.Instance.currentCar);
            ViewComponent.UpdatePlayerCoin(PlayerManager.Instance.player.Coins);
            TipViewPresenter.Instance.UpdateTipMessage("升级成功");
        }
        else
        {
            TipViewPresenter.Instance.UpdateTipMessage("钻石不足");
            ShopView.Instance.ShowPanel(0);
        }
    }

    /// <summary>
    /// Follows the same flow as UpSpeed, priced from GameData.fuel and capped at FuelLevel 3.
    /// </summary>
    private void UpFuel()
    {
        if (CarManager.Instance.currentCar.Locked)
        {
            TipViewPresenter.Instance.UpdateTipMessage("未解锁");
            return;
        }
        if (CarManager.Instance.currentCar.FuelLevel == 3)
        {
            TipViewPresenter.Instance.UpdateTipMessage("最高等级");
        }
        else if (PlayerManager.Instance.GetCoins(GameData.fuel[CarManager.Instance.currentCar.FuelLevel]))
        {
            CarManager.Instance.currentCar.FuelLevel++;
            ViewComponent.UpdateInfo(CarManager.Instance.currentCar);
            ViewComponent.UpdatePlayerCoin(PlayerManager.Instance.player.Coins);
            TipViewPresenter.Instance.UpdateTipMessage("升级成功");
        }
        else
        {
            TipViewPresenter.Instance.UpdateTipMessage("钻石不足");
            ShopView.Instance.ShowPanel(0);
        }
    }

    /// <summary>
    /// Follows the same flow as UpSpeed, priced from GameData.acc and capped at AccLevel 3.
    /// </summary>
    private void UpAcc()
    {
        if (CarManager.Instance.currentCar.Locked)
        {
            TipViewPresenter.Instance.UpdateTipMessage("未解锁");
            return;
        }
        if (CarManager.Instance.currentCar.AccLevel == 3)
        {
            TipViewPresenter.Instance.UpdateTipMessage("最高等级");
        }
        else if (PlayerManager.Instance.GetCoins(GameData.acc[CarManager.Instance.currentCar.AccLevel]))
        {
            CarManager.Instance.currentCar.AccLevel++;
            ViewComponent.UpdateInfo(CarManager.Instance.currentCar);
            ViewComponent.UpdatePlayerCoin(PlayerManager.Instance.player.Coins);
            TipViewPresenter.Instance.UpdateTipMessage("升级成功");
        }
        else
        {
            TipViewPresenter.Instance.UpdateTipMessage("钻石不足");
            ShopView.Instance.ShowPanel(0);
        }
    }


    /// <summary>
    /// Costs 20 through GetCoins. On success, the previewed currentColor is saved under the car's
    /// name and copied into currentCar.color, so later ShowCarColor calls keep it, and
    /// OnBtnShowColor toggles the paint panel. On failure, the preview stays on the model until
    /// ColorRest runs or another car is shown.
    /// </summary>
    public void ApplyColor()
    {
        if (PlayerManager.Instance.GetCoins(20))
        {
            //保存进PlayerPrefs
            PreviewLabs.PlayerPrefs.SetColor(CarManager.Instance.currentCar.name, CarManager.Instance.currentColor);
            UpdateCoin();
            CarManager.Instance.currentCar.color = CarManager.Instance.currentColor;
            TipViewPresenter.Instance.UpdateTipMessage("成功");
            ViewComponent.OnBtnShowColor();
        }
        else
        {
            TipViewPresenter.Instance.UpdateTipMessage("需要20钻石，钻石不足！");
            ShopView.Instance.ShowPanel(0);
        }
    }

    public void BonusStart()
    {
        // IsOK is checked before a ticket is asked for, so no ticket is taken while a spin runs.
        if(ViewComponent.bonus.IsOK && PlayerManager.Instance.GetTickets(1))
        {
            // The ticket count on screen is refreshed after the spin starts.
            ViewComponent.bonus.StartBonusGame();
            UpdateTickets();
        }
    }

    public void BonusBack()
    {
        if (PlayerManager.Instance.GetTickets(1) && ViewComponent.bonus.IsOK)
        {

        }
    }



    /// <summary>
    /// Stamps the local time of the latest claim; ShowSign and CheckTime read these six fields
    /// back.
    /// </summary>
    public void UpdateSignTime()
    {
        DateTime dt = System.DateTime.Now;
        PlayerManager.Instance.player.Year = dt.Year;
        PlayerManager.Instance.player.Month = dt.Month;
        PlayerManager.Instance.player.Day = dt.Day;
        PlayerManager.Instance.player.Hour = dt.Hour;
        PlayerManager.Instance.player.Minute = dt.Minute;
        PlayerManager.Instance.player.Second = dt.Second;
    }




    /// <summary>
    /// The payload day picks the reward: slot 0 gives 1 ticket; slots 1, 2 and 3 add 2000, 5000 and
    /// 7000 coins with 1, 1 and 2 tickets; slots 4, 5 and 6 give 2000, 5000 and 10000 coins.
    /// SignDay and the time stamp advance before the switch, so an out-of-range slot still counts
    /// as a claim but gives nothing.
    /// </summary>
    public void GetSignAward(int day)//3、领取奖励
    {
        

        PlayerManager.Instance.player.SignDay++;
        UpdateSignTime();

        // CheckTime runs after the new stamp, so it compares against the current day and the view
        // is told no claim is due.
        ViewComponent.ShowSign(PlayerManager.Instance.player.SignDay, CheckTime(), System.DateTime.Now);

        switch (day)
        {
            case 0:
                PlayerManager.Instance.AddTickets(1);
                break;
            case 1:
                PlayerManager.Instance.AddTickets(1);
                PlayerManager.Instance.AddCoins(2000);
                CarsViewPresenter.Instance.UpdateCoin();
                break;
            case 2:
                PlayerManager.Instance.AddTickets(1);
                PlayerManager.Instance.AddCoins(5000);
                CarsViewPresenter.Instance.UpdateCoin();
                break;
            case 3:
                PlayerManager.Instance.AddTickets(2);
                PlayerManager.Instance.AddCoins(7000);
                CarsViewPresenter.Instance.UpdateCoin();
                break;
            case 4:
                PlayerManager.Instance.AddCoins(2000);
                CarsViewPresenter.Instance.UpdateCoin();
                break;
            case 5:
                PlayerManager.Instance.AddCoins(5000);
                CarsViewPresenter.Instance.UpdateCoin();
                break;
            case 6:
                PlayerManager.Instance.AddCoins(10000);
                CarsViewPresenter.Instance.UpdateCoin();
                break;
        }
        // Runs for every slot, including the ones that give only coins.
        UpdateTickets();

    }


    /// <summary>
    /// Setting isShowSign keeps ShowPanel from opening this panel again. The DateTime constructor
    /// throws ArgumentOutOfRangeException if a saved field is out of range, such as a month of 0.
    /// The view's UpdateSignTime coroutine runs on this MonoBehaviour.
    /// </summary>
    public void ShowSign()//显示签到
    {
        GameMgr.Instance.isShowSign = true;

        DateTime pdt = new DateTime(PlayerManager.Instance.player.Year, PlayerManager.Instance.player.Month, PlayerManager.Instance.player.Day, PlayerManager.Instance.player.Hour, PlayerManager.Instance.player.Minute, PlayerManager.Instance.player.Second);
        ViewComponent.ShowSign(PlayerManager.Instance.player.SignDay, CheckTime(), pdt);
        StartCoroutine(ViewComponent.UpdateSignTime());
    }


    /// <summary>
    /// Returns true when the clock has moved to a later year, a later month, or a later day of the
    /// month once a full day has passed since the saved sign-in.
    /// </summary>
    public bool CheckTime()//true时间到了，出现签到界面
    {

        DateTime dt = System.DateTime.Now;

        if (dt.Year > PlayerManager.Instance.player.Year)
        {
            return true;
        }
        else if (dt.Month > PlayerManager.Instance.player.Month)
        {
            return true;
        }
        else if (dt.Day > PlayerManager.Instance.player.Day)
        {
            //计算距离
            int i = 24 * (dt.Day - PlayerManager.Instance.player.Day) - PlayerManager.Instance.player.Hour;
            // i is the number of hours from the saved hour to midnight at the start of today's
            // date; adding today's hour gives the elapsed whole hours. Example: saved day 10 at
            // 20:30:00 and now day 11 at 21:00 gives 4 + 21 = 25, so the result is true; at 20:15
            // the sum is 24, and minute 15 is not past 30, so the result is false.
            int j = dt.Hour;
            if (i + j > 24)
            {
                return true;
            }
            else if (i + j == 24)
            {
                if (dt.Minute > PlayerManager.Instance.player.Minute)
                {
                    return true;
                }
                else if (dt.Minute == PlayerManager.Instance.player.Minute)
                {
                    if (dt.Second > PlayerManager.Instance.player.Second)
                    {
                        return true;
                    }
                }

            }
        }

        return false;
    }



}
