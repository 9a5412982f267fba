/*
 * Drives the garage side of the game through scripted Session runs. Each test opens a Session on a
 * fresh or earlier data folder, plays newline-separated commands (click, wait, pick, show), then
 * checks the printed view lines, tips and Android calls, or reads live objects through Get.
 * Opening a new Session on an earlier DataDir is how these tests check what survives a restart.
 * Cars and Crash are script prefixes that later scripts are appended to. View and Tip keep only
 * the last matching line, so the latest show wins. The Rules_ tests pin the edge cases of sign-in
 * timing, upgrades, locked maps and shop payments.
 */
using Xunit;

/// <summary>
/// The garage jobs played through the start, then the rules they rest on.
/// </summary>
public class GarageTests
{
    /// <summary>From the menu to the car screen of a fresh start, the due sign-in panel closed.</summary>
    const string Cars = "click btnPlay\nclick btnSignClose\n";

    /// <summary>From the car screen into a race of map 0, mode One; the car crashes into traffic.</summary>
    const string Crash = "click btnNext\nclick btnNext\nclick btnPlay\nwait 3\ndown btnThrottleA\nwait 15\n";

    /// <summary>The line that the last show printed for a view.</summary>
    static string View(string output, string view) =>
        output.Split('\n').Last(l => l.StartsWith(view + ":"));

    /// <summary>
    /// Takes the last printed "tip:" line, so an older tip in the same output never matches; like
    /// View, it throws through Last when no such line was printed.
    /// </summary>
    static string Tip(string output) => output.Split('\n').Last(l => l.StartsWith("tip:"));

    /// <summary>
    /// Reads the live player record from the PlayerManager singleton; tests both read and write its
    /// fields through this.
    /// </summary>
    static dynamic Player(Session s) => s.Get("PlayerManager", "Instance").player;

    /// <summary>
    /// The CarManager singleton, read for its cars list, current car and current colour; the
    /// trailing underscore keeps it apart from the Cars script constant.
    /// </summary>
    static dynamic Cars_(Session s) => s.Get("CarManager", "Instance");

