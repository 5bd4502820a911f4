/*
 * Checks rewards, most of them paid through videos whose placements are recorded in
 * Adunion4Unity.Instance.ShownPlacements. The rewards covered are a floor unlocked by two views, a
 * prestige reset, the four rotating boosters and the truck speed booster, the coin drone, the
 * share drone and floor quests. Each test seeds a save, advances game time, taps UI paths and then
 * checks coins, PlayerPrefs, panels and the placement strings. MostBoxesThrownAtOnce steps the
 * engine one frame at a time and counts the new boxes on the lift in each frame, which tells the
 * Monster booster's double throw apart from a single throw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Boosters;
using UnityEngine;
using Xunit;

/// <summary>Rewards and their videos: floors unlocked by video, prestige, boosters, drones, share, floor quests.</summary>
public class RewardTests : GameTest
{
    const string Floor0 = "Canvas/Floors/Floor0/FLOOR0";

    /// <summary>
    /// Reads floor 0's first worker again on every access, so it follows the current workers list.
    /// </summary>
    static WorkerBehavior Worker =>
        Find(Floor0).GetComponent<WorkerMachineryBehavior>().workers[0].GetComponent<WorkerBehavior>();

    /// <summary>
    /// Placements of the videos shown so far, in order; tests compare them with strings such as 22,
    /// 23, 24 and 25.
    /// </summary>
    static List<string> Videos => Adunion4Unity.Instance.ShownPlacements;

    [Fact]
    public void SecondWatchedVideoUnlocksAFloor()
    {
        // Level 3 with floor 1 still empty; its ads button counts views toward 2.
        SavedGame(0, 3);
        const string ads = "Canvas/Floors/Floor1/EmptyFloor/AdsArea/ButtonAds";
        Assert.Equal("0/2", Text(ads + "/Views"));

        // The first view plays placement 22 and saves WatchVideo1 as 1, but opens neither product
        // panel.
        Tap(ads);
        Assert.Equal(new[] { "22" }, Videos);
        Assert.Equal(1, PlayerPrefs.GetInt("WatchVideo1"));
        Assert.False(Shown("Canvas/Panels/ChooseProductPRO") || Shown("Canvas/Panels/ChooseProduct"));

        // After Start the count reads 1/2, carried over from the saved view.
        Start();
        Assert.Equal("1/2", Text(ads + "/Views"));
        Tap(ads);
        Assert.Equal("2/2", Text(ads + "/Views"));
        // Either product panel may open, so the path is built from whichever one is shown.
        string panel = "Canvas/Panels/ChooseProduct" + (Shown("Canvas/Panels/ChooseProductPRO") ? "PRO" : "");
        Assert.True(Shown(panel));
        Tap(panel + "/ButtonDone");
        // Done opens floor 1 at no coin cost: OpenFloors becomes 2 and coins stay at 0.
        Assert.Equal(2, PlayerPrefs.GetInt("OpenFloors"));
        Assert.False(Shown("Canvas/Floors/Floor1/EmptyFloor"));
        Assert.Equal(0, Coins);
    }

    [Fact]
    public void PrestigeByVideoResetsTheFloorWithOneMoreStar()
    {
        // Floor 0 saved at level 99 shows LVL MAX and has more than one worker after a second.
        SavedGame(0, 5, 1, ("UpdateFLOOR0", 99));
        Wait(1);
        Assert.Equal("LVL MAX", Text(Floor0 + "/Lvl"));
        Assert.True(Find(Floor0).GetComponent<WorkerMachineryBehavior>().workers.Count > 1);

        // At max level a tap on the floor opens the Prestige panel instead of buying an upgrade,
        // and its ads button plays placement 24.
        Tap(Floor0);
        Assert.True(Shown("Canvas/Panels/Prestige"));
        Tap("Canvas/Panels/Prestige/ButtonAds");

        Assert.Equal(new[] { "24" }, Videos);
        Assert.False(Shown("Canvas/Panels/Prestige"));
        Assert.True(Shown("Canvas/Panels/RewardPrestige/ButtonClose"));
        // Prestige resets the floor to level 1 (UpdateFLOOR0 saved as 0), stores one star in
        // Prestige0 and shows a ×2 profit multiplier. Half a second later only one worker remains.
        Assert.Equal("LVL 1", Text(Floor0 + "/Lvl"));
        Assert.Equal("1", Text(Floor0 + "/Prestige"));
        Assert.Equal("PROFIT x 2", Text(Floor0 + "/PrestigeMultiplier"));
        Assert.Equal(1, PlayerPrefs.GetInt("Prestige0"));
        Assert.Equal(0, PlayerPrefs.GetInt("UpdateFLOOR0"));
        Wait(0.5f);
        Assert.Single(Find(Floor0).GetComponent<WorkerMachineryBehavior>().workers);
        Assert.Equal("1", Text(Floor0 + "/WorkersCount"));
        Until(() => GameManager.GM.allProfit > 0); // the restarted floor's first box
        Until(() => GameManager.GM.allProfit == 0); // loaded by the truck waiting at the storage
        // The box now in the truck is worth 2 × the level-1 profit from UpdateData, so the
        // prestige multiplier is applied to loading.
        Assert.Equal(2 * UpdateData.updates["FLOOR0"].GetData(1), GameManager.GM.profitInCar);
    }

    /// <summary>Also the rule: StatisticsScreen shows profit x2 and worker speed +100 while a booster runs, then x1 and 100%.</summary>
    [Fact]
    public void BoostersComeCarriedAndRunTheirEffectByVideo()
    {
        // labels pairs each booster with its button timer text and the sprite a worker carries
        // before that button appears.
        SavedGame(0, 2);
        var labels = new Dictionary<BoosterType, (string text, Sprite carried)> {
            [BoosterType.Frenzy] = ("SPEED X2", GameManager.GM.spriteFrenzy), [BoosterType.Gold] = ("PROFIT X2", GameManager.GM.spriteGold),
            [BoosterType.Basketball] = ("BOOST X2", GameManager.GM.spriteBasketball), [BoosterType.Monster] = ("PROFIT X2", GameManager.GM.spriteMonster) };
        const string profit = "Canvas/Panels/Statistics/Profit", speed = "Canvas/Panels/Statistics/SpeedWorkers";
        // For the first 19 s no booster is ready for activation.
        Wait(19);
        Assert.False(BoostersManager.In.readyForActivation);

        // BoostersManager.In.types sets the rotation order. Each pass first waits for the worker
        // to carry that booster's sprite and then for its button to show.
        for (int i = 0; i < 4; i++)
        {
            BoosterType type = BoostersManager.In.types[i];
            string button = "Canvas/" + type + "Booster/Button";
            Until(() => Worker.product.sprite == labels[type].carried, 60);
            Assert.False(Shown(button));
            Until(() => Shown(button), 20);
            Assert.Equal(labels[type].text, Text(button + "/Timer"));

            // Every booster plays placement 23. Frenzy and Gold double Time.timeScale and raise
            // the music pitch to 1.25. Every type except Monster doubles profitBoost. Gold swaps
            // the product to GoldProducts[0], Basketball sets animator layer 1 to weight 1, and
            // Monster makes two boxes appear in one frame.
            Tap(button);
            Assert.Equal("23", Videos[i]);
            bool fast = type == BoosterType.Frenzy || type == BoosterType.Gold;
            Assert.Equal((fast ? 2f : 1f, type == BoosterType.Monster ? 1f : 2f), (Time.timeScale, GameManager.GM.profitBoost));
            Assert.Equal(("x2", fast ? "200%" : "100%"), (Text(profit), Text(speed)));
            Assert.Equal(type == BoosterType.Gold, Worker.spriteProduct == GameManager.GM.GoldProducts[0]);
            Assert.Equal(type == BoosterType.Basketball ? 1f : 0f, Worker.GetComponent<Animator>().GetLayerWeight(1));
            Assert.Equal(type == BoosterType.Frenzy || type == BoosterType.Gold ? 1.25f : 1f, Find("Music").GetComponent<AudioSource>().pitch);
            Assert.Equal(type == BoosterType.Monster ? 2 : 1, MostBoxesThrownAtOnce(8));

            // After 12.5 s every effect is undone, and currentIndexBooster moves on by one,
            // wrapping from 3 back to 0.
            Wait(12.5f);
            Assert.False(Shown(button));
            Assert.Equal((1f, 1f, 1f), (Time.timeScale, GameManager.GM.profitBoost, Find("Music").GetComponent<AudioSource>().pitch));
            Assert.Equal(("x1", "100%"), (Text(profit), Text(speed)));
            Assert.Same(UpdateData.UD.products[0], Worker.spriteProduct);
            Assert.Equal(0f, Worker.GetComponent<Animator>().GetLayerWeight(1));
            Assert.Equal(1, MostBoxesThrownAtOnce(8));
            Assert.Equal((i + 1) % 4, BoostersManager.In.currentIndexBooster);
        }

        // The truck speed booster doubles speedBoost for a time that ends before 20.5 s.
        Tap("Canvas/TruckSpeedBooster/Button");
        Assert.Equal(2f, GameManager.GM.speedBoost);
        Wait(20.5f);
        Assert.Equal(1f, GameManager.GM.speedBoost);
    }

    /// <summary>The most product boxes the floor's worker throws in one frame, over these seconds.</summary>
    static int MostBoxesThrownAtOnce(float seconds)
    {
        // Boxes already on the lift go into seen first, so only new boxes count as thrown.
        var seen = new HashSet<GameObject>();
        foreach (Transform box in GameManager.GM.liftForAllBoxes)
            seen.Add(box.gameObject);
        int most = 0;
        // HashSet.Add returns true only for a box not yet seen, so each box counts only in the
        // frame it first appears. For example, if one frame adds two new Product boxes, most
        // becomes 2.
        for (float t = 0; t < seconds; t += EngineHost.FrameStep)
        {
            EngineHost.Step();
            int thrown = 0;
            foreach (Transform box in GameManager.GM.liftForAllBoxes)
                if (box.tag == "Product" && seen.Add(box.gameObject))
                    thrown++;
            most = Math.Max(most, thrown);
        }
        return most;
    }

    [Fact]
    public void DroneFliesAndPaysFifteenSecondsOfIncome()
    {
        // OfflineEarningsOneSecond saved as "10" gives the drone a nonzero reward to pay.
        SavedGame(0, 1, 1, ("OfflineEarningsOneSecond", "10"));
        const string box = "Canvas/Drone/BoxWings";
        // The drone box is still hidden at 29 s, is shown by 30.5 s, and then moves.
        Wait(29);
        Assert.False(Shown(box));
        Wait(1.5f);
        Assert.True(Shown(box));
        Vector3 from = Find(box).transform.localPosition;
        Wait(0.5f);
        Assert.NotEqual(from, Find(box).transform.localPosition);

        double rate = GameManager.GM.offlineEarningsOneSecond;
        // The tap sets rewardCoins to 15 × offlineEarningsOneSecond, and the panel shows that
        // amount free and three times it for a video.
        Tap(box);
        var drone = Find("Canvas/Drone").GetComponent<Drone>();
        Assert.True(rate > 0);
        Assert.Equal(rate * 15, drone.rewardCoins);
        Assert.True(Shown("Canvas/Drone/PanelDrone"));
        Assert.False(Shown(box));
        Assert.Equal(NumberSystem.Output(drone.rewardCoins), Text("Canvas/Drone/PanelDrone/FreeCoins"));
        Assert.Equal(NumberSystem.Output(drone.rewardCoins * 3), Text("Canvas/Drone/PanelDrone/AdsCoins"));

        double before = Coins;
        // ButtonFree credits exactly rewardCoins and shows it on the Reward panel with a leading
        // plus.
        Tap("Canvas/Drone/PanelDrone/ButtonFree");
        Assert.Equal(before + drone.rewardCoins, Coins);
        Assert.False(Shown("Canvas/Drone/PanelDrone"));
        Assert.Equal("+" + NumberSystem.Output(drone.rewardCoins), Text("Canvas/Panels/Reward/Coins"));
    }

    /// <summary>The reward panel credits a reward once: not again on the video's close event, nor on closing the panel.</summary>
    [Fact]
    public void RewardPanelCreditsOnce()
    {
        SavedGame(0, 1, 1, ("OfflineEarningsOneSecond", "10"));
        Wait(30.5f);
        Tap("Canvas/Drone/BoxWings");
        var drone = Find("Canvas/Drone").GetComponent<Drone>();
        double before = Coins;

        // The video button plays placement 25 and credits the tripled reward at once.
        Tap("Canvas/Drone/PanelDrone/ButtonVideo");
        Assert.Equal(new[] { "25" }, Videos);
        Assert.Equal(before + drone.rewardCoins * 3, Coins);
        Assert.True(Shown("Canvas/Panels/Reward"));
        Assert.False(Shown("Canvas/Drone/PanelDrone"));

        // A video close event followed by closing the panel must leave coins where the single
        // credit put them.
        IronSourceEvents.RaiseRewardedVideoAdClosed();
        EngineHost.Step();
        Tap("Canvas/Panels/Reward/ButtonClose");
        Assert.False(Shown("Canvas/Panels/Reward"));
        Assert.Equal(before + drone.rewardCoins * 3, Coins);
    }

    [Fact]
    public void ShareDroneSharesAScreenshotAndPaysFiftySecondsOfIncome()
    {
        SavedGame(0, 1, 1, ("OfflineEarningsOneSecond", "10"));
        const string box = "Canvas/DroneShare/BoxWings", panel = "Canvas/Panels/Share";
        // The share drone is shown by 30.5 s. The first tap saves screenshot.png under Data and
        // opens the Share panel between 0.9 and 1.1 s later.
        Wait(30.5f);
        Tap(box);
        Assert.False(Shown(box));
        Wait(0.9f);
        Assert.False(Shown(panel));
        Until(() => Shown(panel), 0.2f);
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Data, "screenshot.png")));
        Tap(panel + "/ButtonClose");
        Assert.False(Shown(panel));

        // The box returns 30 s after the panel is closed, and the panel then names 50 ×
        // offlineEarningsOneSecond as its reward.
        Wait(30);
        Assert.True(Shown(box));
        Tap(box);
        Until(() => Shown(panel), 1.1f);
        double reward = GameManager.GM.offlineEarningsOneSecond * 50;
        Assert.True(reward > 0);
        Assert.Contains(NumberSystem.Output(reward) + " COINS", Text(panel + "/Description"));
        // Share passes one text to NativeShare and closes the panel; ShareReward appears between
        // 4.5 and 5.5 s later.
        Tap(panel + "/ButtonShare");
        Assert.Single(NativeShare.Shared);
        Assert.StartsWith("Look at my factory! https://play.google.com", NativeShare.Shared[0]);
        Assert.False(Shown(panel));

        Wait(4.5f);
        Assert.False(Shown("Canvas/Panels/ShareReward"));
        Wait(1);
        Assert.True(Shown("Canvas/Panels/ShareReward"));
        Assert.Equal(NumberSystem.Output(reward), Text("Canvas/Panels/ShareReward/Coins"));
        double before = Coins;
        // Get credits the reward and saves SharedBefore as 1. From then on the share drone stays
        // hidden and the coin drone shows instead.
        Tap("Canvas/Panels/ShareReward/ButtonGet");
        Assert.Equal(before + reward, Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("SharedBefore"));

        Wait(31);
        Assert.False(Shown(box));
        Assert.True(Shown("Canvas/Drone/BoxWings"));
    }

    /// <summary>Also the rule: a floor quest pays its reward when the floor reaches its level.</summary>
    [Fact]
    public void FloorQuestsShowTheirGoalAndPayWhenMet()
    {
        const string quest = Floor0 + "/Quest/Text";
        // Each tuple holds a saved floor level, the quest text before one upgrade and the quest
        // text after it; the number in brackets tracks the current level, or the star count for
        // star goals.
        foreach (var (level, goal, next) in new[] { (24, "Upgrade to lvl 25(24)", "Upgrade to lvl 75(25)"),
                     (74, "Upgrade to lvl 75(74)", "Reach 2 stars (0)") })
        {
            // With 1e15 coins any upgrade is affordable. Reaching level 25 or 75 takes the upgrade
            // cost and adds a 10-coin quest reward, shown as +10.
            SavedGame(1e15, 10, 1, ("UpdateFLOOR0", level));
            Assert.Equal(goal, Text(quest));
            double cost = Find(Floor0).GetComponent<UIUpdateBehavior>().currentCostUpdate;
            Tap(Floor0);
            Assert.Equal(next, Text(quest));
            Assert.Equal(1e15 - cost + 10, Coins);
            Assert.Equal("+10", Text("Canvas/Panels/Reward/Coins"));
        }

        // One star saved at level 99. Prestige by video gives 2 stars without showing the Reward
        // panel, and the next upgrade then pays the 2-star quest's 10 coins and moves the goal to
        // 5 stars.
        SavedGame(1e15, 10, 1, ("UpdateFLOOR0", 99), ("Prestige0", 1));
        Assert.Equal("Reach 2 stars (1)", Text(quest));
        Tap(Floor0);
        Tap("Canvas/Panels/Prestige/ButtonAds");
        Assert.False(Shown("Canvas/Panels/Reward"));
        double before = Coins, cost2 = Find(Floor0).GetComponent<UIUpdateBehavior>().currentCostUpdate;
        Tap(Floor0);
        Assert.Equal("Reach 5 stars (2)", Text(quest));
        Assert.Equal(before - cost2 + 10, Coins);
    }
}
