using System;
using System.Linq;
using Facebook.Unity;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Offline earnings, time boost, settings, statistics, shop, analytics, sounds, what's new, rate me and the rest.</summary>
public class MetaTests : GameTest
{
    const string Offline = "Canvas/Panels/OfflineEarnings";
    const string Boost = "Canvas/Panels/TimeBoost/ButtonBoost";

    /// <summary>
    /// A quit time as a previous run would save it: the local time the given minutes ago, kept as
    /// the DateTime binary form in text. QuitAgo(5) puts the quit 300 s back.
    /// </summary>
    static (string, object) QuitAgo(double minutes)
    {
        return ("QuitTime", DateTime.Now.AddMinutes(-minutes).ToBinary().ToString());
    }

    static void Upgrade(int floor)
    {
        Tap($"Canvas/Floors/Floor{floor}/FLOOR{floor}");
    }

    /// <summary>
    /// The floor's product as its position in UpdateData's product list, so products can be
    /// compared as numbers across a restart.
    /// </summary>
    static int ProductOf(int floor)
    {
        var machinery = Find($"Canvas/Floors/Floor{floor}/FLOOR{floor}").GetComponent<WorkerMachineryBehavior>();
        return UpdateData.UD.products.IndexOf(machinery.spriteProduct);
    }

    [Fact]
    public void SavedGameStartsAgainWithCoinsFloorsLevelAndProducts()
    {
        SavedGame(100000, level: 3);
        BuyFloor(1);
        Upgrade(0);
        // Read after the floor purchase and the upgrade have spent coins, so the restart must give
        // back exactly this amount.
        double coins = Coins;
        int product0 = ProductOf(0), product1 = ProductOf(1);

        Start();

        Assert.Equal(coins, Coins);
        Assert.Equal(2, GameManager.GM.openFloors);
        Assert.Equal("LEVEL 3", Text("Canvas/HUD/Level/Text"));
        // One upgrade took floor 0 from level 1 to 2.
        Assert.Equal("LVL 2", Text("Canvas/Floors/Floor0/FLOOR0/Lvl"));
        Assert.Equal(new[] { product0, product1 }, new[] { ProductOf(0), ProductOf(1) });
        Assert.True(Find("Canvas/Floors/Floor1/FLOOR1").GetComponent<WorkerMachineryBehavior>().enabled);
        Assert.False(Shown("Canvas/Floors/Floor1/EmptyFloor"));
        // With two floors open, floor 2 is shown as the next one to buy and floor 3 stays hidden.
        Assert.True(Shown("Canvas/Floors/Floor2"));
        Assert.False(Shown("Canvas/Floors/Floor3"));
    }

    [Fact]
    public void OfflineEarningsShowAfterTheTutorialAndPayThreeTimesByVideo()
    {
        // This save has no TutorialStep, so the tutorial is not finished, and the panel stays
        // hidden despite the income and time away.
        Saved(("Coins", "150"), ("Lvl", 1), ("Exp", "0"), ("OpenFloors", 0), ("OfflineEarningsOneSecond", "10"), QuitAgo(5));
        Start();
        Assert.False(Shown(Offline));

        SavedGame(0, 1, 1, ("OfflineEarningsOneSecond", "10"), QuitAgo(5));
        Assert.True(Shown(Offline));
        Tap(Offline + "/ButtonAds");

        // 300 s away at 10 coins a second gives 3000, and the video pays three times that, 9000.
        // The 30 of slack allows about one more second passing before the start.
        Assert.InRange(Coins, 9000, 9030);
        Assert.False(Shown(Offline));
        Assert.True(Shown("Canvas/Panels/Reward"));
    }

    [Fact]
    public void OfflineEarningsAreTimeAwayCappedAtOfflineTimeTimesIncome()
    {
        SavedGame(0, 1, 1, ("OfflineEarningsOneSecond", "10"), QuitAgo(5));
        var panel = Find(Offline).GetComponent<UIGetBonusCoins>();
        Assert.InRange(panel.freeCoins, 3000, 3010);
        Assert.InRange(panel.adsCoins, 9000, 9030);
        Assert.Equal(("3K", "9K"), (Text(Offline + "/FreeCoins"), Text(Offline + "/AdsCoins")));
        Tap(Offline + "/ButtonCollect");
        Assert.InRange(Coins, 3000, 3010);

        // An hour away would be 36000 s × 10, but the panel pays 6000, that is 600 s × 10: the
        // time counted is capped.
        SavedGame(0, 1, 1, ("OfflineEarningsOneSecond", "10"), QuitAgo(60));
        Assert.Equal(6000, Find(Offline).GetComponent<UIGetBonusCoins>().freeCoins);

        // With a saved TimeBoostOffline, the cap doubles to 1200 s, so 12000.
        SavedGame(0, 1, 1, ("OfflineEarningsOneSecond", "10"), QuitAgo(60), ("TimeBoostOffline", 7200));
        Assert.Equal(12000, Find(Offline).GetComponent<UIGetBonusCoins>().freeCoins);
    }

