/*
 * Plays races from the garage through Session scripts and checks the live race objects and printed
 * HUD lines. Race takes a fresh or given data folder through the start, the optional garage
 * commands, the map and the mode choice, and the three-second countdown; the car is ready at its
 * end. Timings in the scripts, such as the 7.5 s pass and the 8 s crash of the Crash script, rely
 * on the traffic met on a fresh folder. Mgr reaches the GameMgr singleton, whose fields the tests
 * read and sometimes overwrite to force an end state.
 */
using Xunit;

/// <summary>
/// The race (Play0), played from the garage with the start's commands on a fresh data folder.
/// </summary>
public class RaceTests
{
    /// <summary>
    /// Garage to the mode panel, picks mode (0 One, 1 Two, 2 Timer, 3 No), Play, the countdown.
    /// </summary>
    static Session Race(int mode, string garage = "", string dataDir = null)
    {
        // A null dataDir gives a fresh folder; a given one carries saved garage settings such as
        // sound off.
        Session s = new Session(dataDir);
        // The garage commands go after the sign-in panel is closed and before the two Next presses
        // that reach the mode panel.
        s.Play("click btnPlay\nclick btnSignClose\n" + garage + "click btnNext\nclick btnNext\nclick btnType" + mode
            + "\nclick btnPlay\nwait 3");
        // The wait 3 covers the countdown, so the car can drive at once.
        return s;
    }

    /// <summary>
    /// GameMgr holds the player car, the run's score, coins and misses, the over flag, the camera
    /// index and the timer.
    /// </summary>
    static dynamic Mgr(Session s) => s.Get("GameMgr", "Instance");

    /// <summary>Throttle held from the start: two cars passed by 7.5 s, then a crash at 8 s.</summary>
    const string Crash = "down btnThrottleA\nwait 12\nshow";

    [Fact]
    public void StartSpawnsTheUpgradedCarCountsDownThenTrafficAndRoadFollow()
    {
        Session s = new Session();
        // The speed and fuel upgrades are bought before the race, so the race car takes speed 130
        // from the garage.
        s.Play("click btnPlay\nclick btnSignClose\nclick btnUp\nclick btnUpSpeed\nclick btnUpFuel\nclick btnNext\nclick btnNext");
        // The countdown shows 3, 2 and 1 a second apart.
        Assert.Contains("UIGameStart: Count3=3", s.Play("click btnPlay\nshow"));
        Assert.Contains("UIGameStart: Count2=2", s.Play("wait 1\nshow"));
        Assert.Contains("UIGameStart: Count1=1", s.Play("wait 1\nshow"));
        dynamic car = Mgr(s).lineCarControl;
        Assert.Equal(130f, (float)car.MaxSpeed);
        // The fuel bar reads 0.5 at the start, which matches the upgraded fuel of 5 over 10.
        Assert.Contains("imgFull=0.5", s.Play("show"));
        // No traffic exists until the countdown ends.
        Assert.Empty(s.Get("PoolW", "Instance").caraiActive);
        string run = s.Play("wait 1\nshow\ndown btnThrottleA\nwait 4");
        Assert.DoesNotContain("UIGameStart", run);
        // Driving on loads the next road piece.
        Assert.Contains("RoadSetting.SetNextRoad", run);
        dynamic pool = s.Get("PoolW", "Instance");
        Assert.NotEmpty(pool.caraiActive);
        foreach (dynamic ai in pool.caraiActive)
        {
            // Traffic appears more than 40 units ahead of the player.
            Assert.True((float)ai.transform.position.z > (float)car.transform.position.z + 40);
        }
    }

