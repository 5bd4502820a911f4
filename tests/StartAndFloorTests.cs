/*
 * Checks a fresh start and the first floor purchase: the cost tables loaded into UpdateData, the
 * HUD and lock texts, the welcome tutorial, and how buying floor 0 with the 150 starting coins
 * opens it with the product chosen in the PRO panel.
 */
using UnityEngine;
using Xunit;

public class StartAndFloorTests : GameTest
{
    [Fact]
    public void StartShowsCostsLevelAndWelcome()
    {
        Start();

        // Holds purchase costs for five floors and the first two DELIVERY upgrade costs, 90 and
        // about 113.31.
        Assert.Equal(new double[] { 150, 3000, 45000, 600000, 7500000 }, UpdateData.UD.costsFloors);
        Assert.Equal(90, UpdateData.updates["DELIVERY"].allCostUpdates[0]);
        Assert.Equal(113.31, UpdateData.updates["DELIVERY"].allCostUpdates[1], 2);
        Assert.True(UpdateData.updates.ContainsKey("FLOOR4"));
        Assert.Equal("150.00", Text("Canvas/HUD/Coins"));
        Assert.Equal("LEVEL 1", Text("Canvas/HUD/Level/Text"));
        Assert.Equal("150", Text("Canvas/Floors/Floor0/EmptyFloor/ButtonBuy/Cost"));
        Assert.Equal("Level 2", Text("Canvas/Floors/Floor1/EmptyFloor/Lock/RequestLevel"));
        Assert.False(Shown("Canvas/Floors/Floor0/EmptyFloor/Lock"));
        Assert.True(Shown("Canvas/Tutorial/Welcome"));
    }

    [Fact]
    public void BuyingAFloorOpensItAndShowsTheNext()
    {
        Start();
        Tap("Canvas/Tutorial/Welcome/Button");

        // Buying floor 0 spends all 150 starting coins and opens the PRO product chooser.
        Tap("Canvas/Floors/Floor0/EmptyFloor/ButtonBuy");
        Assert.Equal(0, Coins);
        Assert.True(Shown("Canvas/Panels/ChooseProductPRO"));
        Assert.NotEqual("", Text("Canvas/Panels/ChooseProductPRO/Slot0/Profit"));
        Assert.EndsWith("s", Text("Canvas/Panels/ChooseProductPRO/Slot0/Time"));
        // The Slot2 sprite is read before the tap so it can be matched against the floor's
        // spriteProduct once Done opens the floor.
        Sprite chosen = Find("Canvas/Panels/ChooseProductPRO/Slot2").GetComponent<UnityEngine.UI.Image>().sprite;
        Tap("Canvas/Panels/ChooseProductPRO/Slot2");
        Tap("Canvas/Panels/ChooseProductPRO/ButtonDone");

        Assert.False(Shown("Canvas/Floors/Floor0/EmptyFloor"));
        Assert.True(Find("Canvas/Floors/Floor0/FLOOR0").GetComponent<WorkerMachineryBehavior>().enabled);
        Assert.Same(chosen, Find("Canvas/Floors/Floor0/FLOOR0").GetComponent<WorkerMachineryBehavior>().spriteProduct);
        // Opening saves OpenFloors as 1, shows Floor1 but not Floor2, and moves the tutorial on to
        // WaitWorkerThrowFirstItem.
        Assert.Equal(1, GameManager.GM.openFloors);
        Assert.Equal(1, PlayerPrefs.GetInt("OpenFloors"));
        Assert.True(Shown("Canvas/Floors/Floor1"));
        Assert.False(Shown("Canvas/Floors/Floor2"));
        Assert.True(Shown("Canvas/Tutorial/WaitWorkerThrowFirstItem"));
    }
}