    [Fact]
    public void TimeBoostVideosAddFourHoursUpToTheCapAndTheTimeLeftIsSaved()
    {
        SavedGame(1000);
        Tap("Canvas/HUD/TimeBoostButton");
        // Each tap of the boost button plays a video and adds four hours. Five give 5 × 14400 =
        // 72000 s, twenty hours, which is the cap, so the sixth tap shows no video and the button
        // turns off.
        for (int i = 0; i < 6; i++)
            Tap(Boost);

        Assert.Equal(5, Adunion4Unity.Instance.ShownPlacements.Count(p => p == "26"));
        Assert.False(Find(Boost).GetComponent<Button>().interactable);
        // Either text passes, since up to a minute may already have run off the 72000 s.
        Assert.Matches("^(20h:0m|19h:59m)", Text("Canvas/Panels/TimeBoost/Time"));
        Tap("Canvas/Panels/TimeBoost/ButtonClose");
        EngineHost.Quit();
        // The time left is saved on quit: 72000 s less the few seconds that have passed.
        Assert.InRange(PlayerPrefs.GetInt("TimeBoostOffline"), 71990, 72000);

        Start();
        // While boosted, OfflineTime is 1200 s, the same doubled cap as the 12000-coin case above.
        Assert.Equal(1200, GameManager.GM.OfflineTime);
        Assert.Matches("^(20h:0m|19h:59m)", Text("Canvas/Panels/TimeBoost/Time"));
        Upgrade(0);
        // After the restart and an upgrade, the saved time left still reads 71990 to 72000 s.
        Assert.InRange(PlayerPrefs.GetInt("TimeBoostOffline"), 71990, 72000);

        // The older panel script: four hours bought after the boost ran out are four hours left.
        var older = new GameObject("UITimeBehaviorBoost").AddComponent<UITimeBehaviorBoost>();
        older.timeText = new GameObject("Time").AddComponent<Text>();
        older.barTime = new GameObject("Bar").AddComponent<Image>();
        older.buttonBoost = new GameObject("Button").AddComponent<Button>();
        // Runs a frame with the hand-wired fields in place. The frames after setting the static
        // closedSeconds and after UpSpeedBoost let each change take effect before the text is
        // read.
        EngineHost.Step();
        UITimeBehaviorBoost.closedSeconds = -5000;
        EngineHost.Step();
        older.UpSpeedBoost();
        EngineHost.Step();
        Assert.Matches("^(4h:0m|3h:59m)", older.timeText.text);
    }

    [Fact]
    public void SettingsTogglesAreSavedAndAppliedAtStart()
    {
        SavedGame(0);
        Tap("Canvas/HUD/SettingsButton");
        // Every toggle is flipped once from its default, turning music, sound, vibration and
        // notifications off.
        foreach (string toggle in new[] { "Music", "Sound", "Vibration", "Notification" })
            Tap("Canvas/Panels/Settings/" + toggle);
        Assert.Equal(0, Find("Music").GetComponent<AudioSource>().volume);
        Assert.False(Find("Canvas/Panels/Settings/Notification/Checkbox").activeSelf);

        Start();
        Assert.Equal(0, Find("Music").GetComponent<AudioSource>().volume);
        Assert.Equal(0, Find("Managers/SoundManager").GetComponent<AudioSource>().volume);
        Assert.False(Find("Canvas/Panels/Settings/Notification/Checkbox").activeSelf);
        Assert.Contains("Notifications: all cancelled", Log.ToString());

        Tap("Canvas/HUD/SettingsButton");
        Tap("Canvas/Panels/Settings/Music");
        // Music turned back on plays at volume 0.6.
        Assert.Equal(0.6f, Find("Music").GetComponent<AudioSource>().volume);
        Assert.Equal(0, PlayerPrefs.GetInt("MusicOn"));
    }

    [Fact]
    public void SendEmailOpensAMailtoLinkWithTheVersion()
    {
        Start();
        Tap("Canvas/HUD/SettingsButton");
        Tap("Canvas/Panels/Settings/SendEmail");

        // The body is percent-encoded, so ": " appears as %3A%20 before the version.
        Assert.Equal("mailto:support@example.com?subject=Feedback&body=Version%3A%201.0.0", EngineHost.OpenedUrls.Last());
    }

