using System;
using System.IO;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class ConfigAndTutorialTests : GameTest
{
    const string Reference = "NONE_REFERENCE_GROUP";

    /// <summary>A config the test serves from a file under Data; its file:// URL.</summary>
    string Serve(string json)
    {
        Directory.CreateDirectory(Data);
        string path = Path.Combine(Data, "served-config.json");
        File.WriteAllText(path, json);
        return "file://" + path;
    }

    static Ads.Interstitials Ads => global::Ads.Interstitials.Instance;

    [Fact]
    public void ANewUserJoinsACohortByWeightAndGetsItReappliedOnTheNextStart()
    {
        Start(Serve("""
            { "DefaultValues": { "interstitials_frequency": 400, "interstitials_first_time_delay": 100,
                                 "interstitials_first_level_up": 5, "choose_item_panel_PRO_enabled": false },
              "ABTests": [
                { "id": "cohort_a", "CohortWeight": 5, "values": { "interstitials_frequency": 1 } },
                { "id": "cohort_pro_panel", "CohortWeight": 10, "values": { "choose_item_panel_PRO_enabled": true } },
                { "id": "cohort_c", "CohortWeight": 85, "values": { "interstitials_frequency": 3 } } ] }
            """));
        Wait(1);

        // The fetched defaults, then the cohort's values over them: the seeded draw, 11.1 of 100, lies between the
        // bounds 5 and 15, so the second cohort (an even split would give the first).
        Assert.Equal(400, Ads.Frequency);
        Assert.Equal(100, Ads.FirstTimeDelay);
        Assert.Equal(5, Ads.FirstLevelUp);
        Assert.True(GameManager.GM.ChooseItemPanelPRO);
        Assert.Equal("cohort_pro_panel", PlayerPrefs.GetString("ABTEST"));
        Assert.Equal(1, PlayerPrefs.GetInt("ABTestCurrentCohort"));
        Assert.Equal(Scene.Version + "cohort_pro_panel", Text("Canvas/HUD/Version"));
        Assert.Contains("JoinABTestPanelcohort_pro_panel", FB.LoggedEvents);

        // The next start fetches the shipped config (PRO off), where the same draw would join cohort_fast_interstitials.
        Start(ConfigFile);
        Wait(1);

        Assert.Equal(240, Ads.Frequency);
        Assert.Equal(2, Ads.FirstLevelUp);
        Assert.True(GameManager.GM.ChooseItemPanelPRO);
        Assert.Equal("cohort_pro_panel", PlayerPrefs.GetString("ABTEST"));
        Assert.Equal(Scene.Version + "cohort_pro_panel", Text("Canvas/HUD/Version"));
        Assert.DoesNotContain(FB.LoggedEvents, e => e.StartsWith("JoinABTestPanel"));

        // Another new user: a weight written with a decimal comma (10.5, so the draw 11.1 falls to the second
        // cohort), and a key a cohort sets that the defaults leave out.
        File.Delete(Path.Combine(Data, "playerprefs.json"));
        Start(Serve("""
            { "DefaultValues": { "interstitials_frequency": 400 },
              "ABTests": [
                { "id": "cohort_a", "CohortWeight": "10,5", "values": { "interstitials_first_level_up": 7 } },
                { "id": "cohort_b", "CohortWeight": "89,5", "values": { "interstitials_first_level_up": 9 } } ] }
            """));
        Wait(1);

        Assert.Equal("cohort_b", PlayerPrefs.GetString("ABTEST"));
        Assert.Equal(400, Ads.Frequency);
        Assert.Equal(9, Ads.FirstLevelUp);
    }

    [Fact]
    public void ADroppedTestMovesTheUserToTheReferenceGroupAndTheSavedCopyServesAFailedFetch()
    {
        Saved(("ABTEST", "cohort_retired"));
        Start(ConfigFile);
        Wait(1);

        Assert.Equal(Reference, PlayerPrefs.GetString("ABTEST"));
        Assert.Equal(240, Ads.Frequency);
        Assert.False(GameManager.GM.ChooseItemPanelPRO);
        Assert.Equal(Scene.Version, Text("Canvas/HUD/Version"));

        // No config can be fetched now: the copy the last start saved is used, not the built-in 300/120/3/PRO.
        Start();
        Wait(1);

        Assert.Equal(240, Ads.Frequency);
        Assert.Equal(90, Ads.FirstTimeDelay);
        Assert.Equal(2, Ads.FirstLevelUp);
        Assert.False(GameManager.GM.ChooseItemPanelPRO);
        Assert.Equal(Reference, PlayerPrefs.GetString("ABTEST"));

        // A new user, where the config lets no new user into a test.
        File.Delete(Path.Combine(Data, "playerprefs.json"));
        Start(Serve("""
            { "DefaultValues": { "interstitials_frequency": 400, "ab_test_new_users": 0 },
              "ABTests": [ { "id": "cohort_a", "CohortWeight": 100, "values": { "interstitials_frequency": 1 } } ] }
            """));
        Wait(1);

        Assert.Equal(Reference, PlayerPrefs.GetString("ABTEST"));
        Assert.Equal(400, Ads.Frequency);
    }

    static void ClosePanel()
    {
        Tap("Canvas/HUD/SettingsButton");
        Tap("Canvas/Panels/Settings/ButtonClose");
    }

    [Fact]
    public void ClosingPanelsShowsInterstitialsAfterTheDelayThenAtTheFrequency()
    {
        SavedGame(0, level: 3);
        Wait(1);
        float delay = Ads.FirstTimeDelay, frequency = Ads.Frequency;   // the built-in 120 s and 300 s
        Assert.Equal(3, Ads.FirstLevelUp);

        Wait(delay - 6);
        ClosePanel();
        Assert.Equal(0, IronSource.Agent.InterstitialsShown);
        Wait(10);
        ClosePanel();
        Assert.Equal(1, IronSource.Agent.InterstitialsShown);
        ClosePanel();
        Wait(frequency - 10);
        ClosePanel();
        Assert.Equal(1, IronSource.Agent.InterstitialsShown);
        Wait(20);
        ClosePanel();
        Assert.Equal(2, IronSource.Agent.InterstitialsShown);

        // Below FirstLevelUp, and for a buyer of permanent boosters, none.
        SavedGame(0, level: 2);
        Wait(delay + 5);
        ClosePanel();
        Assert.Equal(0, IronSource.Agent.InterstitialsShown);
        SavedGame(0, 3, 1, ("PermanentBoostersPurchased", 1));
        Wait(delay + 5);
        ClosePanel();
        Assert.Equal(0, IronSource.Agent.InterstitialsShown);
    }

    /// <summary>Exactly the step's object shows, the step is saved, and scrolling is open or locked.</summary>
    static void At(Tutorial.Step step, bool scroll = false)
    {
        foreach (Tutorial.Step each in Enum.GetValues(typeof(Tutorial.Step)))
            Assert.Equal(each == step && step != Tutorial.Step.FinishTutorial, Shown("Canvas/Tutorial/" + each));
        Assert.Equal((int)step, PlayerPrefs.GetInt("TutorialStep"));
        Assert.Equal(scroll, Tutorial.T.scrollGame.enabled);
        Assert.Equal(scroll, Shown("Canvas/ArrowsScroll"));
    }

    [Fact]
    public void TheTutorialLeadsThroughEveryStep()
    {
        Start();
        At(Tutorial.Step.Welcome);
        Tap("Canvas/Tutorial/Welcome/Button");
        At(Tutorial.Step.ByFloor);
        BuyFloor(0);
        At(Tutorial.Step.WaitWorkerThrowFirstItem);
        Wait(3);
        Tap("Canvas/Tutorial/WaitWorkerThrowFirstItem/Button");
        At(Tutorial.Step.ClickWorker);
        Tap("Canvas/Floors/Floor0/FLOOR0/Workers/Worker");
        Assert.False(Shown("Canvas/Tutorial/ClickWorker"));
        Wait(2.1f);
        At(Tutorial.Step.ClickTruck);
        Tap("Canvas/Truck/Car");
        Until(() => Shown("Canvas/Tutorial/AvailableUpgradeFloor"), 120);
        At(Tutorial.Step.AvailableUpgradeFloor);
        // The hint can come with the first coins: hidden floors' upgrades (never started, cost 0) count as affordable.
        Until(() => Coins >= 30, 120);
        Tap("Canvas/Floors/Floor0/FLOOR0");
        Until(() => Shown("Canvas/Tutorial/AvailableUpgradeTruck"), 120);
        At(Tutorial.Step.AvailableUpgradeTruck, scroll: true);
        Tap("Canvas/Truck/DELIVERY");
        Until(() => Shown("Canvas/Tutorial/LvlUp"), 120);
        At(Tutorial.Step.LvlUp, scroll: true);
        Tap("Canvas/HUD/Level/LvlUp");
        At(Tutorial.Step.FinishTutorial, scroll: true);
        Assert.True(Tutorial.T.finished);
    }
}
