/*
 * xUnit tests of the game's map scene. Each test sets saved state through PlayerPrefs or the
 * game's data classes, sends command strings to Host.Run, and checks coins, saved keys, label
 * texts and which objects GameObject.Find reaches. Console output is captured in a StringWriter,
 * so printed lines such as "interstitial shown" or "OpenURL: ..." can be asserted on too. Find
 * skips inactive objects, so Shown treats any object that is inactive, or has an inactive parent,
 * as hidden.
 */
using System;
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is global state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the host's map scene anew, from cleared PlayerPrefs, and drives it with the
// host's commands; the scene's first frame runs with the first command.
public class JobTests
{
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        // Only root objects not marked with DontDestroyOnLoad are destroyed, so a kept manager
        // from an earlier test can outlive this reload.
        Engine.LoadScene();
        // This clears the prefs in memory only. PlayerPrefs.txt keeps its lines until a Save, such
        // as the one Application.Quit makes, and because the file is read only on first use, later
        // tests never read it back.
        PlayerPrefs.DeleteAll();
        // Reset because one test sets it to true to make videos fail to load.
        MobileAds.noFill = false;
        Screen.SetResolution(720, 1280, false);
        Application.systemLanguage = SystemLanguage.English;
        // Output is redirected before Build so that lines printed while the scene is set up are
        // captured too.
        Console.SetOut(output);
        Host.Build();
    }

    static void Run(params string[] commands) => Array.ForEach(commands, Host.Run);
    /// <summary>
    /// Find returns null for a path that is missing or inactive, so a bad path fails the test with
    /// a NullReferenceException rather than an assertion.
    /// </summary>
    static T Get<T>(string path) => GameObject.Find(path).GetComponent<T>();
    static bool Shown(string path) => GameObject.Find(path) != null;
    static int Coins => GameData.instance.GetPlayerCoin();

    // Leaves the interstitial counter so that the next call shows one.
    void NextInterstitialShows()
    {
        // If one call in three shows an ad, this loop stops on the call that shows, at most three
        // calls in. The two calls after it fill the gap, so the caller's next call is the third
        // since the shown one.
        for (int i = 0; i < 3 && !output.ToString().Contains("interstitial shown"); i++) AdmobManager.Instance.ShowInterstitialAds();
        AdmobManager.Instance.ShowInterstitialAds();
        AdmobManager.Instance.ShowInterstitialAds();
        // Cleared so the caller's checks see only what its own calls print.
        output.GetStringBuilder().Clear();
    }

    [Fact]
    public void AdsAreSetUpOnceAndEveryThirdInterstitialShows()
    {
        Run("wait 0");
        AdmobManager first = AdmobManager.Instance;
        output.GetStringBuilder().Clear();
        // A second load and build of the same scene must neither set up ads again nor replace the
        // kept manager; the check on the next line also requires that it is not destroyed.
        Engine.LoadScene();
        Host.Build();
        Run("wait 0");
        Assert.DoesNotContain("Ads: initialized", output.ToString());
        Assert.True(first == AdmobManager.Instance && first);

        NextInterstitialShows();
        first.ShowInterstitialAds();
        Assert.Contains("interstitial shown", output.ToString());
        output.GetStringBuilder().Clear();
        first.ShowInterstitialAds();
        first.ShowInterstitialAds();
        Assert.DoesNotContain("interstitial shown", output.ToString());
        first.ShowInterstitialAds();
        Assert.Contains("interstitial shown", output.ToString());
        // After an ad is shown, an interstitial is loaded again for the next turn.
        Assert.True(first.interstitialView.IsLoaded());
    }

    [Fact]
    public void EachVideoRewardIsGrantedAfterTheVideoCloses()
    {
        // The click alone credits nothing; the 50 coins arrive only after 0.7 s of game time has
        // passed.
        Run("wait 0", "click Shop/WatchVedio");
        Assert.Equal(0, Coins);
        Run("wait 0.7");
        Assert.Equal(50, Coins);
        Assert.Equal("50", Get<Text>("Canvas Up/Coin/Text").text);

        Run("open UILosePopup", "click UILosePopup/WatchVedio", "wait 0.7");
        Assert.Equal(2, GameData.instance.GetOpendedLevel());
        Assert.False(Shown("UILosePopup"));

        Run("open LifePopup", "click LifePopup/WatchVedio", "wait 0.7");
        Assert.Equal(1, GameData.instance.GetPlayerLife());
        Assert.False(Shown("LifePopup"));

        Run("open FortuneWheel", "click FortuneWheel/WatchVedio", "wait 0.7");
        Assert.True(Coins > 50);
        Assert.Equal("1", DailyTaskData.GetDailyTaskTurnWheels()[1]);

        PlayerPrefs.SetInt("LevelStar1", 10);
        // Double after Claim gives 2 breakers and the label "+2", where Receive in the claim test
        // gives 1.
        Run("key Escape", "open StarPopup", "click StarPopup/Claim", "wait 1.1", "click StarPopup/Double", "wait 0.7");
        Assert.Equal(2, GameData.instance.GetSingleBreaker());
        Assert.Equal("+2", Get<Text>("RewardNode/Reward2/Text").text);
    }

    [Fact]
    public void AFinishedDailyTaskIsClaimedOnce()
    {
        DailyTaskData.SetDailyTaskTurnWheels(1, "OnGoing");
        DailyTaskData.SetDailyTaskOpeningProp(1, "OnGoing");
        Run("open DailyTaskPopup");
        Assert.Equal("[1/1]", Get<Text>("TurnWheels/Progress").text);
        Assert.Equal("20", Get<Text>("TurnWheels/Reward").text);

        // A wheel task with progress 1 of goal 1 is finished, so clicking it claims 20 coins. A
        // second click 0.5 s later leaves the coins at 20 and the state at GetReward, so the
        // reward is paid only once.
        Run("click TurnWheels/Button", "wait 0.2");
        Assert.Equal(3, GameObject.Find("Canvas Up/Coin/Image").transform.childCount);
        Run("wait 0.5", "click TurnWheels/Button");
        Assert.Equal(20, Coins);
        Assert.Equal("20", Get<Text>("Canvas Up/Coin/Text").text);
        Assert.Equal("GetReward", DailyTaskData.GetDailyTaskTurnWheels()[2]);
        Assert.True(Shown("TurnWheels/Mask"));
        Assert.True(Shown("DailyTask/RedPoint"));
    }

    [Fact]
    public void TheDueDaysChestCreditsItsItemsAndStoresTheClaim()
    {
        // With cleared prefs, day 1 is due and its dot shows once the first frame has run.
        Run("wait 0");
        Assert.True(Shown("DailyRewards/RedPoint"));
        Run("click Day1", "wait 2");
        Assert.Equal("+50", Get<Text>("DailyTreasure/Reward1/Text").text);
        Assert.Equal(50, Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("LastReward"));
        Assert.Equal(DateTime.Today, DateTime.Parse(PlayerPrefs.GetString("LastRewardTime")));
        Assert.Equal(0, DailyRewards.instance.availableReward);
        Assert.False(Shown("DailyRewards/RedPoint"));
    }

    [Fact]
    public void BackClosesAPopupThenOpensTheRatingAndFiveStarsQuitToTheStore()
    {
        // With a popup open, Escape only closes it, and the rating dialog stays hidden until the
        // next Escape.
        Run("open StarPopup", "key Escape");
        Assert.False(Shown("StarPopup"));
        Assert.False(Shown("FiveStar/BgNode"));
        Run("key Escape");
        Assert.Equal("Support us", Get<UILabel>("BgNode/Title").text);
        // Five stars lead to quitting, storing GameAssessment 1 and opening the store page.
        Run("click EmptyStar5", "wait 0.2");
        Assert.True(Engine.quit);
        Assert.Equal(1, PlayerPrefs.GetInt("GameAssessment"));
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=YOUR_APP_ID", output.ToString());
    }

    [Fact]
    public void AWiderScreenWidensTheCanvasReferenceAndTheCameraSize()
    {
        // The constructor has already built the scene at 720 wide, so it is unloaded and rebuilt
        // at 900 by 1280.
        Engine.LoadScene();
        Screen.SetResolution(900, 1280, false);
        Host.Build();
        Run("wait 0");
        Assert.Equal(900, Get<CanvasScaler>("Canvas").referenceResolution.x, 2);
        Assert.Equal(8, Get<Camera>("Main Camera").orthographicSize, 2);
    }

    [Fact]
    public void TheFirstManagerSignsIn()
    {
        // No command is run: signing in happens while the scene is built.
        Assert.True(GooglePlayManager.Instance.bIsSignIn);
        Assert.IsType<GooglePlayGames.PlayGamesPlatform>(Social.Active);
    }

    [Fact]
    public void TheFreeSpinDotShowsWithNoSavedFreeTurnAndAFreeTurnHidesIt()
    {
        Run("open FortuneWheel");
        Assert.True(Shown("LuckySpin/RedPoint"));
        Run("click FortuneWheel/FreeTurn");
        Assert.True(Coins > 0);
        Assert.False(Shown("LuckySpin/RedPoint"));
    }

    [Fact]
    public void TheStarLightTurnsOnWhenTheOpenedLevelsStarsReachTheTier()
    {
        // The first star tier needs 10 stars. Levels 1 to 3 are open with 3 stars each, giving 9,
        // and level 4's stars are not counted, so the light stays off.
        PlayerPrefs.SetInt("OpendedLevel", 3);
        PlayerPrefs.SetInt("LevelStar1", 3);
        PlayerPrefs.SetInt("LevelStar2", 3);
        PlayerPrefs.SetInt("LevelStar3", 3);
        PlayerPrefs.SetInt("LevelStar4", 3);
        Run("wait 0");
        Assert.False(Shown("Star/Light"));
        // Level 3 rising to 4 stars makes 3 + 3 + 4 = 10. The light is refreshed by a direct call,
        // since nothing else here triggers it.
        PlayerPrefs.SetInt("LevelStar3", 4);
        Star.instance.SetStarLight();
        Assert.True(Shown("Star/Light"));
    }

    [Fact]
    public void ClaimThenReceivePaysTheTierAdvancesItAndCloses()
    {
        PlayerPrefs.SetInt("LevelStar1", 10);
        Run("open StarPopup");
        Assert.Equal("10", Get<Text>("RequireInfo1/Text").text);
        Assert.True(Shown("Star/Light"));
        // Claim shows the tier's items after 1.1 s, and Receive pays them: 100 coins and 1
        // breaker.
        Run("click StarPopup/Claim", "wait 1.1");
        Assert.Equal("+100", Get<Text>("RewardNode/Reward1/Text").text);
        Run("click StarPopup/Receive", "wait 0.4");
        Assert.Equal(100, Coins);
        Assert.Equal(1, GameData.instance.GetSingleBreaker());
        Assert.Equal(1, Star.instance.CurStarRewarded);
        Assert.False(Shown("StarPopup"));
        Assert.False(Shown("Star/Light"));

        // A tier of two items is one claim: the next tier is offered, not skipped.
        Run("open StarPopup");
        Assert.Equal("30", Get<Text>("RequireInfo1/Text").text);
    }

    [Fact]
    public void DailyTaskData_AnotherDaysEntryStartsOverAndAllTasksCountsTheClaimedOnes()
    {
        // An entry dated another day reads as today's fresh one, with count 0 and state OnGoing,
        // whatever it stored.
        PlayerPrefs.SetString("DailyTaskPassLevels", "20000101|7|Finish");
        Assert.Equal(new[] { DateTime.Now.ToString("yyyyMMdd"), "0", "OnGoing" }, DailyTaskData.GetDailyTaskPassLevels());
        DailyTaskData.SetDailyTaskPassLevels(2, "GetReward");
        DailyTaskData.SetDailyTaskGameProps(0, "GetReward");
        DailyTaskData.SetDailyTaskAllTasks("Finish");
        Assert.Equal("2", DailyTaskData.GetDailyTaskPassLevels()[1]);
        // The [1..] slice leaves the date out. The count is 2 because two tasks are at GetReward.
        Assert.Equal(new[] { "2", "Finish" }, DailyTaskData.GetDailyTaskAllTasks()[1..]);
    }

    [Fact]
    public void DailyTaskPopup_AnOngoingTaskPaysNothingAndAClaimedOneShowsItsGoalAndMask()
    {
        DailyTaskData.SetDailyTaskGameProps(1, "OnGoing");
        // A count of 5 with goal 3 is shown as [3/3], and the claimed task is masked with its
        // button disabled.
        DailyTaskData.SetDailyTaskPassLevels(5, "GetReward");
        Run("open DailyTaskPopup", "click GameProps/Button");
        Assert.Equal(0, Coins);
        Assert.Equal("[1/3]", Get<Text>("GameProps/Progress").text);
        Assert.Equal("[3/3]", Get<Text>("PassLevels/Progress").text);
        Assert.True(Shown("PassLevels/Mask"));
        Assert.False(Get<AnimatedButton>("PassLevels/Button").interactable);
    }

    [Fact]
    public void DailyRewards_TheDueDayFollowsTheLastClaimAndANotDueChestCreditsNothing()
    {
        Run("wait 0");
        DailyRewards daily = DailyRewards.instance;
        Assert.Equal(1, daily.availableReward);
        // Day 3 was claimed two days ago, so day 4 is due. After day 7 the cycle wraps back to 1,
        // and a claim made today leaves 0 due.
        PlayerPrefs.SetInt("LastReward", 3);
        PlayerPrefs.SetString("LastRewardTime", DateTime.Today.AddDays(-2).ToString("O"));
        daily.Init();
        Assert.Equal(4, daily.availableReward);
        PlayerPrefs.SetInt("LastReward", 7);
        daily.Init();
        Assert.Equal(1, daily.availableReward);
        PlayerPrefs.SetString("LastRewardTime", DateTime.Today.ToString("O"));
        daily.Init();
        Assert.Equal(0, daily.availableReward);

        // Day 2 is not due: its chest still shows, but nothing is credited and LastReward stays 7.
        Run("click Day2", "wait 2");
        Assert.True(Shown("DailyTreasure/Reward2"));
        Assert.Equal(0, Coins + GameData.instance.GetSingleBreaker());
        Assert.Equal(7, PlayerPrefs.GetInt("LastReward"));
    }

    [Fact]
    public void AdmobManager_AVideoClosedEarlyGrantsNothingAndNoFillPutsTheNoticeUnderCanvas()
    {
        Run("wait 0");
        AdmobManager ads = AdmobManager.Instance;
        ads.rewardType = WatchVideoRewardType.GetCoin;
        // Closing the video with no reward earned leaves the coins at 0, even after the wait.
        ads.HandleRewardBasedVideoClosed(null, EventArgs.Empty);
        Run("wait 0.7");
        Assert.Equal(0, Coins);

        // When no video can be loaded, clicking the button shows a notice placed under Canvas
        // instead of a reward.
        MobileAds.noFill = true;
        ads.HandleRewardBasedVideoFailedToLoad(null, null);
        Run("click Shop/WatchVedio", "wait 0.7");
        Assert.True(Shown("Canvas/WatchVedioTip"));
        Assert.Equal(0, Coins);
        MobileAds.noFill = false;
        ads.HandleRewardBasedVideoFailedToLoad(null, null);
    }

    [Fact]
    public void FiveStar_HelpClosesFirstASecondBackShowsAnAdAndLowStarsWithLeaveAreRemembered()
    {
        Application.systemLanguage = SystemLanguage.Chinese;
        // With the help page open over the star popup, the first Escape closes only the help page.
        Run("open StarPopup", "open HelpPage", "key Escape");
        Assert.False(Shown("Help/HelpPage"));
        Assert.True(Shown("Canvas/StarPopup"));
        Run("key Escape", "key Escape");
        Assert.Equal("退出", Get<UILabel>("BgNode/Exit").text);

        // With the rating dialog open and the counter set so the next interstitial shows, Escape
        // closes the dialog and shows an ad without quitting.
        NextInterstitialShows();
        Run("key Escape");
        Assert.False(Shown("FiveStar/BgNode"));
        Assert.Contains("interstitial shown", output.ToString());
        Assert.False(Engine.quit);

        // Two stars followed by Exit still quit and store GameAssessment 1, but open no store
        // page.
        Run("key Escape", "click EmptyStar2", "click Exit", "wait 1.6");
        Assert.True(Engine.quit);
        Assert.Equal(1, PlayerPrefs.GetInt("GameAssessment"));
        Assert.DoesNotContain("OpenURL", output.ToString());
    }

    [Fact]
    public void StarPopup_AnItemNotInNameCountFormPaysNothingAndAllTiersClaimedShowTheSecondInfo()
    {
        PlayerPrefs.SetInt("LevelStar1", 10);
        Run("wait 0");
        // The first item lacks the name:count form and pays nothing, while the second still gives
        // its breaker.
        Star.instance.rewardInfo = "goldsp+props_1:1";
        Run("open StarPopup", "click StarPopup/Claim", "wait 1.1", "click StarPopup/Receive", "wait 0.4");
        Assert.Equal(0, Coins);
        Assert.Equal(1, GameData.instance.GetSingleBreaker());

        // With every tier counted as claimed, the popup shows the second info in place of the
        // first.
        Star.instance.CurStarRewarded = 7;
        Run("open StarPopup");
        Assert.True(Shown("StarPopup/RequireInfo2"));
        Assert.False(Shown("StarPopup/RequireInfo1"));
    }

    [Fact]
    public void LuckySpin_AFreeTurnAnHourAgoHidesTheDotAndTheWheelsFreeTurnDoesNothing()
    {
        // A free turn saved an hour ago hides the dot, and the wheel's free turn pays no coins.
        PlayerPrefs.SetString("LastFreeTurnTimeTicks", DateTime.Now.AddHours(-1).Ticks.ToString());
        Run("open FortuneWheel", "click FortuneWheel/FreeTurn");
        Assert.False(Shown("LuckySpin/RedPoint"));
        Assert.Equal(0, Coins);
    }
}
