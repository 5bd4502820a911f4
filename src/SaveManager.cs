using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps the game in PlayerPrefs: Save after every change and at quit, LoadSave once at start,
/// which also offers the offline earnings.
/// </summary>
public class SaveManager : MonoBehaviour {
    public static SaveManager SM;

    /// <summary>
    /// Each floor's worker machinery and empty-floor cover, by floor index; UpdateData.BasicInit
    /// fills them.
    /// </summary>
    public List<Transform> workersMachinery = new List<Transform>();
    public List<Transform> emptyFloors = new List<Transform>();

    public TimeSpan timeDifference;

    void OnApplicationQuit() {
        Save();
    }

    /// <summary>
    /// Doubles are kept as invariant text; the quit time is rewritten on every save and at quit.
    /// </summary>
    public void Save() {
        PlayerPrefs.SetInt("TimeBoostOffline", TimeBoostOffline.totalSecons);
        PlayerPrefs.SetString("Coins", GameManager.GM.coins.ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.SetInt("OpenFloors", GameManager.GM.openFloors);
        foreach(var update in UpdateData.updates) {
            PlayerPrefs.SetInt("Update" + update.Key, update.Value.currentUpdate);
        }
        PlayerPrefs.SetInt("Lvl", Lvl.LV.currentLvl);
        PlayerPrefs.SetString("Exp", Lvl.LV.currentExp.ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.SetString("OfflineEarningsOneSecond", GameManager.GM.offlineEarningsOneSecond.ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.SetString("QuitTime", DateTime.Now.ToBinary().ToString());
    }

    /// <summary>
    /// With no save the scene's values stay; the floors, offline earnings and HUD are set up
    /// either way.
    /// </summary>
    public void LoadSave() {
        if(PlayerPrefs.HasKey("Coins")) {
            GameManager.GM.coins = double.Parse(PlayerPrefs.GetString("Coins"), CultureInfo.InvariantCulture);
            foreach(var update in UpdateData.updates) {
                update.Value.currentUpdate = PlayerPrefs.GetInt("Update" + update.Key);
            }
            GameManager.GM.offlineEarningsOneSecond = double.Parse(PlayerPrefs.GetString("OfflineEarningsOneSecond"), CultureInfo.InvariantCulture);
            GameManager.GM.openFloors = PlayerPrefs.GetInt("OpenFloors");

            // Floors are bought in order, so entry i of the saved product indexes is floor i's.
            string[] products = PlayerPrefs.GetString("Products").Split(',');
            for(int i = 0; i < GameManager.GM.openFloors; i++) {
                Sprite product = UpdateData.UD.products[int.Parse(products[i])];
                workersMachinery[i].GetComponent<WorkerMachineryBehavior>().spriteProduct = product;
                workersMachinery[i].GetComponent<WorkerMachineryBehavior>().enabled = true;
                emptyFloors[i].gameObject.SetActive(false);
                UpdateData.UD.localProducts.Remove(product);
            }
            UpdateData.UD.specialListForChoicesProducts = UpdateData.UD.localProducts.ToList();
        }

        UISetFloors.UIF.ChangeUIFloors();
        // After the floors are set, so only shown floors open their ad areas; with no save it
        // gets level 0 and exp 0.
        Lvl.LV.LoadDataLvl(PlayerPrefs.GetInt("Lvl"), double.Parse(PlayerPrefs.GetString("Exp", "0"), CultureInfo.InvariantCulture));
        SetupOfflineEarnings();

        // Time away is capped at OfflineTime; the panel opens from Tutorial.Start once the
        // tutorial is finished.
        double offlineCoins = Math.Min(timeDifference.TotalSeconds, GameManager.GM.OfflineTime) * GameManager.GM.offlineEarningsOneSecond;
        if(offlineCoins > 0) {
            UIGetBonusCoins panel = GameManager.GM.panelOfflineEarnings.GetComponent<UIGetBonusCoins>();
            panel.freeCoins = offlineCoins;
            panel.adsCoins = offlineCoins * 3;
            panel.freeButton.text = NumberSystem.Output(panel.freeCoins);
            panel.adsButton.text = NumberSystem.Output(panel.adsCoins);
            Tutorial.T.openPanelEarnings = true;
        }

        Income.I.OutputProcessing();
    }

    /// <summary>
    /// Works out the time away since QuitTime and carries over the saved boost seconds.
    /// </summary>
    void SetupOfflineEarnings() {
        string savedQuitTime = PlayerPrefs.GetString("QuitTime");

        // With no saved quit time, the current time is used, so the time away is about zero.
        if(savedQuitTime == string.Empty) {
            savedQuitTime = DateTime.Now.ToBinary().ToString();
        }

        long binaryQuitTime;
        long.TryParse(savedQuitTime, out binaryQuitTime);
        DateTime quitTime = DateTime.FromBinary(binaryQuitTime);

        timeDifference = DateTime.Now - quitTime;
        TimeBoostOffline.In.timeDifference = timeDifference;

        TimeBoostOffline.closedSeconds = PlayerPrefs.GetInt("TimeBoostOffline");
        if(TimeBoostOffline.closedSeconds > 0) {
            // Any remaining boost sets OfflineTime to 1200.
            GameManager.GM.OfflineTime = 1200;
        }
    }
}