    [Fact]
    public void BootShowsMenuAndTakesTheFirstStartDeductionOnce()
    {
        // A Session built without a folder starts on a fresh data folder; its DataDir is reused
        // below to reopen the same saves.
        Session first = new Session();
        Assert.Contains("MenuView:", first.Play("show"));
        // On a fresh start, the first Play leaves 960 coins on the car screen; the same figure is
        // the starting balance that the later tests' sums build on.
        Assert.Contains("txtPlayerCoin=960", first.Play("click btnPlay\nshow"));
        // Reopening on the same folder and pressing Play again must still show 960, so the
        // first-start change is applied only once and is saved.
        Session again = new Session(first.DataDir);
        Assert.Contains("txtPlayerCoin=960", again.Play("click btnPlay\nshow"));

        // A view whose buttons, texts and images each share a name still wakes whole.
        Type go = again.Type("UnityEngine.GameObject");
        // Both objects come from the game's own GameObject type, found by name, using the
        // constructor that takes a name and a list of component types; "V" carries the view and
        // "ViewObject" holds the named children.
        dynamic view = Activator.CreateInstance(go, "V", new Type[0]), o = Activator.CreateInstance(go, "ViewObject", new Type[0]);
        // The root is made inactive first so that the ViewMono component added below does not wake
        // before its private ViewObject field is set.
        view.SetActive(false);
        o.transform.SetParent(view.transform, false);
        // Each name appears twice, so the view's lookup of children by name meets duplicates for
        // buttons, texts and images.
        foreach (string n in new[] { "btnA", "btnA", "txtA", "txtA", "imgA", "imgA" })
        {
            // The name prefix picks the UI component, so "btnA" gets a Button, "txtA" a Text and
            // "imgA" an Image.
            string type = n.StartsWith("btn") ? "Button" : n.StartsWith("txt") ? "Text" : "Image";
            ((dynamic)Activator.CreateInstance(go, n, new[] { again.Type("UnityEngine.UI." + type) })).transform.SetParent(o.transform, false);
        }
        // ViewObject is a non-public instance field, so reflection sets it on the newly added
        // ViewMono before the root is activated.
        again.Type("ViewMono").GetField("ViewObject", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(view.AddComponent(again.Type("ViewMono")), o);
        // Capture returns what running the action printed; activating the root wakes the view, and
        // any exception text in that output fails the test.
        Assert.DoesNotContain("Exception", Session.Capture(() => view.SetActive(true)));
    }

    [Fact]
    public void MenuPlayOpensCarSelectionAndTheOfferOnceARaceWasPlayed()
    {
        Session s = new Session();
        // The Cars prefix ends on the car screen, which shows the starting sedan at 120 top speed;
        // on a fresh folder no locked-car offer is shown yet.
        string shown = s.Play(Cars + "show");
        Assert.Contains("txtMaxSpeed=120", View(shown, "CarsView"));
        Assert.DoesNotContain("MenuView:", shown);
        Assert.DoesNotContain("RecoCarView:", shown);
        // Next, Next and Play from the car screen load the race scene Play0 with the default map,
        // which marks a race as played in the saved data.
        Assert.Contains("scene: Play0", s.Play("click btnNext\nclick btnNext\nclick btnPlay\nwait 1\nshow"));

        // A new Session on the same folder shows the car screen with the locked-car offer (Unlock
        // and Close) once at least one race has been played.
        shown = new Session(s.DataDir).Play("click btnPlay\nshow");
        Assert.Contains("CarsView:", shown);
        Assert.Contains("buttons: btnUnlock btnClose", View(shown, "RecoCarView"));
    }

    [Fact]
    public void StoreLinksReachTheAndroidSide()
    {
        Session s = new Session();
        Player(s).Score0 = 120;
        Player(s).Score1 = 300;
        Player(s).Score2 = 90;
        // Presses each menu link in one run; the output gathers every Android call the buttons
        // print.
        string menu = s.Play("click btnRate\nclick btnShare\nclick btnRank\nclick btnLevel\nclick btnGame1\nclick btnMore\nclick btnExit");
        Assert.Contains("com.selrobex.KdTool.RateGame()", menu);
        Assert.Contains("com.selrobex.KdTool.ShareOther()", menu);
        // The leaderboard is opened only after the score is submitted, so both calls must appear
        // together and in this order.
        Assert.Contains("com.selrobex.KdTool.submitScore(YOUR_LEADERBOARD_ID, 300)\ncom.selrobex.KdTool.ShowLeaderboardsRequested()", menu);
        Assert.Contains("com.selrobex.KdTool.ShowAchievementsRequested()", menu);
        Assert.Contains("com.selrobex.KdTool.OpenDownload(com.example.racing.game)", menu);
        Assert.Contains("com.selrobex.KdTool.exit()", menu);
        Assert.DoesNotContain("Exception", menu);

        // The car screen has the same links; its btnGame3 leads to the same download target as the
        // menu's btnMore.
        string cars = s.Play(Cars + "click btnRate\nclick btnShare\nclick btnRank\nclick btnLevel\nclick btnGame3");
        foreach (string call in new[] { "RateGame()", "ShareOther()", "submitScore(YOUR_LEADERBOARD_ID, 300)",
            "ShowLeaderboardsRequested()", "ShowAchievementsRequested()", "OpenDownload(com.example.racing.game)" })
        {
            Assert.Contains("com.selrobex.KdTool." + call, cars);
        }
    }

    [Fact]
    public void FreeCoinsAddTwoThousandAndUpdateEveryCoinLabel()
    {
        Session s = new Session();
        // Each free-coin press adds 2000: 960 becomes 2960 here, then 4960 and 6960 on the next
        // two presses.
        string shown = s.Play("click btnGetFree\nshow");
        Assert.Equal("tip: 获得 2000 钻石.", Tip(shown));
        Assert.Contains("txtPlayerCoin=2960", View(s.Play(Cars + "show"), "CarsView"));
        Assert.Contains("txtPlayerCoin=4960", View(s.Play("click btnGetFree\nshow"), "CarsView"));
        // The map screen has its own free-coin button and its own coin label, which must show the
        // new total at once.
        Assert.Contains("txtPlayerCoin=6960", View(s.Play("click btnNext\nclick btnGetFree\nshow"), "MapView"));
        // Going back to the car screen shows 6960 too, so the labels on every screen follow the
        // same saved total.
        Assert.Contains("txtPlayerCoin=6960", View(s.Play("click btnBack\nshow"), "CarsView"));
        Assert.Equal(6960, (int)Player(s).Coins);
    }

    [Fact]
    public void SettingsAreSavedAndUsedByTheNextRace()
    {
        Session s = new Session();
        // A fresh start has sound and mirrors on and both dropdowns at 0.
        Assert.Contains("txtSound=开 txtMirrors=开 dropCamera=0 dropControl=0", View(s.Play(Cars + "click btnSet\nshow"), "SetView"));
        Assert.Contains("txtSound=关", View(s.Play("click btnSound\nshow"), "SetView"));
        // Turning sound off stops the garage music source at once.
        Assert.False((bool)s.Get("SoundManager", "Instance").musicAudioCSource.isPlaying);
        // Turning sound back on restarts the garage track, which prints as a sound line.
        Assert.Contains("sound: music_muscle", s.Play("click btnSound"));
        // Sound is turned off again before the other settings change, so the saved state is sound
        // off, mirrors off, camera 2 and control 1.
        string shown = s.Play("click btnSound\nclick btnMirrors\npick dropCamera 2\npick dropControl 1\nshow\nclick btnClose\nshow");
        Assert.Contains("txtSound=关 txtMirrors=关 dropCamera=2 dropControl=1", View(shown, "SetView"));
        // Only the output of the last show (after the last "scene:" line) is searched, so the
        // panel must be gone once Close is pressed.
        Assert.DoesNotContain("SetView:", shown.Substring(shown.LastIndexOf("scene:")));

        // The race's pause settings panel must show the values saved in the garage.
        shown = s.Play("click btnNext\nclick btnNext\nclick btnPlay\nwait 3\nclick btnPause\nclick btnShowSet\nshow");
        Assert.Contains("txtSound=关 txtMirrors=关 dropCamera=2 dropControl=1", View(shown, "PauseView"));
        // The race manager takes its camera index from the saved camera choice, 2 here.
        Assert.Equal(2, (int)s.Get("GameMgr", "Instance").currentCameraParentIndex);

        Session again = new Session(s.DataDir);
        shown = again.Play(Cars + "click btnSet\nshow");
        // A new Session on the same folder must not start the garage music, because sound off was
        // saved.
        Assert.DoesNotContain("music_muscle", shown);
        Assert.Contains("txtSound=关", View(shown, "SetView"));
    }

    [Fact]
    public void BrowsingShowsEachCarWithStatsPricesLockAndColour()
    {
        Session s = new Session();
        // Upgrade mode is opened first and the next car is the Coupe, whose engine sound plays
        // when it is shown.
        string shown = s.Play(Cars + "click btnUp\nclick btnNextCar\nshow");
        Assert.Contains("sound: engine_Coupe", shown);
        string coupe = View(shown, "CarsView");
        // The Coupe's stats, price and upgrade prices; it is locked, so the Buy button appears.
        Assert.Contains("txtMaxSpeed=130 txtMaxFuel=4 txtBrake=11 txtAcc=4 txtCarCoin=2000 txtSpeedUpCoins=500 txtBrakeUpCoins=300 txtFuelUpCoins=300 txtAccUpCoins=400", coupe);
        Assert.Contains("btnBuyCar", coupe);
        // The bars look like stat over range: 130/200 is 0.65, 11/20 is 0.55, and 4/10 is 0.4 for
        // both fuel and acceleration.
        Assert.Contains("imgSpeed=0.65 imgBrake=0.55 imgFuel=0.4 imgAcc=0.4", coupe);

        string bike = View(s.Play("click btnNextCar\nshow"), "CarsView");
        Assert.Contains("txtMaxSpeed=140 txtMaxFuel=5 txtBrake=12 txtAcc=4 txtCarCoin=4000", bike);
        // Three presses of Next wrap back to the owned sedan, which shows no car price.
        string sedan = View(s.Play("click btnNextCar\nshow"), "CarsView");
        Assert.Contains("txtMaxSpeed=120", sedan);
        Assert.DoesNotContain("txtCarCoin", sedan);
        Assert.Contains("txtMaxSpeed=140", View(s.Play("click btnPreCar\nshow"), "CarsView"));
        // One step back from the sedan lands on the third car, whose id is 2.
        Assert.Equal(2, (int)Cars_(s).currentCar.id);

        // A saved colour is read back when the cars are made and shown with the car.
        File.AppendAllText(Path.Combine(s.DataDir, "PlayerPrefs.txt"), "Coupe=s:0,1,0,1\n");
        // The Coupe's colour line appended to the prefs file is read back when this new Session
        // creates the cars.
        Session again = new Session(s.DataDir);
        again.Play(Cars + "click btnNextCar");
        // Showing the Coupe makes its saved colour the current colour, here pure green.
        Assert.Equal("RGBA(0.000, 1.000, 0.000, 1.000)", Cars_(again).currentColor.ToString());
    }

    [Fact]
    public void BuyingALockedCarTakesItsPriceOrOpensTheShop()
    {
        Session s = new Session();
        // The Coupe costs 2000 and the player has 960, so buying shows the shortage tip and opens
        // the shop without taking coins.
        string shown = s.Play(Cars + "click btnNextCar\nclick btnBuyCar\nshow");
        Assert.Equal("tip: 钻石不足", Tip(shown));
        Assert.Contains("txtPlayerCoin=960", View(shown, "ShopView"));
        Assert.True((bool)Cars_(s).cars[1].Locked);

        // Back on the car screen, a free-coin press makes 2960 and the purchase then leaves 960
        // and hides the Buy button.
        shown = s.Play("click btnBack\nclick btnGetFree\nclick btnBuyCar\nshow");
        Assert.Equal("tip: 解锁成功", Tip(shown));
        string car = View(shown, "CarsView");
        Assert.Contains("txtPlayerCoin=960", car);
        Assert.DoesNotContain("btnBuyCar", car);
        // A new Session on the same folder must see the Coupe unlocked, so the purchase was saved.
        Assert.False((bool)new Session(s.DataDir).Get("CarManager", "Instance").cars[1].Locked);
    }

    [Fact]
    public void UpgradesCostCoinsGrowTheStatAndStopAtTheMaximum()
    {
        Session s = new Session();
        // Two free-coin presses make 4960, and the first speed upgrade costs 500: 4460, with speed
        // 120 to 130 and the next price shown as 1000.
        string car = View(s.Play(Cars + "click btnGetFree\nclick btnGetFree\nclick btnUp\nclick btnUpSpeed\nshow"), "CarsView");
        Assert.Contains("txtPlayerCoin=4460", car);
        Assert.Contains("txtMaxSpeed=130", car);
        Assert.Contains("txtSpeedUpCoins=1000", car);
        // The next two upgrades cost 1000 and 2000: 4460 − 3000 = 1460 and speed 150, so each
        // level doubles the price and adds 10 speed.
        string shown = s.Play("click btnUpSpeed\nclick btnUpSpeed\nshow");
        car = View(shown, "CarsView");
        Assert.Contains("txtPlayerCoin=1460 txtPlayerTickets=0 txtMaxSpeed=150", car);
        Assert.Contains("txtSpeedUpCoins=Max", car);
        // At speed 150 the bar is 150/200 = 0.75.
        Assert.Contains("imgSpeed=0.75", car);
        Assert.Equal("tip: 升级成功", Tip(shown));
        // A fourth press at the top level is refused with the max-level tip and takes no coins.
        shown = s.Play("click btnUpSpeed\nshow");
        Assert.Equal("tip: 最高等级", Tip(shown));
        Assert.Contains("txtPlayerCoin=1460", View(shown, "CarsView"));
        // Three speed levels are saved for the first car.
        Assert.Equal(3, (int)new Session(s.DataDir).Get("CarManager", "Instance").cars[0].SpeedLevel);
    }

    [Fact]
    public void PaintPreviewsResetsOnCloseAndAppliedColourSurvivesARestart()
    {
        Session s = new Session();
        // Opening paint mode and picking colour 3 previews blue and shows Apply and Close.
        string shown = s.Play(Cars + "click btnColor\nclick btnColor3\nshow");
        Assert.Contains("btnApplyColor btnColorClose", View(shown, "CarsView"));
        Assert.Equal("RGBA(0.000, 0.000, 1.000, 1.000)", Cars_(s).currentColor.ToString());
        // Closing paint mode without applying puts the current colour back to the car's own white.
        shown = s.Play("click btnColorClose\nshow");
        Assert.DoesNotContain("btnApplyColor", View(shown, "CarsView"));
        Assert.Equal("RGBA(1.000, 1.000, 1.000, 1.000)", Cars_(s).currentColor.ToString());

        // Applying a colour costs 20 coins, so 960 becomes 940, and shows the success tip.
        shown = s.Play("click btnColor\nclick btnColor3\nclick btnApplyColor\nshow");
        Assert.Equal("tip: 成功", Tip(shown));
        Assert.Contains("txtPlayerCoin=940", View(shown, "CarsView"));
        Session again = new Session(s.DataDir);
        // The applied colour is saved on the car and is read back when a new Session creates the
        // cars.
        Assert.Equal("RGBA(0.000, 0.000, 1.000, 1.000)", Cars_(again).cars[0].color.ToString());
        again.Play(Cars);
        // Reaching the car screen makes the saved colour the current one.
        Assert.Equal("RGBA(0.000, 0.000, 1.000, 1.000)", Cars_(again).currentColor.ToString());
    }

    [Fact]
    public void DailySignInGrantsTheDaysRewardAndWaitsADay()
    {
        Session s = new Session();
        // On a fresh start, day 0 is due, so its claim button and the close button appear on the
        // car screen.
        string shown = s.Play("click btnPlay\nshow");
        Assert.Contains("btnSign0 btnSignClose", View(shown, "CarsView"));
        // Day 1's countdown starts at a full 24 hours from now.
        Assert.Contains("txtSign1=24:00:00", View(shown, "CarsView"));
        // After two seconds the countdown reads 23:59:5x.
        Assert.Contains("txtSign1=23:59:5", View(s.Play("wait 2\nshow"), "CarsView"));
        // Counted from yesterday's claim in this hour at a later minute: under an hour is left.
        s.Get("CarsView", "Instance").CalculateTime(DateTime.Today.AddHours(DateTime.Now.Hour - 23).AddSeconds(-1), 1);
        Assert.Contains("txtSign1=00:", View(s.Play("wait 1\nshow"), "CarsView"));
        // Claiming day 0 pays 1 ticket and no coins, and the sign-in images are removed.
        string car = View(s.Play("click btnSign0\nshow"), "CarsView");
        Assert.Contains("txtPlayerCoin=960 txtPlayerTickets=1", car);
        Assert.DoesNotContain("imgSign", car);

        Session again = new Session(s.DataDir);
        // Once day 0 is claimed and saved, a new Session on the same folder does not show the
        // sign-in panel.
        Assert.DoesNotContain("imgSign", again.Play("click btnPlay\nshow"));

        // A day later (the saved sign-in moved a year back): day 1 is offered and pays 1 ticket and
        // 2000 coins; the panel then counts down to day 2.
        Player(again).Year = 2020;
        // With the saved year moved back, the next Session finds a day has passed and offers day
        // 1, marking day 0 as taken.
        Session later = new Session(s.DataDir);
        car = View(later.Play("click btnPlay\nshow"), "CarsView");
        Assert.Contains("btnSign1 btnSignClose", car);
        Assert.Contains("imgGetSign0", car);
        // Day 1 pays 2000 coins and 1 more ticket: 960 becomes 2960 and tickets become 2.
        car = View(later.Play("click btnSign1\nshow"), "CarsView");
        Assert.Contains("txtPlayerCoin=2960 txtPlayerTickets=2", car);
        // The next days count on from the claim, 24 and 48 hours away, and day 2 has no claim
        // button yet.
        Assert.Contains("txtSign2=24:00:00 txtSign3=48:00:00", car);
        Assert.DoesNotContain("btnSign2", car);
        Assert.Contains("txtSign2=23:59:5", View(later.Play("wait 2\nshow"), "CarsView"));
        // The saved sign-in day moves on to 2.
        Assert.Equal(2, (int)Player(later).SignDay);
    }

    [Fact]
    public void BonusWheelTakesATicketAndLocksItsButtonsUntilTheAwardEnds()
    {
        Session s = new Session();
        // Starting the wheel with no ticket is refused: both buttons stay enabled.
        string car = View(s.Play("click btnPlay\nclick btnBonus\nclick btnBonusStart\nshow"), "CarsView");
        Assert.Contains("btnBonusStart btnBonusBack", car);
        Assert.False((bool)s.Get("CarsView", "Instance").bonus.isStart);

        // Claiming day 0 gives the one ticket the wheel needs.
        Assert.Contains("txtPlayerTickets=1", View(s.Play("click btnSign0\nshow"), "CarsView"));
        // A spin takes the ticket and disables both wheel buttons while it runs.
        car = View(s.Play("click btnBonusStart\nshow"), "CarsView");
        Assert.Contains("txtPlayerTickets=0", car);
        Assert.Contains("btnBonusStart(disabled) btnBonusBack(disabled)", car);
        // Six seconds in, Back is still disabled and the click is only reported.
        Assert.Contains("not interactable btnBonusBack", s.Play("wait 6\nclick btnBonusBack"));
        // After 16 seconds in all the award is over and both buttons work again.
        Assert.Contains("btnBonusStart btnBonusBack", View(s.Play("wait 10\nshow"), "CarsView"));
        // Back closes the wheel panel and returns the car screen to its own Back button.
        car = View(s.Play("click btnBonusBack\nshow"), "CarsView");
        Assert.DoesNotContain("imgBonus", car);
        Assert.Contains("btnBack", car);
    }

    [Fact]
    public void ShopPurchasesGrantNothingUntilThePaymentArrives()
    {
        Session s = new Session();
        // Each shop item only asks the Android side to pay; coins stay at 960 until the payment
        // message arrives.
        string shown = s.Play(Cars + "click btnCoins\nclick btnShopItem4\nclick btnShopItem8\nshow");
        Assert.Contains("com.selrobex.KdTool.pay(钻石600个, 500, 钻石600个)", shown);
        Assert.Contains("com.selrobex.KdTool.pay(钻石7500个, 3000, 钻石7500个)", shown);
        Assert.Contains("txtPlayerCoin=960 | buttons: btnBack btnShowDiamond btnShowGift btnShopItem1", View(shown, "ShopView"));

        // The payment result comes in as a Payed message to ShopView, named by item; this one adds
        // 600: 960 becomes 1560.
        s.Send("ShopView", "Payed", "钻石600个");
        shown = s.Play("show");
        Assert.Contains("txtPlayerCoin=1560", View(shown, "ShopView"));
        // The car screen's coin label follows the shop's.
        Assert.Contains("txtPlayerCoin=1560", View(shown, "CarsView"));

        // 100 free diamonds once a day.
        Assert.Contains("txtPlayerCoin=1660", View(s.Play("click btnShopItem1\nshow"), "ShopView"));
        // A second press on the same day is refused with a toast.
        Assert.Contains("toast(今日领取已达上限)", s.Play("click btnShopItem1"));

        // The gift pack also only starts a payment; the cars stay locked until Payed arrives.
        shown = s.Play("click btnShowGift\nclick btnBuyGift\nshow");
        Assert.Contains("com.selrobex.KdTool.pay(特惠礼包, 1000, 特惠礼包)", shown);
        Assert.Contains("btnBuyGift | images: imgShopGift", View(shown, "ShopView"));
        Assert.True((bool)Cars_(s).cars[2].Locked);
        // Once the gift payment arrives, the gift button is removed and every car is unlocked.
        s.Send("ShopView", "Payed", "特惠礼包");
        Assert.DoesNotContain("btnShowGift", View(s.Play("show"), "ShopView"));
        foreach (dynamic car in Cars_(s).cars)
        {
            Assert.False((bool)car.Locked);
        }

        // After a restart the gift stays bought, so its car-screen button is gone and the coin
        // total is kept.
        shown = new Session(s.DataDir).Play(Cars + "show");
        Assert.DoesNotContain("btnGift", View(shown, "CarsView"));
        Assert.Contains("txtPlayerCoin=1660", View(shown, "CarsView"));
    }

    [Fact]
    public void RemoveAdsWaitsForThePaymentThenHidesTheButton()
    {
        Session s = new Session();
        // Remove Ads only opens the pay flow; the button and the saved flag stay until the Android
        // side answers.
        string shown = s.Play(Cars + "click btnRemoveAds\nshow");
        Assert.Contains("OpenPay:removead", shown);
        Assert.Contains("btnRemoveAds", View(shown, "CarsView"));
        Assert.False((bool)Player(s).Removeads);

        // The success arrives through the AndroidRecMsg receiver rather than ShopView.
        s.Send("AndroidRecMsg", "PayedItemFromAndroid", "removead");
        shown = s.Play("show");
        Assert.Equal("tip: Remove Ads Success!", Tip(shown));
        Assert.DoesNotContain("btnRemoveAds", View(shown, "CarsView"));
        // The static Ads.bRemoveAds flag is set along with the saved one.
        Assert.True((bool)s.Get("Ads", "bRemoveAds"));
        // A new Session on the same folder keeps the button hidden.
        Assert.DoesNotContain("btnRemoveAds", View(new Session(s.DataDir).Play(Cars + "show"), "CarsView"));
    }

    [Fact]
    public void MapScreenChoosesMapAndModeThenLoadsTheRace()
    {
        Session s = new Session();
        string map = View(s.Play(Cars + "click btnNext\nshow"), "MapView");
        // A fresh map screen lists both maps and Next.
        Assert.Contains("txtPlayerCoin=960 | buttons: btnBack btnGetFree btnMap0 btnMap1 btnNext", map);
        Assert.Contains("CarsView:", s.Play("click btnBack\nshow"));
        // Choosing map 1 and going on switches the same view to the mode panel with one best score
        // per mode.
        map = View(s.Play("click btnNext\nclick btnMap1\nclick btnNext\nshow"), "MapView");
        Assert.Contains("txtTypeScore0=0 txtTypeScore1=0 txtTypeScore2=0 | buttons: btnBack btnGetFree btnType0 btnType1 btnType2 btnType3 btnPlay btnBack1", map);
        // The mode panel's Back1 returns to the map list.
        Assert.Contains("btnMap0 btnMap1", View(s.Play("click btnBack1\nshow"), "MapView"));

        // Only the last mode picked counts: modes 1 and 3 leave police off, and picking mode 0
        // again turns it on.
        s.Play("click btnNext\nclick btnType1");
        Assert.False((bool)s.Get("GameMgr", "Instance").police);
        s.Play("click btnType0\nclick btnType3");
        Assert.False((bool)s.Get("GameMgr", "Instance").police);
        s.Play("click btnType0");
        Assert.True((bool)s.Get("GameMgr", "Instance").police);
        // Starting the race closes the banner ad and loads the scene of the chosen map, Play1, at
        // countdown 3.
        string race = s.Play("click btnPlay\nshow");
        Assert.Contains("com.selrobex.KdTool.closeBanner()", race);
        Assert.Contains("scene: Play1", race);
        Assert.Contains("UIGameStart: Count3=3", race);
    }

    [Fact]
    public void LockedCarOfferUnlocksWithCoinsOrLendsTheCarForOneRace()
    {
        Session s = new Session();
        // After the Crash prefix ends the race, btnMoreCar on the results opens the locked-car
        // offer for the Coupe at 2000, with Watch and Next.
        string shown = s.Play(Cars + Crash + "click btnMoreCar\nshow");
        Assert.Contains("OverView:", shown);
        Assert.Contains("txtPrice=2000 | buttons: btnUnlock btnWatch btnNext", View(shown, "RecoCarView"));

        // Try once after the rewarded video: the race restarts with the lent car.
        shown = s.Play("click btnWatch\nshow");
        Assert.Contains("sound: engine_Coupe", shown);
        Assert.Contains("UIGameStart: Count3=3", shown);
        Assert.True((bool)Cars_(s).currentCar.isTry);
        // The trial ends at the next game over: the owned car is back.
        s.Play("wait 3\ndown btnThrottleA\nwait 15");
        Assert.Equal(0, (int)Cars_(s).currentCar.id);
        Assert.False((bool)Cars_(s).cars[1].isTry);
        Assert.True((bool)Cars_(s).cars[1].Locked);

        // Go on racing.
        Assert.Contains("UIGameStart: Count3=3", s.Play("click btnMoreCar\nclick btnNext\nshow"));

        // In the garage: close, or unlock with coins.
        shown = s.Play("wait 4\nclick btnPause\nclick btnShowQuit\nshow");
        // Quitting from the pause menu to the garage shows the offer there with Unlock and Close
        // instead of Watch.
        Assert.Contains("scene: Garage", shown);
        Assert.Contains("btnUnlock btnClose", View(shown, "RecoCarView"));
        // Close only dismisses the offer and leaves the car screen.
        shown = s.Play("click btnClose\nshow");
        Assert.DoesNotContain("RecoCarView:", shown);
        Assert.Contains("CarsView:", shown);
        Session again = new Session(s.DataDir);
        // The free-coin press makes sure the player has enough coins for the unlock.
        again.Play("click btnPlay\nclick btnGetFree");
        int coins = (int)Player(again).Coins;
        shown = again.Play("click btnUnlock\nshow");
        Assert.Equal("tip: 解锁车辆成功!", Tip(shown));
        Assert.DoesNotContain("RecoCarView:", shown);
        dynamic car = Cars_(again).currentCar;
        Assert.False((bool)car.Locked);
        // The unlock charges the current car's price: the balance shown is the balance before
        // minus that price.
        Assert.Contains("txtPlayerCoin=" + (coins - (int)car.price), View(shown, "CarsView"));
    }

    [Fact]
    public void Rules_SignInIsDueOnceADayHasPassedSinceTheSavedHour()
    {
        Session s = new Session();
        // Claiming day 0 saves a sign-in time, which the loop below overwrites field by field.
        s.Play("click btnPlay\nclick btnSign0");
        // The current hour on the hour; the saved times are built from it so their minutes and
        // seconds fall just before that hour.
        DateTime hour = DateTime.Today.AddHours(DateTime.Now.Hour);
        // Yesterday at the hour before, two days ago at the hour after (both at a later minute than
        // now's), and just now.
        foreach (var (saved, due) in new[] { (hour.AddDays(-1).AddSeconds(-1), true),
            (hour.AddDays(-2).AddHours(2).AddSeconds(-1), true), (DateTime.Now, false) })
        {
            // Each case writes a saved time into the player's sign-in fields, then a new Session
            // on the folder decides whether day 1 is due.
            dynamic p = Player(s);
            (p.Year, p.Month, p.Day, p.Hour, p.Minute, p.Second) = (saved.Year, saved.Month, saved.Day, saved.Hour, saved.Minute, saved.Second);
            string car = View(new Session(s.DataDir).Play("click btnPlay\nshow"), "CarsView");
            // Times a day or more old offer day 1; a claim made just now does not.
            Assert.Equal(due, car.Contains("btnSign1 btnSignClose"));
        }
    }

    [Fact]
    public void Rules_UpgradeButtonsRaiseTheirOwnStatAndRefuseLockedCarsOrShortCoins()
    {
        Session s = new Session();
        // Brake upgrade on the sedan costs 300: 960 becomes 660, and the brake price rises to 600.
        string car = View(s.Play(Cars + "click btnUp\nclick btnUpBrake\nshow"), "CarsView");
        Assert.Contains("txtPlayerCoin=660 txtPlayerTickets=0 txtMaxSpeed=120 txtMaxFuel=4 txtBrake=11 txtAcc=3", car);
        Assert.Contains("txtBrakeUpCoins=600", car);
        // The fuel upgrade costs 300: 660 becomes 360, fuel 4 becomes 5 and its bar becomes 5/10 =
        // 0.5.
        car = View(s.Play("click btnUpFuel\nshow"), "CarsView");
        Assert.Contains("txtPlayerCoin=360 txtPlayerTickets=0 txtMaxSpeed=120 txtMaxFuel=5 txtBrake=11 txtAcc=3", car);
        Assert.Contains("imgFuel=0.5", car);

        // Too few coins: refused, nothing taken, the shop opens.
        string shown = s.Play("click btnUpAcc\nshow");
        Assert.Equal("tip: 钻石不足", Tip(shown));
        Assert.Contains("txtAcc=3", View(shown, "CarsView"));
        Assert.Contains("txtPlayerCoin=360", View(shown, "ShopView"));
        // A free-coin press makes 2360; the acceleration upgrade then leaves 1960 and raises
        // acceleration from 3 to 4.
        car = View(s.Play("click btnBack\nclick btnGetFree\nclick btnUpAcc\nshow"), "CarsView");
        Assert.Contains("txtPlayerCoin=1960 txtPlayerTickets=0 txtMaxSpeed=120 txtMaxFuel=5 txtBrake=11 txtAcc=4", car);

        // A locked car is refused before any cost, and so is its paint.
        shown = s.Play("click btnNextCar\nclick btnUpSpeed\nshow");
        Assert.Equal("tip: 未解锁", Tip(shown));
        Assert.Contains("txtPlayerCoin=1960", View(shown, "CarsView"));
        // Paint mode does not open on a locked car.
        shown = s.Play("click btnColor\nshow");
        Assert.DoesNotContain("btnApplyColor", View(shown, "CarsView"));
        Assert.Equal(0, (int)Cars_(s).cars[1].SpeedLevel);

        // Paint with fewer than 20 coins is refused and opens the shop.
        Player(s).Coins = 10;
        // Stepping back to the owned sedan and applying colour 2 is refused, the shop opens, and
        // the saved colour stays white.
        shown = s.Play("click btnPreCar\nclick btnColor\nclick btnColor2\nclick btnApplyColor\nshow");
        Assert.Equal("tip: 需要20钻石，钻石不足！", Tip(shown));
        Assert.Contains("txtPlayerCoin=10", View(shown, "ShopView"));
        Assert.Equal("RGBA(1.000, 1.000, 1.000, 1.000)", Cars_(s).cars[0].color.ToString());
    }

    [Fact]
    public void Rules_LockedMapsAndTheShopsDailyAndNumberedPayments()
    {
        // A locked map shows its price, refuses selection, and is unlocked (and chosen) with coins.
        Session s = new Session();
        // Map 1 is locked directly on the live map list before the map screen is built.
        s.Get("MapManager", "Instance").mapList[1].Locked = true;
        string map = View(s.Play(Cars + "click btnNext\nshow"), "MapView");
        Assert.Contains("txtMapPrice1=2000", map);
        Assert.Contains("btnLocked1", map);
        // A locked map cannot be chosen; its lock button is the way to buy it.
        Assert.Equal("tip: 未解锁", Tip(s.Play("click btnMap1\nshow")));
        string shown = s.Play("click btnLocked1\nshow");
        // Map 1 costs 2000 and 960 is short, so the shop opens.
        Assert.Equal("tip: 钻石不足", Tip(shown));
        Assert.Contains("ShopView:", shown);
        // A free-coin press makes 2960 and the unlock leaves 960; the unlocked map is also made
        // the current one.
        map = View(s.Play("click btnBack\nclick btnGetFree\nclick btnLocked1\nshow"), "MapView");
        Assert.Contains("txtPlayerCoin=960", map);
        Assert.DoesNotContain("btnLocked1", map);
        Assert.Equal(1, (int)s.Get("MapManager", "Instance").currentMap.Id);

        // The free diamonds stay taken after a restart the same day, and come back on a new day.
        s.Play("click btnBack\nclick btnCoins\nclick btnShopItem1");
        Session again = new Session(s.DataDir);
        // After a restart the same day, the free claim is still refused.
        Assert.Contains("toast(今日领取已达上限)", again.Play(Cars + "click btnCoins\nclick btnShopItem1"));
        File.AppendAllText(Path.Combine(s.DataDir, "PlayerPrefs.txt"), "zjzdiamondtime=s:2000101\n");
        Session nextDay = new Session(s.DataDir);
        // The new claim adds 100: 1060 becomes 1160.
        Assert.Equal("tip: 获得100钻石", Tip(nextDay.Play(Cars + "click btnCoins\nclick btnShopItem1\nshow")));

        // Payments named by price, an unknown one grants nothing.
        nextDay.Send("ShopView", "Payed", "1500");
        // An unknown item name grants nothing, so the total stays at 3160.
        nextDay.Send("ShopView", "Payed", "钻石1个");
        Assert.Contains("txtPlayerCoin=3160", View(nextDay.Play("show"), "ShopView"));
    }
}