    [Fact]
    public void ThrottleTiltHornAndCameraDriveTheCarAndTheHud()
    {
        Session s = Race(0);
        dynamic car = Mgr(s).lineCarControl;
        // Holding the throttle with a 0.3 tilt moves the car right, and the HUD shows gear 2 to 5
        // under 1 km.
        string hud = s.Play("down btnThrottleA\ntilt 0.3\nwait 4\nshow");
        Assert.Contains("txtCurrentSpeed=", hud);
        Assert.Matches("txtCurrentGear=[2-5] txtDis=0\\.[0-9]", hud);
        Assert.True((float)car.transform.position.x > 1);
        // Driving straight on for another 1.5 s shows the high-speed image.
        Assert.Contains("imgHighSpeed", s.Play("tilt 0\nwait 1.5\nshow"));
        // Steering right or left slows the forward run alike.
        float z = car.transform.position.z;
        s.Play("tilt 1\nwait 0.2");
        float right = car.transform.position.z - z;
        s.Play("tilt -1\nwait 0.2");
        Assert.Equal(right, (float)car.transform.position.z - z - right, 0.5);
        // The horn sounds only when pressed, not when released.
        Assert.Contains("sound: Car_Horn2", s.Play("down btnHorn"));
        Assert.DoesNotContain("Car_Horn2", s.Play("up btnHorn"));
        // One camera press moves the index from 0 to 1, which hangs the camera under
        // CameraFollow2.
        s.Play("down btnCamera\nup btnCamera\nwait 0.1");
        Assert.Equal(1, (int)Mgr(s).currentCameraParentIndex);
        Assert.Equal("CameraFollow2", (string)car.cameraContnier.parent.name);
    }

    [Fact]
    public void BoostRaisesTopSpeedWhileFuelLastsAndRefusesAnEmptyTank()
    {
        Session s = Race(3);
        dynamic car = Mgr(s).lineCarControl;
        // Boost raises top speed from 120 to 140 and shows the flame while there is fuel.
        s.Play("down btnThrottleA\ndown btnFull\nwait 0.5");
        Assert.Equal(140f, (float)car.MaxSpeed);
        Assert.True(car.flame.activeSelf);
        Assert.Matches("imgFull=0\\.[23]", s.Play("show"));
        // The tank runs out within 2.5 s, and top speed and flame drop back.
        s.Play("wait 2");
        Assert.Equal(120f, (float)car.MaxSpeed);
        Assert.False(car.flame.activeSelf);
        Assert.Contains("imgFull=0\n", s.Play("up btnFull\nshow"));
        // Boost with an empty tank is refused, and the tank refills at 0.1 a second.
        s.Play("down btnFull\nwait 0.2");
        Assert.Equal(120f, (float)car.MaxSpeed);
        Assert.False(car.flame.activeSelf);
        s.Play("up btnFull\nwait 10");
        // After 10 s without boost, fuel has refilled to between 0.9 and 1, about 0.1 a second,
        // and the bar shows 0.09.
        Assert.InRange((float)car.Fuel, 0.9f, 1f);
        Assert.Contains("imgFull=0.09", s.Play("show"));
        Assert.Equal(120f, (float)car.MaxSpeed);
    }