    [Fact]
    public void StatisticsShowCountersAndMultipliersAndAreSavedOnQuit()
    {
        SavedGame(1000);
        Upgrade(0);
        Upgrade(0);
        Wait(1);
        Tap("Canvas/HUD/StatisticsButton");
        // Both upgrades count. With no boosts or purchases, the multipliers show x1, 100% and x1.
        Assert.Contains("Upgrades: 2", Entries());
        Assert.Equal(("x1", "100%", "x1"), (Text("Canvas/Panels/Statistics/Profit"),
            Text("Canvas/Panels/Statistics/SpeedWorkers"), Text("Canvas/Panels/Statistics/OfflineCoins")));
        // Statistics are saved on quit, so the next start shows the same counter.
        EngineHost.Quit();

        Start();
        Tap("Canvas/HUD/StatisticsButton");
        Assert.Contains("Upgrades: 2", Entries());
    }

    static string[] Entries()
    {
        return Find("Canvas/Panels/Statistics/Entries").GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
    }

    [Fact]
    public void ShopBuysPermanentBoostersOnlyWhenPaid()
    {
        SavedGame(0, level: 5);
        Tap("Canvas/HUD/ShopButton");
        // Billing is not paid yet, so the purchase fails and the buy button stays.
        Tap("Canvas/Panels/Shop/ButtonBuy");
        Assert.False(Shop.ShopManager.Instance.PermanentBoostersPurchased);
        Assert.True(Shown("Canvas/Panels/Shop/ButtonBuy"));

        // Lets the next purchase succeed.
        Billing.SetPaidForTest(true);
        Tap("Canvas/Panels/Shop/ButtonBuy");
        Assert.Equal(1, PlayerPrefs.GetInt("PermanentBoostersPurchased"));
        Assert.False(Shown("Canvas/Panels/Shop/ButtonBuy"));
        Assert.True(Shown("Canvas/Panels/Shop/Purchased"));
        Assert.Equal("x2", Text("Canvas/Panels/Statistics/Profit"));

        double before = Coins;
        Until(() => Coins != before);
        // With permanent boosters, the next delivery pays twice profitInCar, checked to six
        // decimal places.
        Assert.Equal(2 * GameManager.GM.profitInCar, Coins - before, 6);

        // 130 s passes the built-in 120 s first-interstitial delay, yet closing the panel shows no
        // interstitial to a buyer.
        Wait(130);
        Tap("Canvas/Panels/Shop/ButtonClose");
        Assert.Equal(0, IronSource.Agent.InterstitialsShown);
    }

    [Fact]
    public void EveryAnalyticsEventReachesUnityAndFacebook()
    {
        SavedGame(1000);
        Upgrade(0);

        // One upgrade of floor 0 logs FloorUpgraded1 both to Unity analytics and to Facebook.
        // Facebook also receives the version.
        Assert.Contains("FloorUpgraded1", EngineHost.AnalyticsEvents);
        Assert.Contains("FloorUpgraded1", FB.LoggedEvents);
        Assert.Contains("1.0.0", FB.LoggedEvents);
    }

    [Fact]
    public void SoundsPlayByValueOrNameAndVibrationFollowsTheSetting()
    {
        SavedGame(1000);
        var sounds = Find("Managers/SoundManager").GetComponent<SoundManager>();
        var source = sounds.GetComponent<AudioSource>();
        // A sound can be played by its enum value or by its lowercase name. Both reach the same
        // AudioSource, whose lastOneShot holds the clip.
        sounds.PlaySound(Sounds.NotEnough);
        Assert.Same(sounds.NotEnough, source.lastOneShot);
        sounds.PlaySound("onlevelup");
        Assert.Same(sounds.OnLevelUp, source.lastOneShot);

        Upgrade(0);
        Assert.Equal("LightImpact", MMVibrationManager.LastHaptic);
        Tap("Canvas/HUD/SettingsButton");
        Tap("Canvas/Panels/Settings/Vibration");
        // With vibration off, an upgrade adds no haptic to the count.
        int count = MMVibrationManager.HapticCount;
        Upgrade(0);
        Assert.Equal(count, MMVibrationManager.HapticCount);
    }

    [Fact]
    public void WhatsNewShowsOnAStartAfterAVersionWasSeen()
    {
        // The first start only records the version. The second start shows what's new.
        Start();
        Assert.False(Shown("Canvas/HUD/WhatsNew"));

        Start();
        Assert.True(Shown("Canvas/HUD/WhatsNew"));
    }

