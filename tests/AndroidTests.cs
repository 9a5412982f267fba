/*
 * Runs the game in Session objects and checks its Android messages, resume ads, promo list, level
 * list, payments and scene keeper, plus the promo parser, FileManager paths and bilinear scaling,
 * which need no Session. Session tests feed newline-separated commands to Play and search the text
 * it returns, post messages with Send and read members by name with Get. The static helpers reach
 * the game's types by name through s.Type and reflection. Promo tests start a local PromoServer
 * from Promos and stop it in finally, so a failing assert leaves no listener running.
 */
using System.Reflection;
using Xunit;

/// <summary>
/// The Android side and the rest, then the rules they rest on. Messages from the Android side
/// and calls no scene makes are the test's own.
/// </summary>
public class AndroidTests
{
    /// <summary>
    /// Menu-to-race script: it closes the sign dialog, presses btnNext twice between the two
    /// btnPlay clicks, then waits three seconds.
    /// </summary>
    const string ToRace = "click btnPlay\nclick btnSignClose\nclick btnNext\nclick btnNext\nclick btnPlay\nwait 3";

    /// <summary>
    /// Takes the first public method with this name and as many parameters as arguments; the null
    /// target allows only static methods, and getters go by accessor name, as get_main below.
    /// </summary>
    static dynamic Call(Session s, string type, string method, params object[] args) =>
        s.Type(type).GetMethods().First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(null, args);

    static void Set(Session s, string type, string field, object value) => s.Type(type).GetField(field).SetValue(null, value);

    static dynamic Find(Session s, string type) => ((Array)s.Type("UnityEngine.Object").GetMethod("FindObjectsOfType")
        .MakeGenericMethod(s.Type(type)).Invoke(null, null)).GetValue(0);

    static dynamic Make(Session s, string type) =>
        ((dynamic)Activator.CreateInstance(s.Type("UnityEngine.GameObject"), type, Type.EmptyTypes)).AddComponent(s.Type(type));