    [Fact]
    public void EachCarPassedAt80OrMoreScoresFiveACoinAndAMiss()
    {
        Session s = Race(0);
        // Two cars are passed by 7.5 s: each adds 5 to the score (10), a coin (2), a miss (2) and
        // a CC sound.
        string run = s.Play("down btnThrottleA\nwait 7.5\nshow");
        Assert.Contains("GameInfoView: txtScore=10 ", run);
        Assert.Equal(2, (int)Mgr(s).coins);
        Assert.Equal(2, (int)Mgr(s).miss);
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(run, "sound: CC").Count);
    }

    [Fact]
    public void CrashFromBehindEndsTheRunWithResultsButNotInModeNo()
    {
        Session s = Race(0);
        // The Crash script's 8 s hit from behind ends the run; results show score 10, 2 coins and
        // a best of 10.
        string over = s.Play(Crash);
        Assert.Contains("sound: Collsion", over);
        Assert.Contains("OverView: txtScore=10 txtCoins=2 txtHightScore=10", over);
        Assert.Contains("txtMiss=2", over);
        // The run's coins are paid out (960 + 2) and its score is saved as mode 0's best.
        Assert.Equal(962, (int)s.Get("PlayerManager", "Instance").player.Coins);
        Assert.Equal(10, (int)s.Get("PlayerManager", "Instance").player.Score0);

        // In mode 3 the same crash neither ends the run nor plays the collision sound.
        Session no = Race(3);
        string run = no.Play(Crash);
        Assert.DoesNotContain("Collsion", run);
        Assert.DoesNotContain("OverView", run);
        Assert.False((bool)Mgr(no).over);
    }

    [Fact]
    public void TimerCountsDownPickupsAddTimeAndTimeOutPaysAllCoins()
    {
        Session s = Race(2);
        // About two seconds after the countdown ends, the timer shows 58.
        Assert.Contains("txtTime=58", s.Play("show"));
        // Driven through a pickup in the middle of the road: the clock gains.
        Assert.Contains("txtTime=53", s.Play("down btnThrottleA\nwait 5\nshow"));
        Assert.Contains("txtTime=54", s.Play("wait 0.5\nshow"));
        // Off the road to the right, clear of traffic, passing cars for a while.
        s.Play("tilt 1\nwait 0.8\ntilt 0\nwait 5");
        int coins = Mgr(s).coins;
        Assert.True(coins > 2);
        // Setting the time to 1 forces the timeout within the next 1.5 s.
        Mgr(s).time = 1;
        string over = s.Play("wait 1.5\nshow");
        Assert.Equal("GAMEOVER", s.Get("GameLc", "gameState").ToString());
        // On timeout all coins are paid: score is 5 per coin, coins are added to the 960 and the
        // score becomes mode 2's best.
        Assert.Contains("OverView: txtScore=" + 5 * coins + " txtCoins=" + coins, over);
        Assert.Equal(960 + coins, (int)s.Get("PlayerManager", "Instance").player.Coins);
        Assert.Equal(5 * coins, (int)s.Get("PlayerManager", "Instance").player.Score2);
    }

    [Fact]
    public void PoliceAppearsBehindAt80AndChases()
    {
        Session s = Race(3);
        dynamic police = s.Get("GamePlay", "Instance").policeCar;
        dynamic car = Mgr(s).lineCarControl;
        // At 4.5 s of throttle the police car is still hidden.
        s.Play("down btnThrottleA\nwait 4.5");
        Assert.False(police.gameObject.activeSelf);
        // By 5 s it has appeared with the siren, 18 to 23 units behind.
        Assert.Contains("sound: siren", s.Play("wait 0.5"));
        Assert.InRange((float)(car.transform.position.z - police.transform.position.z), 18, 23);
        // It heads for a lane with no traffic ahead, when there is one.
        s.Play("wait 4.5");
        // After a while, no traffic car is in the police lane ahead of it.
        foreach (dynamic ai in s.Get("PoolW", "Instance").caraiActive)
        {
            Assert.False((int)ai.way == (int)police.roadId && (float)ai.transform.position.z > (float)police.transform.position.z);
        }
        // It gains 5 a second with no cap, so it falls back at first, then closes in.
        s.Play("wait 1.5");
        float gap = car.transform.position.z - police.transform.position.z;
        s.Play("wait 3");
        Assert.InRange((float)police.speed, 65, 75);
        Assert.True((float)(car.transform.position.z - police.transform.position.z) < gap - 10);
    }

    [Fact]
    public void TrafficKeepsLanesOncomingOnTwoWayChangesLanesAndSlows()
    {
        Session s = Race(1);
        // Off the road to the right, clear of the oncoming lanes.
        s.Play("tilt 1\nwait 2.5\ntilt 0\nwait 3.5");
        // The lane centres by index; lanes 0 and 1 carry oncoming traffic facing 180°, and lanes 2
        // and 3 face 0°.
        float[] lanes = { -5.25f, -1.75f, 1.75f, 5.25f };
        dynamic pool = s.Get("PoolW", "Instance");
        Assert.True(pool.caraiActive.Count >= 4);
        var z = new Dictionary<object, float>();
        foreach (dynamic ai in pool.caraiActive)
        {
            Assert.Equal(lanes[(int)ai.way], (float)ai.transform.position.x, 1);
            Assert.Equal((int)ai.way < 2 ? 180f : 0f, (float)ai.transform.eulerAngles.y, 1);
            z[ai] = ai.transform.position.z;
        }
        // After one more second, oncoming cars have moved to lower z and the rest have not.
        s.Play("wait 1");
        foreach (dynamic ai in pool.caraiActive)
        {
            if (z.ContainsKey(ai))
            {
                Assert.Equal((int)ai.way < 2, (float)ai.transform.position.z < z[ai]);
            }
        }
        // A lane changer drifts off its lane; one close behind another slows down.
        bool changed = false, slowed = false;
        // Up to 20 s in 0.5 s steps, watching for a car away from its lane centre and a car under
        // 8 speed.
        for (int i = 0; i < 40 && !(changed && slowed); i++)
        {
            s.Play("wait 0.5");
            foreach (dynamic ai in pool.caraiActive)
            {
                changed |= System.Math.Abs((float)ai.transform.position.x - lanes[(int)ai.way]) > 0.05f;
                slowed |= (float)ai.speed < 8;
            }
        }
        Assert.True(changed && slowed);
        // The farthest oncoming car slows for a car put ahead of it, at a lower z, not speeding up into it.
        dynamic[] on = ((IEnumerable<object>)pool.caraiActive).Select(c => (dynamic)c).Where(c => (int)c.way < 2)
            .OrderBy(c => -(float)c.transform.position.z).ToArray();
        // The second-farthest oncoming car is placed 6 units along the farthest one's forward
        // direction, so it is in front at a lower z.
        on[1].transform.position = on[0].transform.position + on[0].transform.forward * 6;
        s.Play("wait 0.3");
        // The farthest car must switch to its slowing state and not to its speeding state.
        Assert.True(on[0].minSpeed && !on[0].addSpeed);
    }

    [Fact]
    public void PauseStopsTimeAndSoundAppliesSettingsQuitsAndRestartsAfterTheVideo()
    {
        Session s = Race(0);
        dynamic car = Mgr(s).lineCarControl;
        s.Play("down btnThrottleA\nwait 2");
        // Pause shows the pause panel instead of the HUD.
        string pause = s.Play("click btnPause\nshow");
        Assert.Contains("PauseView: txtScore=0 txtDistance=0.0KM", pause);
        Assert.DoesNotContain("GameView: ", pause);
        float z = car.transform.position.z;
        s.Play("wait 1");
        // Time is stopped during pause: the car does not move and its engine audio is off.
        Assert.Equal(z, (float)car.transform.position.z);
        Assert.False(car.lineCarAudio.source.enabled);
        // Pause settings apply at once: camera 2 uses CameraFollow3, mirrors off hide the back
        // camera and control 1 turns on wheel control.
        string set = s.Play("click btnShowSet\npick dropCamera 2\npick dropControl 1\nclick btnMirrors\nshow");
        Assert.Contains("txtMirrors=关 dropCamera=2 dropControl=1", set);
        Assert.Equal("CameraFollow3", (string)Mgr(s).tran.name);
        Assert.Same(s.Get("GamePlay", "Instance").CameraFollow3, Mgr(s).tran);
        Assert.False(car.backCamera.activeSelf);
        Assert.True(car.wheelControl);
        string resume = s.Play("click btnCloseSet\nclick btnResume\nwait 0.5\nshow");
        // Resuming restarts the engine sound but not the garage music, and the car moves again.
        Assert.Contains("sound: engine_Sedan", resume);
        Assert.DoesNotContain("music_muscle", resume);
        Assert.True((float)car.transform.position.z > z);
        // Buttons now steer; the tilt does not.
        float x = car.transform.position.x;
        // With wheel control on, the tilt no longer steers; the left button does.
        s.Play("tilt 1\nwait 0.3");
        Assert.Equal(x, (float)car.transform.position.x);
        s.Play("down btnSteerLeft\nwait 0.3\nup btnSteerLeft");
        Assert.True((float)car.transform.position.x < x);
        // The pause menu's side buttons call out, and its Remove Ads does not set the flag by
        // itself.
        string side = s.Play("click btnPause\nclick btnRank\nclick btnRemoveAds\nclick btnTG");
        Assert.Contains("submitScore", side);
        Assert.Contains("OpenDownload", side);
        Assert.False((bool)s.Get("PlayerManager", "Instance").player.Removeads);
        // The restart goes through a video ad call, and the race starts over at countdown 3.
        string restart = s.Play("click btnShowRestart\nclick btnYesRestart");
        Assert.Contains("showKds(video, 6, PauseView,ZjzRestartSuccess,restart)", restart);
        Assert.Contains("UIGameStart: Count3=3", s.Play("wait 0.1\nshow"));
        Assert.Contains("scene: Garage", s.Play("wait 3\nclick btnPause\nclick btnShowQuit\nshow"));
    }

    [Fact]
    public void GameOverContinuesForFreeRestartsOffersACarEveryThirdAndGoesToTheMenu()
    {
        Session s = Race(0);
        // After the crash, each results button calls out.
        s.Play(Crash);
        string side = s.Play("click btnRank\nclick btnShare\nclick btnRate\nclick btnTG\nclick btnLevel");
        foreach (string call in new[] { "submitScore", "ShareOther", "RateGame", "OpenDownload", "ShowAchievements" })
        {
            Assert.Contains(call, side);
        }
        // Free continues the run: it is no longer over, the HUD returns and the speed is above 28.
        string more = s.Play("click btnFree\nwait 1\nshow");
        Assert.Contains("GameView:", more);
        Assert.DoesNotContain("OverView: ", more);
        Assert.False((bool)Mgr(s).over);
        Assert.True((float)Mgr(s).currentSpeed > 28);
        // The continued run ends again within 4 s.
        Assert.Contains("OverView:", s.Play("wait 4\nshow"));
        // The continued run's end counts as the second game over.
        Assert.DoesNotContain("RecoCarView", s.Play("click btnRestart\nwait 3\n" + Crash));
        // Restarting after the third game over shows the locked-car offer first.
        Assert.Contains("RecoCarView: txtPrice=", s.Play("click btnRestart\nshow"));
        // Next on the offer skips it and starts the race.
        Assert.Contains("UIGameStart", s.Play("click btnNext\nshow"));
        // Menu on the results goes back to the garage.
        Assert.Contains("scene: Garage", s.Play("wait 3\n" + Crash + "\nclick btnMenu\nshow"));
    }

    [Fact]
    public void GearsFollowTheSpeedRatioOneShiftAStepUpAndDownOnTheBrake()
    {
        Session s = Race(3);
        dynamic car = Mgr(s).lineCarControl;
        int last = 0;
        for (int i = 0; i < 40; i++)
        {
            // Step 0 holds the throttle, step 25 swaps it for the brake, and the other steps wait
            // 0.2 s.
            s.Play(i == 0 ? "down btnThrottleA" : i == 25 ? "up btnThrottleA\ndown btnBrakeA" : "wait 0.2");
            int gear = car.m_GearNum;
            float ratio = (float)car.CurrentSpeed / (float)car.MaxSpeed;
            // Gear moves by at most one step between 0.2 s samples.
            Assert.InRange(gear - last, -1, 1);
            // Gear n covers speed over top speed from 0.2n to 0.2(n + 1), with a 0.01 tolerance;
            // after braking the HUD shows gear 2.
            Assert.InRange(ratio, 0.2f * gear - 0.01f, 0.2f * (gear + 1) + 0.01f);
            last = gear;
        }
        Assert.Contains("txtCurrentGear=2", s.Play("show"));
    }

    [Fact]
    public void BestScoreIsKeptPerModeAndACrashPaysAtMostTwoCoins()
    {
        Session s = Race(0);
        s.Play("down btnThrottleA\nwait 7.5");
        // Coins and score are raised by hand before the 8 s crash; the crash pays only 2 coins
        // (962) but keeps 35 as the best.
        Mgr(s).coins = 7;
        Mgr(s).score = 35;
        Assert.Contains("txtScore=35 txtCoins=2 txtHightScore=35", s.Play("wait 2\nshow"));
        dynamic player = s.Get("PlayerManager", "Instance").player;
        Assert.Equal(962, (int)player.Coins);
        // A lower score keeps the best; the menu's next race starts from nothing.
        Assert.Matches("txtCoins=[0-2] txtHightScore=35", s.Play("click btnRestart\nwait 3\n" + Crash));
        s.Play("click btnMenu\nclick btnPlay\nclick btnNext\nclick btnNext\nclick btnType1\nclick btnPlay\nwait 3");
        // A race started again from the menu resets score, misses and coins.
        Assert.Equal(0, (int)Mgr(s).score + (int)Mgr(s).miss + (int)Mgr(s).coins);
        s.Play("down btnThrottleA\nwait 12");
        Assert.Equal(35, (int)player.Score0);
        // The mode-1 run's score is saved as mode 1's best, and mode 2's stays 0.
        Assert.Equal((int)Mgr(s).score, (int)player.Score1);
        Assert.Equal(0, (int)player.Score2);
    }

    [Fact]
    public void CameraButtonCyclesTheFourViewsAndThePauseDropdownFollows()
    {
        Session s = Race(0);
        dynamic mgr = Mgr(s);
        // What each press gives: index 1, 2, 3, 0; indices 2 and 3 both use CameraFollow3.
        string[] views = { "CameraFollow2", "CameraFollow3", "CameraFollow3", "CameraFollow1" };
        for (int i = 0; i < 4; i++)
        {
            s.Play("down btnCamera\nup btnCamera\nwait 0.1");
            Assert.Equal((i + 1) % 4, (int)mgr.currentCameraParentIndex);
            Assert.Equal(views[i], (string)mgr.lineCarControl.cameraContnier.parent.name);
        }
        // A fifth press reaches index 1, which the pause dropdown then shows.
        s.Play("down btnCamera\nup btnCamera");
        Assert.Contains("dropCamera=1", s.Play("click btnPause\nclick btnShowSet\nshow"));
        // Picking 3 in the dropdown hangs the camera under cameraFollow3.
        s.Play("pick dropCamera 3\nclick btnCloseSet\nclick btnResume\nwait 0.1");
        Assert.Same(mgr.lineCarControl.cameraFollow3, mgr.lineCarControl.cameraContnier.parent);
    }

    [Fact]
    public void SoundOffSilencesEverySoundOfTheRaceFromTheNextStartUntilItIsOnAgain()
    {
        Session garage = new Session();
        // Sound is turned off in the garage and saved, so a race on the same folder starts muted.
        garage.Play("click btnSet\nclick btnSound");
        Session s = Race(0, "", garage.DataDir);
        string off = s.Play("down btnThrottleA\nwait 4.5\ndown btnFull\nclick btnHorn\nwait 1");
        Assert.Contains("sound: siren (muted)", off);
        Assert.Contains("sound: dq (muted)", off);
        // Every sound line of the muted race, siren, boost and horn included, is marked muted.
        Assert.All(off.Split('\n').Where(l => l.StartsWith("sound: ")), l => Assert.EndsWith(" (muted)", l));
        // Turning sound on in the pause settings lets the next boost and horn play unmuted.
        string on = s.Play("up btnFull\nclick btnPause\nclick btnShowSet\nclick btnSound\nclick btnCloseSet\nclick btnResume\n"
            + "down btnFull\nclick btnHorn\nwait 1");
        Assert.Contains("sound: dq\n", on);
        Assert.Contains("sound: Car_Horn2\n", on);
        Assert.DoesNotContain("(muted)", on);
    }
}