    [Fact]
    public void RatePromptAtThreeAndFiveOpenFloorsUntilRated()
    {
        SavedGame(1e7, level: 10, openFloors: 2);
        // From two open floors, buying the third prompts. The fourth does not, the fifth does
        // again, and rating opens the store URL.
        BuyFloor(2);
        Assert.True(Shown("Canvas/Panels/RateMe"));
        Tap("Canvas/Panels/RateMe/ButtonClose");
        BuyFloor(3);
        Assert.False(Shown("Canvas/Panels/RateMe"));
        BuyFloor(4);
        Assert.True(Shown("Canvas/Panels/RateMe"));
        Tap("Canvas/Panels/RateMe/ButtonRate");
        Assert.False(Shown("Canvas/Panels/RateMe"));
        Assert.Contains(RateMe.RM.storeUrl, EngineHost.OpenedUrls);

        // A new save in the same data folder: after rating, buying the third floor no longer
        // prompts.
        SavedGame(1e7, level: 10, openFloors: 2);
        BuyFloor(2);
        Assert.False(Shown("Canvas/Panels/RateMe"));
    }

    [Fact]
    public void ShiningStartsAndStops()
    {
        Start();
        ShiningManager.In.StartShine(Shine.UpgradesBtn);
        Assert.True(Shown("Canvas/HUD/UpgradesShine/Shine"));
        ShiningManager.In.StopShine(Shine.UpgradesBtn);
        Assert.False(Shown("Canvas/HUD/UpgradesShine/Shine"));
    }

    [Fact]
    public void ExpBoostBarFillsTowardTheNextMilestone()
    {
        Start();
        var boosts = UpgradeBoosts.UB;
        boosts.SetExpBoost(10);
        // Milestones in steps of 15: exp boost 10 fills 10/15 toward LVL 15, 20 fills 20/30 toward
        // LVL 30, and 45 gives a full bar.
        Assert.Equal((10f / 15, "LVL 15"), (boosts.barExp.fillAmount, Text("Canvas/HUD/UpgradeBoosts/Text")));
        boosts.SetExpBoost(20);
        Assert.Equal((20f / 30, "LVL 30"), (boosts.barExp.fillAmount, Text("Canvas/HUD/UpgradeBoosts/Text")));
        boosts.SetExpBoost(45);
        Assert.Equal(1, boosts.barExp.fillAmount);
    }

    [Fact]
    public void ExitQuitsAndKeepsTheSaveAndStatistics()
    {
        SavedGame(1000);
        Upgrade(0);
        double coins = Coins;
        Tap("Canvas/HUD/SettingsButton");
        Tap("Canvas/Panels/Settings/Exit");
        // Exit only asks to quit. EngineHost.Quit then runs the quit, which saves coins and
        // statistics.
        Assert.True(EngineHost.QuitRequested);
        EngineHost.Quit();

        Start();
        Assert.Equal(coins, Coins);
        // One upgrade is saved as the text "1".
        Assert.Equal("1", PlayerPrefs.GetString("StatisticksUpgrades"));
    }

    [Fact]
    public void AdSdksStartUpAndBannersGoToIronSource()
    {
        Start();
        Wait(6);
        // After six seconds IronSource has received exactly these three calls, in this order.
        Assert.Equal(new[] { "init YOUR_IRONSOURCE_APP_KEY rewardedvideo,interstitial,offerwall,banner", "validateIntegration",
            "loadInterstitial" }, IronSource.Agent.Calls);
        Assert.Equal(("YOUR_APPSFLYER_DEV_KEY", "YOUR_APP_ID"), (AppsFlyer.DevKey, AppsFlyer.AppID));

        IronSourceManager.In.DisplayBanner();
        IronSourceManager.In.HideBanner();
        // The banner calls come right after the three start-up calls.
        Assert.Equal(new[] { "displayBanner", "hideBanner" }, IronSource.Agent.Calls.Skip(3));
    }

    [Fact]
    public void NumbersShowShortWithSuffixes()
    {
        // Values are cut, not rounded: 18.759 shows 18.75, 999.999 shows 999.99, and 1234567 shows
        // 1.23M. After T, the suffixes go on as aa and ab, and the sign is kept.
        Assert.Equal(new[] { "0", "150", "18.75", "999.99", "1.5K", "45K", "600K", "1.23M", "1B", "1T", "1aa", "1ab", "-1.5K" },
            new[] { 0, 150, 18.759, 999.999, 1500, 45000, 600000, 1234567, 1e9, 1e12, 1e15, 1e18, -1500 }.Select(NumberSystem.Output));
        // This form always shows two decimals and also cuts: 2999999 shows 2.99M.
        Assert.Equal(new[] { "0.00", "150.00", "1.50K", "2.99M" },
            new[] { 0, 150, 1500, 2999999 }.Select(v => NumberSystem.OutputTwoNumbers(v)));
    }
}
