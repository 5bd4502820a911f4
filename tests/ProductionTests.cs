/*
 * Drives the running game through the GameTest helpers and checks production end to end: workers
 * making and lifting boxes, taps and presses that speed them, the truck loading boxes and paying
 * coins and experience, upgrades bought by tap and by hold, and the level-up bonus panel. Each
 * test seeds a save with SavedGame, lets game time pass with Wait or Until, and then reads UI
 * texts, component fields and GameManager values. The first SavedGame argument is the coin count,
 * as the 400 − 30 = 370 check in the upgrade test shows, and the second is the player level, as
 * LEVEL 3 after one level-up from 2 shows.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Workers produce, speed-ups, the truck's delivery, upgrades, level up.</summary>
public class ProductionTests : GameTest
{
    /// <summary>
    /// Path of the first floor's working object; its children Workers, WorkersCount, Lvl, Cost and
    /// Profit are read by the tests.
    /// </summary>
    const string Floor0 = "Canvas/Floors/Floor0/FLOOR0";

    /// <summary>
    /// Every floor follows the Floor{n}/FLOOR{n} pattern, so floor 1 resolves to
    /// Canvas/Floors/Floor1/FLOOR1.
    /// </summary>
    static WorkerMachineryBehavior Machinery(int floor) =>
        Find($"Canvas/Floors/Floor{floor}/FLOOR{floor}").GetComponent<WorkerMachineryBehavior>();

    /// <summary>
    /// First child of the lift tagged Product, or null while no box is on the lift; Until polls it
    /// to wait for the first box.
    /// </summary>
    static Transform Box() => Find("Canvas/Lift").transform.Cast<Transform>().FirstOrDefault(t => t.tag == "Product");

    /// <summary>
    /// Upgrade buttons swap this sprite to show prestige or a lack of coins.
    /// </summary>
    static Sprite SpriteOf(string path) => Find(path).GetComponent<Image>().sprite;

    [Fact]
    public void AnOpenFloorsWorkersCarryBoxesToStorageForProfit()
    {
        // Floor 0 saved at upgrade level 2, which the test expects to give two worker children and
        // a count of "2".
        SavedGame(0, 1, 1, ("UpdateFLOOR0", 2));
        Wait(0.1f);
        Assert.Equal(2, Find(Floor0 + "/Workers").transform.childCount);
        Assert.Equal("2", Text(Floor0 + "/WorkersCount"));

        Until(() => Box() != null);
        Transform box = Box();
        Assert.Same(Machinery(0).spriteProduct, box.GetComponent<Image>().sprite);
        // Once the box is flagged up it moves only vertically: x stays fixed while y gains more
        // than 50 units in one second.
        Until(() => box.GetComponent<WorkerBehavior>().up, 3);
        float x = box.localPosition.x, y = box.localPosition.y;
        Wait(1);
        Assert.Equal(x, box.localPosition.x);
        Assert.True(box.localPosition.y > y + 50);

        Until(() => Coins > 0);   // the truck has paid and counts down again: boxes now stay in storage
        // Each box that reaches storage adds exactly 22.5 to allProfit, and the HUD shows that
        // total through NumberSystem.Output.
        double before = GameManager.GM.allProfit;
        Until(() => GameManager.GM.allProfit != before, 6);
        Assert.Equal(before + 22.5, GameManager.GM.allProfit);
        Assert.Equal(NumberSystem.Output(GameManager.GM.allProfit), Text("Canvas/HUD/Profit"));
    }

    [Fact]
    public void TapsPressesTheLiftAndTheEnergyBarSpeedThingsUp()
    {
        // ProductionTime0 at 10 makes the worker wait 10 s at home, long enough for the tap
        // effects on the wait bar to be measured.
        SavedGame(0, 1, 1, ("UpdateFLOOR0", 1), ("ProductionTime0", 10));
        Wait(0.1f);
        // The second worker starts after the config applied the PRO mode, so it waits ProductionTime0 at home.
        WorkerBehavior worker = Machinery(0).workers[1].GetComponent<WorkerBehavior>();
        Assert.Equal(10, worker.productionTime);

        // A tap on a walking worker raises its speed from 100 to 300.
        EngineHost.Tap(worker.gameObject);
        Assert.Equal(300, worker.speed);
        Until(() => worker.objBarWaitProduct.activeSelf);
        Wait(1);
        float waited = worker.barWorkerWaitProduct.time;
        // Each tap on a waiting worker adds 2 s to the wait bar; four more taps add 8 s, which
        // passes the 10 s wait, so the bar hides and the worker sets off left.
        EngineHost.Tap(worker.gameObject);
        Assert.Equal(waited + 2, worker.barWorkerWaitProduct.time, 3);
        for (int i = 0; i < 4; i++)
            EngineHost.Tap(worker.gameObject);
        Assert.False(worker.objBarWaitProduct.activeSelf);
        Assert.True(worker.left);

        // Once the worker walks right at its normal speed of 100, a press 26 units above it speeds
        // it to 300 again and starts the bubble particles.
        Until(() => worker.right && worker.speed == 100, 5);
        Vector3 at = worker.transform.position;
        EngineHost.Press(at.x, at.y + 26);
        Assert.Equal(300, worker.speed);
        Assert.True(Find("Canvas/BubbleParticle").GetComponent<ParticleSystem>().isPlaying);

        Until(() => Box() != null);
        // Tapping the lift sets the box on it to speed 200.
        Tap("Canvas/Lift");
        Assert.Equal(200, Box().GetComponent<WorkerBehavior>().speed);

        // Five taps on the energy button leave the bar at 0.25 and set acceleration to 0.5; after
        // six seconds the bar has drained to 0.
        for (int i = 0; i < 5; i++)
            Tap("Canvas/Energy");
        Assert.Equal(0.25f, Find("Canvas/Energy/Bar").GetComponent<Image>().fillAmount, 3);
        Assert.Equal(0.5f, Find("Canvas/Energy").GetComponent<MachineryAcceleration>().acceleration);
        Wait(6);
        Assert.Equal(0, Find("Canvas/Energy/Bar").GetComponent<Image>().fillAmount, 3);
    }

    [Fact]
    public void TheTruckLoadsBoxesOfATenthWithTheRemainderLastAndPays()
    {
        // Fresh save: the truck's countdown starts between 4.5 and 5 s and has dropped by about 2
        // after Wait(2).
        SavedGame(0);
        double left = double.Parse(Text("Canvas/Truck/ArrivalTime"));
        Assert.InRange(left, 4.5, 5);
        Wait(2);
        Assert.Equal(left - 2, double.Parse(Text("Canvas/Truck/ArrivalTime")), 1);

        // One box of profit 15 waits; the truck's capacity is 90, so boxes of 9 and the remainder 6.
        var seen = new System.Collections.Generic.List<BoxMoveToCar>();
        // seen keeps each BoxMoveToCar only once, because the boxes stay under BoxesToCar across
        // polls; loaded keeps their income labels in the order they appeared.
        var loaded = new System.Collections.Generic.List<string>();
        Transform boxes = Find("Canvas/Truck/BoxesToCar").transform;
        Until(() =>
        {
            // Each poll appends only the labels of boxes not yet seen, so loaded must read +9,
            // then +6, then a third label carrying the whole 15.
            foreach (Transform b in boxes)
                if (!seen.Contains(b.GetComponent<BoxMoveToCar>()))
                {
                    seen.Add(b.GetComponent<BoxMoveToCar>());
                    loaded.Add(b.GetComponent<BoxMoveToCar>().textIncome.text);
                }
            return Coins > 0;
        });
        Assert.Equal(new[] { "+9", "+6", "+15" }, loaded);
        // The payment adds 15 as both coins and experience, and offlineEarningsOneSecond must lie
        // between 15/13 ≈ 1.15 and 15/10 = 1.5.
        Assert.Equal(15, Coins);
        Assert.Equal("15.00", Text("Canvas/HUD/Coins"));
        Assert.Equal(15, Lvl.LV.currentExp);
        Assert.InRange(GameManager.GM.offlineEarningsOneSecond, 15 / 13.0, 15 / 10.0);
        // After payment ProfitCar reads 0, and one second later the countdown shows 4.
        Assert.Equal("0", Text("Canvas/HUD/ProfitCar"));
        Wait(1);
        Assert.Equal("4", Text("Canvas/Truck/ArrivalTime"));

        // A tap on the truck sets speedUpClickCar to 4, and after 2.1 s it is back to 1.
        Tap("Canvas/Truck/Car");
        Assert.Equal(4, GameManager.GM.speedUpClickCar);
        Wait(2.1f);
        Assert.Equal(1, GameManager.GM.speedUpClickCar);
    }

    [Fact]
    public void UpgradesTakeTheirCostByTapAndHoldUntilCoinsRunOut()
    {
        // Floor 1 is at its last level and produces plenty, so every truck goes full.
        SavedGame(400, 1, 2, ("UpdateFLOOR1", 99));
        Wait(0.1f);
        Assert.Equal("LVL 1", Text(Floor0 + "/Lvl"));
        // The level-1 upgrade costs 30, so the tap at 400 coins leaves 370.
        Assert.Equal("30", Text(Floor0 + "/Cost"));
        Assert.Equal("LVL MAX", Text("Canvas/Floors/Floor1/FLOOR1/Lvl"));
        Assert.Same(GameManager.GM.prestigeSpriteHudUpgrade, SpriteOf("Canvas/Floors/Floor1/FLOOR1"));

        Tap(Floor0);
        Assert.Equal(370, Coins);
        Assert.Equal("LVL 2", Text(Floor0 + "/Lvl"));
        Assert.Equal("$+ 18.75", Text(Floor0 + "/Profit"));
        Wait(0.1f);
        Assert.Equal("2", Text(Floor0 + "/WorkersCount"));

        EngineHost.Hold(Find(Floor0), 0.6f);   // one upgrade on the press, one each 0.25 s held
        Assert.Equal("LVL 5", Text(Floor0 + "/Lvl"));
        // Levels 2 to 5 cost 60, 90 and 120, a 30-coin step, so 370 − 270 = 100 coins remain.
        Assert.Equal(370 - 60 - 90 - 120, Coins);

        // The DELIVERY upgrade takes 90 of the 100 coins, leaving 10. The floor button then shows
        // notCoinsSpriteHudUpgrade, and a tap on it changes neither the level nor the coins.
        Tap("Canvas/Truck/DELIVERY");
        Assert.Equal("LVL 2", Text("Canvas/Truck/DELIVERY/Lvl"));
        Assert.Equal(10, Coins);
        Assert.Same(GameManager.GM.notCoinsSpriteHudUpgrade, SpriteOf(Floor0));
        Tap(Floor0);
        Assert.Equal("LVL 5", Text(Floor0 + "/Lvl"));
        Assert.Equal(10, Coins);

        // The DELIVERY finger stays hidden through the fourth full truck and shows once the fifth
        // truck is full.
        Until(() => GameManager.GM.amountTruckFull == 4, 120);
        Assert.False(Shown("Canvas/Truck/DELIVERY/Finger"));
        Until(() => GameManager.GM.amountTruckFull == 5, 30);
        Assert.True(Shown("Canvas/Truck/DELIVERY/Finger"));
    }

    [Fact]
    public void TruckProfitFillsTheBarAndLevellingUpPaysABonus()
    {
        // Level 2 with Exp saved as the string "350". Floor 1's lock and ads area start hidden,
        // and LvlUp stays disabled until truck profit fills the bar.
        SavedGame(0, 2, 1, ("Exp", "350"));
        Assert.False(Shown("Canvas/Floors/Floor1/EmptyFloor/Lock"));
        Assert.False(Shown("Canvas/Floors/Floor1/EmptyFloor/AdsArea"));
        Button lvlUp = Find("Canvas/HUD/Level/LvlUp").GetComponent<Button>();
        Assert.False(lvlUp.interactable);

        Until(() => lvlUp.interactable);
        Assert.True(Find("Canvas/HUD/Level/Bar").GetComponent<Image>().fillAmount >= 0.999f);
        double coins = Coins;
        // Levelling to 3 shows stars 2, 3 and 4 and reveals floor 1's ads area. ButtonCollect
        // stays hidden until 3 s pass, and then the free bonus of 320 and the video bonus of 960
        // (3 × 320) are shown.
        Tap("Canvas/HUD/Level/LvlUp");
        Assert.Equal("LEVEL 3", Text("Canvas/HUD/Level/Text"));
        Assert.True(Shown("Canvas/Panels/LevelUpBonus"));
        Assert.Equal(new[] { "2", "3", "4" }, new[] { "LeftStar", "MiddleStar", "RightStar" }
            .Select(s => Text("Canvas/Panels/LevelUpBonus/" + s)));
        Assert.False(Shown("Canvas/Panels/LevelUpBonus/ButtonCollect"));
        Assert.True(Shown("Canvas/Floors/Floor1/EmptyFloor/AdsArea"));
        Wait(3);
        Assert.Equal("320", Text("Canvas/Panels/LevelUpBonus/FreeCoins"));
        Assert.Equal("960", Text("Canvas/Panels/LevelUpBonus/AdsCoins"));
        Assert.True(Shown("Canvas/Panels/LevelUpBonus/ButtonAds"));
        // Collect credits exactly 320 and hands over to the Reward panel.
        Tap("Canvas/Panels/LevelUpBonus/ButtonCollect");
        Assert.False(Shown("Canvas/Panels/LevelUpBonus"));
        Assert.True(Shown("Canvas/Panels/Reward"));
        Assert.Equal("+320", Text("Canvas/Panels/Reward/Coins"));
        Assert.Equal(coins + 320, Coins);

        // Next start: enough experience saved for level 4; the ×3 button goes through a video.
        SavedGame(0, 3, 1, ("Exp", "2000"));
        Tap("Canvas/HUD/Level/LvlUp");
        Wait(3);
        Tap("Canvas/Panels/LevelUpBonus/ButtonAds");
        Assert.Contains("21", Adunion4Unity.Instance.ShownPlacements);
        Assert.Equal("+2.16K", Text("Canvas/Panels/Reward/Coins"));
        Assert.Equal(2160, Coins);

        // A save at the top level opens the floors by level as well.
        SavedGame(0, 30);
        // At level 30 the HUD text reads MAXLEVEL 30.
        Assert.Equal("MAXLEVEL 30", Text("Canvas/HUD/Level/Text"));
        Assert.False(Shown("Canvas/Floors/Floor1/EmptyFloor/Lock"));
    }
}