    /// <summary>
    /// FlattenHierarchy finds the public static Instance even when it is declared on a base class.
    /// </summary>
    static dynamic Levels(Session s) => s.Type("LevelManager")
        .GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null);

    [Fact]
    public void AndroidMessagesRunTheAdActionOnceGrantRewardsAndPayments()
    {
        Session s = new Session();
        int runs = 0;
        Set(s, "Ads", "action", (Action)(() => runs++));
        Set(s, "Ads", "bShowAdmobIng", true);
        s.Send("AndroidRecMsg", "ReceiveFromAndroid", "AdmobFullOpened");
        s.Send("AndroidRecMsg", "ReceiveFromAndroid", "NotAdmobFull");
        // With a new action set, runs stays 1 after AdmobFullOpened and reaches 2 on NotAdmobFull,
        // so the closing message is what runs the action.
        Set(s, "Ads", "action", (Action)(() => runs++));
        s.Send("AndroidRecMsg", "ReceiveFromAndroid", "AdmobFullOpened");
        Assert.Equal(1, runs);
        s.Send("AndroidRecMsg", "ReceiveFromAndroid", "NotAdmobFull");
        Assert.Equal(2, runs);

        dynamic player = s.Get("PlayerManager", "Instance").player;
        int coins = player.Coins;
        foreach (string reward in new[] { "AdmobReward", "UnityAdsReward", "ChartboostAdsReward", "Reward", "Other" })
        {
            s.Send("AndroidRecMsg", "ReceiveFromAndroid", reward);
        }
        // Five messages but 4 times 2000 coins: the four reward names pay 2000 each, and Other
        // pays nothing.
        Assert.Equal(coins + 4 * 2000, player.Coins);

        s.Play("click btnPlay\nclick btnSignClose\nclick btnRemoveAds");
        // Clicking btnRemoveAds alone changes nothing; the removead payment message sets the flag
        // and takes the button off the shown screen.
        Assert.False(player.Removeads);
        s.Send("AndroidRecMsg", "PayItemFromAndroid", "removead");
        Assert.True(player.Removeads);
        Assert.DoesNotContain("btnRemoveAds", s.Play("show"));
        Assert.True(s.Get("CarManager", "Instance").cars[2].Locked);
        s.Send("AndroidRecMsg", "OwnedItemFromAndroid", "giftunlockall");
        Assert.False(s.Get("CarManager", "Instance").cars[2].Locked);
        Assert.True(player.IsGetedGift);
        s.Send("AndroidRecMsg", "OwnedItemFromAndroid", "removead");
        Assert.True(s.Get("Ads", "bRemoveAds"));
    }

    [Fact]
    public void ResumeShowsAnAdTwoSecondsApartUnlessSkippedOrRemovedAndIsLogged()
    {
        Session s = new Session();
        const string Return = "app pause\napp resume";
        s.Play(Return);
        // The first resume comes under two seconds in, so preTime stays 0; two seconds later a
        // resume records its time, above 2, and one second after that it is unchanged.
        Assert.Equal(0f, s.Get("AdsFromResume", "preTime"));
        s.Play("wait 2\n" + Return);
        float shown = s.Get("AdsFromResume", "preTime");
        Assert.True(shown > 2f);
        s.Play("wait 1\n" + Return);
        Assert.Equal(shown, s.Get("AdsFromResume", "preTime"));
        // Rating makes the next resume skip its ad though two seconds have passed; the resume
        // after it records a new time above 5, and with ads removed a later one records nothing.
        Assert.Contains("RateGame()", s.Play("wait 2\nclick btnRate\n" + Return));
        Assert.Equal(shown, s.Get("AdsFromResume", "preTime"));
        s.Play(Return);
        shown = s.Get("AdsFromResume", "preTime");
        Assert.True(shown > 5f);
        s.Send("AndroidRecMsg", "OwnedItemFromAndroid", "removead");
        string log = s.Play("wait 3\n" + Return + "\nshow");
        Assert.Equal(shown, s.Get("AdsFromResume", "preTime"));
        // The show log counts all six pause and resume pairs of this test, not only the last; the
        // pattern joins the two entries with a literal backslash and n.
        Assert.Equal(6, log.Split("OnApplicationPause:True\\nOnApplicationPause:False").Length - 1);
    }

    /// <summary>The promo server on a list with a menu, a play, a store and a full-screen promo.</summary>
    static System.Net.Sockets.TcpListener Promos()
    {
        // A fresh temporary folder per call, so promo tests share no files.
        string dir = Directory.CreateTempSubdirectory("promo").FullName;
        File.WriteAllBytes(Path.Combine(dir, "a.png"), Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAQAAAACCAIAAADwyuo0AAAAEElEQVR4nGP4z8AARwzIHABvqgf5gNwAKAAAAABJRU5ErkJggg=="));
        // Filled by string.Format: adtype, package, image URL, saved file name, then whether the
        // promo shows in the menu, in play and in the store; adtype 1 marks the two full-screen
        // entries.
        string ad = "<ad><adtype>{0}</adtype><package>{1}</package><img>http://promo.example/a.png</img><filename>{2}</filename>"
            + "<MenuShow>{3}</MenuShow><PlayShow>{4}</PlayShow><StoreShow>{5}</StoreShow><showcount>9</showcount></ad>";
        // One entry each for menu, play and store at the positions above, two full-screen ones,
        // and a last entry pointing at gone.png, which is never written, so its image is not
        // saved.
        File.WriteAllText(Path.Combine(dir, "promo.xml"), "<game><id>7</id><MenuShowPos>100,50</MenuShowPos>"
            + "<PlayShowPos>300,400</PlayShowPos><StoreShowPos>500,200</StoreShowPos><ads>"
            + string.Format(ad, 0, "com.promo.drift", "m.png", "true", "false", "false")
            + string.Format(ad, 0, "http://promo.example/page", "p.png", "false", "true", "false")
            + string.Format(ad, 0, "com.promo.store", "s.png", "false", "false", "true")
            + string.Format(ad, 1, "com.promo.full", "f.png", "false", "false", "false")
            + string.Format(ad, 1, "com.promo.full2", "f2.png", "false", "false", "false")
            + string.Format(ad, 0, "com.promo.gone", "g.png", "false", "false", "false").Replace("a.png", "gone.png") + "</ads></game>");
        // cert.pem is not written here; the WWW stub reads this variable, and the first promo test
        // checks that the file exists.
        Environment.SetEnvironmentVariable("WWW_TRUSTED_CERT", Path.Combine(dir, "cert.pem"));
        return PromoServer.Start(Path.Combine(dir, "promo.xml"), Session.PromoPort);
    }

    [Fact]
    public void PromoListIsFetchedCachedDrawnForTheStateAndTapped()
    {
        var server = Promos();
        Session s;
        try
        {
            s = new Session();
            string menu = s.Play("wait 0.1\nshow");
            // The menu draws only its own promo, at MenuShowPos 100,50; the tap at 101,51 below
            // lands inside it and opens that entry's download.
            Assert.Contains("gui: Texture (100,50,4,2)", menu);
            Assert.DoesNotContain("(300,400", menu);
            Assert.Contains("KdTool.OpenDownload(com.promo.drift)", s.Play("tap 101 51"));
            // The fetched list is cached as WL.wat, and the entry whose image failed leaves no
            // g.png.
            Assert.Contains("<id>7</id>", File.ReadAllText(Path.Combine(s.DataDir, "WL.wat")));
            Assert.False(File.Exists(Path.Combine(s.DataDir, "g.png")));
            Assert.True(File.Exists(Environment.GetEnvironmentVariable("WWW_TRUSTED_CERT")));
        }
        finally
        {
            server.Stop();
        }
        // With the server stopped, a second Session on the same data folder logs the refused
        // connection yet still draws the play promo from the cached list; its web-address package
        // opens as a URL.
        Session again = new Session(s.DataDir);
        Assert.Contains("Connection refused", again.Boot);
        string paused = again.Play(ToRace + "\nclick btnPause\nshow");
        Assert.Contains("gui: Texture (300,400,4,2)", paused);
        Assert.DoesNotContain("(100,50", paused);
        Assert.Contains("OpenURL: http://promo.example/page", again.Play("tap 301 401"));
    }

    [Fact]
    public void LevelListLocksAboveThePlayersLevelAndAnItemShowsAndReportsItsLevel()
    {
        Session s = new Session();
        // Player level 3 with two stars saved for level 2: levels 1 to 3 are open and level 4 is
        // locked.
        s.Get("PlayerManager", "Instance").player.level = 3;
        Call(s, "UnityEngine.PlayerPrefs", "SetInt", "Star2", 2);
        dynamic levels = Levels(s);
        dynamic list = levels.PageLevels();
        Assert.Equal(new[] { false, false, false, true }, Enumerable.Range(0, 4).Select(i => (bool)list[i].Lock));
        // SetLevel(0) succeeds and curLevel reads 3, SetLevel(2) sets 2, and 4 (above the player's
        // level) and 11 (past the ten levels) fail, leaving 2.
        Assert.True(levels.SetLevel(0));
        Assert.Equal(3, s.Get("PlayerManager", "Instance").player.curLevel);
        Assert.True(levels.SetLevel(2));
        Assert.False(levels.SetLevel(4));
        Assert.False(levels.SetLevel(11));
        Assert.Equal(2, s.Get("PlayerManager", "Instance").player.curLevel);

        dynamic item = Make(s, "UILevel");
        dynamic btn = Make(s, "UnityEngine.UI.Button"), imgLock = Make(s, "UnityEngine.UI.Image");
        dynamic txtLevel = Make(s, "UnityEngine.UI.Text"), txtName = Make(s, "UnityEngine.UI.Text");
        // imgStars is a private field of the game's Image array type, so SetValue needs an array
        // of exactly that type.
        Array stars = Array.CreateInstance(s.Type("UnityEngine.UI.Image"), 3);
        for (int i = 0; i < 3; i++)
        {
            stars.SetValue((object)Make(s, "UnityEngine.UI.Image"), i);
        }
        foreach (var (name, value) in new (string, object)[] { ("btnBg", btn), ("imgLock", imgLock), ("imgStars", stars),
            ("txtLevel", txtLevel), ("txtName", txtName) })
        {
            s.Type("UILevel").GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(item, value);
        }
        int clicked = 0;
        item.OnClickLevel = (Action<int>)(i => clicked = i);
        // Entry 1 is level 2: the click reports 2, the texts read 2 and Level2, the lock hides and
        // its two saved stars show; entry 4, level 5, shows the lock and no stars.
        item.UpdateInfo(list[1]);
        btn.onClick.Invoke();
        Assert.Equal((2, "2", "Level2", false), (clicked, (string)txtLevel.text, (string)txtName.text, (bool)imgLock.gameObject.activeSelf));
        Assert.Equal(new[] { true, true, false }, stars.Cast<dynamic>().Select(i => (bool)i.gameObject.activeSelf));
        item.UpdateInfo(list[4]);
        Assert.True(imgLock.gameObject.activeSelf);
        Assert.All(stars.Cast<dynamic>(), i => Assert.False(i.gameObject.activeSelf));
    }

    [Fact]
    public void PaymentsHoldTheirAction()
    {
        Session s = new Session();
        int paid = 0;
        // OpenPay holds the action for d100 and two paid messages run it once; OpenPaySub only
        // writes the KdTool call, and EvlalioShowBuyResult for d210 then runs its action.
        Call(s, "GameManager", "OpenPay", "d100", (Action)(() => paid++), true);
        s.Send("AndroidRecMsg", "PayedItemFromAndroid", "d100");
        s.Send("AndroidRecMsg", "PayedItemFromAndroid", "d100");
        Assert.Equal(1, paid);
        Assert.Contains("KdTool.OpenPaySub(d210)", Session.Capture(() => Call(s, "GameManager", "OpenPaySub", "d210", (Action)(() => paid++))));
        Assert.Equal(1, paid);
        Call(s, "GameManager", "EvlalioShowBuyResult", "d210");
        Assert.Equal(2, paid);
    }

    [Fact]
    public void KeeperSurvivesScenesProbeMirrorsTheCameraAndPitchFollowsRevs()
    {
        Session s = new Session();
        object keeper = s.Get("LoadLevelUnDestroyLc", "Instance");
        s.Play(ToRace + "\ndown btnThrottleA\nwait 2");
        dynamic probe = Find(s, "UnityEngine.ReflectionProbe");
        int renders = probe.renderCount;
        s.Play("wait 1");
        // One more second of play adds exactly 50 renders to the reflection probe.
        Assert.Equal(renders + 50, probe.renderCount);
        dynamic cam = Call(s, "UnityEngine.Camera", "get_main").transform.position, at = probe.transform.position;
        // The probe sits at the camera's position mirrored in y: same x and z, y negated.
        Assert.Equal(((float)cam.x, -(float)cam.y, (float)cam.z), ((float)at.x, (float)at.y, (float)at.z));
        dynamic audio = Find(s, "LineCarAudio");
        float revs = audio.GetComponent(s.Type("LineCarControl")).Revs;
        // With the throttle held, Revs is within [0.01, 1] and the pitch is (1 + Revs) times 0.25
        // plus p; Revs 0.5 gives 0.375 plus p.
        Assert.InRange(revs, 0.01f, 1f);
        Assert.Equal((1 + revs) * 0.25f + audio.p, audio.source.pitch, 4);

        s.Play("click btnPause\nclick btnShowQuit\nwait 0.1");
        // Quitting from pause loads Garage, and the keeper read before the race stays the same
        // object and the only one.
        Assert.Equal("Garage", s.Get("UnityEngine.EngineHost", "ActiveSceneName"));
        Assert.Same(keeper, s.Get("LoadLevelUnDestroyLc", "Instance"));
        Assert.Same(keeper, Find(s, "LoadLevelUnDestroyLc").gameObject);
        Assert.Single((Array)s.Type("UnityEngine.Object").GetMethod("FindObjectsOfType")
            .MakeGenericMethod(s.Type("LoadLevelUnDestroyLc")).Invoke(null, null));
    }

    const string FullScreen = "Texture (398,239,4,2)";

    [Fact]
    public void PromosFollowTheRaceTheGameOverAndTheGarage()
    {
        var server = Promos();
        try
        {
            Session s = new Session();
            // Exactly one full-screen promo at start: the split leaves one piece after it.
            Assert.Single(s.Play("wait 0.1\nshow").Split(FullScreen).Skip(1));
            // Entering the race, pausing and resuming, and driving then pressing btnFree each keep
            // GAMEPLAY with only the play promo drawn.
            foreach (string step in new[] { ToRace, "click btnPause\nclick btnResume", "down btnThrottleA\nwait 12\nclick btnFree\nwait 1" })
            {
                string race = s.Play(step + "\nshow");
                Assert.Equal("GAMEPLAY", s.Get("GameLc", "gameState").ToString());
                Assert.Contains("Texture (300,400,4,2)", race);
                Assert.DoesNotContain(FullScreen, race);
                Assert.DoesNotContain("(100,50", race);
            }
            string over = s.Play("wait 6\nshow");
            Assert.Equal("GAMEOVER", s.Get("GameLc", "gameState").ToString());
            Assert.Contains("OverView:", over);
            Assert.Contains("Texture (300,400,4,2)", over);
            // Back in Garage the menu promo returns under MENU, and quitting a race from pause
            // also ends in MENU.
            string garage = s.Play("click btnMenu\nwait 0.1\nshow");
            Assert.Contains("scene: Garage", garage);
            Assert.Contains("Texture (100,50,4,2)", garage);
            Assert.Equal("MENU", s.Get("GameLc", "gameState").ToString());
            s.Play(ToRace + "\nclick btnPause\nclick btnShowQuit\nwait 0.1");
            Assert.Equal("MENU", s.Get("GameLc", "gameState").ToString());
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void MoreDrawsTheStorePromos()
    {
        var server = Promos();
        try
        {
            string more = new Session().Play("wait 0.1\nclick btnMore\nshow");
            Assert.Contains("Texture (500,200,4,2)", more);
            Assert.DoesNotContain("(100,50", more);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void PromoListParsingReplacesAPackagesEntryAndKeepsDefaultsOnBadValues()
    {
        // ParseAdsXml fills the static gameWLManager, so a fresh one keeps other tests' lists out
        // of the asserts.
        AdsWL.gameWLManager = new GameWLManager();
        new AdsWL().ParseAdsXml("<game><id>3</id><MenuShowPos>7, 8</MenuShowPos><ExitShowPos>x,9</ExitShowPos><ads>"
            + "<ad><package>p</package><adtype>1</adtype><showcount>5</showcount></ad><ad><package>q</package></ad>"
            + "<ad><package>p</package><adtype>bad</adtype><PlayShow>no</PlayShow><showinterval>60</showinterval></ad>"
            + "</ads></game>");
        GameWLManager m = AdsWL.gameWLManager;
        // 7, 8 parses despite the space; x,9 fails as a whole, so exitShowPos keeps its default
        // 0,410, the valid 9 included.
        Assert.Equal((3, 7f, 8f, 0f, 410f), (m.id, m.menuShowPos.x, m.menuShowPos.y, m.exitShowPos.x, m.exitShowPos.y));
        Assert.Equal(new[] { "q", "p" }, m.gameWLS.Cast<GameWL>().Select(g => g.package));
        GameWL p = (GameWL)m.gameWLS[1];
        // The second p replaces the first and goes after q; bad values keep defaults (adtype bad
        // gives 0, PlayShow no stays true), showinterval 60 is read and showcount is 2, not the
        // first p's 5.
        Assert.Equal((0, true, 60, 2), (p.adtype, p.bPlayShow, p.showinterval, p.showcount));
    }

    [Fact]
    public void FileManagerRefusesNamesLeavingItsFolder()
    {
        FileManager files = new FileManager();
        string folder = Path.GetDirectoryName(files.PathForFile("WL.wat"));
        Assert.Equal(Path.Combine(folder, "img/a.png"), files.PathForFile("img/a.png"));
        // A parent step, a step out of a subfolder and an absolute path each throw.
        foreach (string name in new[] { "../a.png", "img/../../a.png", "/etc/passwd" })
        {
            Assert.Throws<ArgumentException>(() => files.PathForFile(name));
        }
    }

    [Fact]
    public void BilinearResizesAndBlendsNeighbouringColours()
    {
        UnityEngine.Texture2D tex = new UnityEngine.Texture2D(2, 1);
        tex.SetPixels(new[] { UnityEngine.Color.red, UnityEngine.Color.blue });
        TextureScale.Bilinear(tex, 4, 2);
        Assert.Equal((4, 2), (tex.width, tex.height));
        // From red then blue at 2 by 1, the ends stay pure red and pure blue, pixel 1 of row 0 is
        // a quarter of the way to blue, and at 1 by 1 the pixel is an even mix.
        Assert.Equal((1f, 0f, 1f), (tex.GetPixel(0, 1).r, tex.GetPixel(3, 0).r, tex.GetPixel(3, 0).b));
        Assert.Equal((0.75f, 0.25f), (tex.GetPixel(1, 0).r, tex.GetPixel(1, 0).b));
        TextureScale.Bilinear(tex, 1, 1);
        Assert.Equal((1, 1, 0.5f, 0.5f), (tex.width, tex.height, tex.GetPixel(0, 0).r, tex.GetPixel(0, 0).b));
    }

    [Fact]
    public void LevelPagingStaysOnTheOnlyPage()
    {
        dynamic levels = Levels(new Session());
        Assert.Null(levels.PrePageLevels());
        Assert.Null(levels.NextPageLevels());
        dynamic page = levels.PageLevels();
        Assert.Equal((10, 1, 10), ((int)page.Count, (int)page[0].Index, (int)page[9].Index));
    }
}
