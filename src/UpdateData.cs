/*
 * Builds, at setup, the static upgrade table the rest of the game reads. It holds one Update for
 * the delivery and one per floor, keyed "DELIVERY" and "FLOOR<i>". Each entry has a per-level
 * price array, and floor entries also hold per-level worker counts and per-worker profits.
 * SetupInit must run once GameManager's floor hierarchy exists and before UIUpdateBehavior.Start
 * reads the table, and it finishes by loading the save. Profits saved from the product panel
 * replace the default profit tables. CheckAvailableUpdate re-tints every upgrade button and floor
 * purchase button against the current coins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UpdateData : MonoBehaviour
{

    #region VARIABLES CLASS UPDATES

    public static UpdateData UD;
    /// <summary>
    ///  ЧТОБЫ ОТСЛЕДИТЬ КЛИК ПО БУСТЕРУ ДОСТАВКИ ИУЛУЧШЫ 1-Й ТЕЛЕЖ
    /// </summary>
    [HideInInspector]
    public Button GlowClock;
    private List<Button> GlowWorkers = new List<Button>();
    /// <summary>
    /// CHECKGREENBYFLOOR
    /// </summary>
    public List<Button> byFloors = new List<Button>();
    public List<double> costsFloors;
    public List<double> profitsFloors;
    public int adsFloorDivider = 3;
    public int openFloorEachAmountLvl;
    /// <summary>
    /// MASKSPRITES
    /// </summary>
    public List<Sprite> products;
    [HideInInspector]
    public List<Sprite> specialListForChoicesProducts;
    [HideInInspector]
    public List<Sprite> localProducts;
    public List<Sprite> workers;
    /// <summary>
    /// Worker count per level for the first 29 levels; SetupInit appends the rest, leaving exactly
    /// one entry for each of the 100 levels.
    /// </summary>
    public List<double> amountSpawntWorkers = new List<double>
    {
        1,
        2,   2,
        3,   3,   3,
        4,   4,   4,   4,
        5,   5,   5,   5,   5,
        6,   6,   6,   6,   6,   6,
        7,   7,   7,   7,   7,   7,   7,   7,
    };

    /// <summary>
    /// Entry k-1 is the first level at which the worker count is k; four workers, for example,
    /// start at level 6. UIUpdateBehavior uses this for its worker progress bar.
    /// </summary>
    public int[] findIndexForSliderSpawnWorkes = new int[15]
    {   0,
        1,   3,
        6,   10,   15,
        21,   29,   39,   49,
        59,   69,   79,   89,   99
    };

    /// <summary>
    /// COUNT LVLS WORKER
    /// </summary>
    int maxUpdateLvlWorkers = 100;

    public int multiplierNewAddWorker;
    /// <summary>
    /// Per-floor arrays of profit per worker at each level. Floor entries hold these same arrays,
    /// so rewriting them changes the live data.
    /// </summary>
    private List<double[]> profitOneWorkers = new List<double[]>();

    #endregion

    protected SpriteState spriteState = new SpriteState();

    private void BasicInit()
    {
        //DO COPY
        localProducts = products.ToList(); specialListForChoicesProducts = products.ToList();
        GameManager.GM.currentAmountFloors = GameManager.GM.rootFloors.childCount;
        // Every floor is expected to share the first floor's child layout: its machinery is the
        // third-from-last child and its empty-floor cover the second-from-last.
        int childIndexLastFloor = GameManager.GM.rootFloors.GetChild(0).childCount - 1;
        int amountLvl = 0;
        for (int i = 0; i < GameManager.GM.currentAmountFloors; i++)
        {
            SaveManager.SM.workersMachinery.Add(GameManager.GM.rootFloors.GetChild(i).GetChild(childIndexLastFloor-2));
            SaveManager.SM.emptyFloors.Add(GameManager.GM.rootFloors.GetChild(i).GetChild(childIndexLastFloor-1));
            SaveManager.SM.emptyFloors[i].GetComponent<InicCostEmptyFloor>().requestLvlForOpenFloor.text = "Level " + amountLvl;
            // Unlock labels read Level 0, Level N, Level 2N and so on, where N is
            // openFloorEachAmountLvl.
            amountLvl += openFloorEachAmountLvl;
        }

        for (int i = 0; i < GameManager.GM.currentAmountFloors; i++)
        {
            GlowWorkers.Add(SaveManager.SM.workersMachinery[i].GetComponent<Button>());
            // Together with the add after the loop, this gives byFloors exactly one buy button per
            // floor, in floor order.
            if (i + 1 < GameManager.GM.currentAmountFloors)
                byFloors.Add(SaveManager.SM.emptyFloors[i].transform.GetChild(1).GetComponent<Button>());
        }

        byFloors.Add(SaveManager.SM.emptyFloors[GameManager.GM.currentAmountFloors - 1].transform.GetChild(1).GetComponent<Button>());
        
        // Costs floors
        int origin_price = 150;
        costsFloors.Add(origin_price);
        for(int i = 1; i< GameManager.GM.currentAmountFloors; i++)
        {
            // Each floor costs ten times the previous one plus 15·10^(i+1), which gives 150, 3000,
            // 45000 and so on.
            costsFloors.Add((costsFloors[i-1] * 10) + (15 * Mathf.Pow(10, i + 1)));
        }
    }
    #region STARTSHIELD PUBLIC
    public void SetupInit()
    {
        BasicInit();

        //PARAMETRS ALGORITM COSTS UPDATES FOR FLOORS
        int maxCountLvlDelivery = 999;
        double[] allCostUpdateDelivery = new double[maxCountLvlDelivery];
        allCostUpdateDelivery[0] = 90;
        for (int i = 1; i < maxCountLvlDelivery; i++)
        {
            // Delivery prices grow 25.9% per level: 90, 113.31, 142.66 and so on.
            allCostUpdateDelivery[i] = allCostUpdateDelivery[i - 1] * 1.259;
        }
        Update updateDelivery = new Update()
        {
            currentUpdate = 0,
            maxUpdate = maxCountLvlDelivery - 1,
            allCostUpdates = allCostUpdateDelivery,
            button = GlowClock

        };

        updates.Add("DELIVERY", updateDelivery);

        //INIT all updates data
        List<double[]> allCostsAllFloor = new List<double[]>();
        // Base upgrade price per floor is 30 for floor 0; each later floor takes 30·10^i plus ten
        // times the previous floor's base, giving 30, 600, 9000.
        List<double> firstProfit = new List<double>() { 30 };
        // Base profit per worker is 15·10^i, giving 15, 150, 1500.
        List<double> firstProfitForProfits = new List<double>() { 15 };

        for(int i = 0; i < GameManager.GM.currentAmountFloors; i++)
        {
            if(i > 0)
            {
                firstProfit.Add((firstProfit[0] * Math.Pow(10, i)) + (firstProfit[i - 1] * 10));
                firstProfitForProfits.Add((firstProfitForProfits[0] * Math.Pow(10, i)));
            }

            allCostsAllFloor.Add(new double[maxUpdateLvlWorkers]);
            profitOneWorkers.Add(new double[maxUpdateLvlWorkers]);
            for (int j = 0; j < maxUpdateLvlWorkers; j++)
            {
               
                //ДЛЯ ПЕРВОГО ПОЛА РАЗВИТИЕ ВОРКЕРОВ
                if(i == 0 && j >= 30)
                {
                   // Runs only during the first floor's pass: levels 30 to 99 append counts 8 to
                   // 14, rising by one every ten levels.
                   amountSpawntWorkers.Add(5 + j/10);
                }

                

                // Prices rise linearly by the floor's base, so floor 0 costs 30, 60, 90. Profit
                // per worker rises by a quarter of its base each level: 15, 18.75, 22.5.
                if (j == 0)
                {
                    allCostsAllFloor[i][j] = firstProfit[i];
                    profitOneWorkers[i][j] = firstProfitForProfits[i];
                }
                else
                {
                    allCostsAllFloor[i][j] = allCostsAllFloor[i][j - 1] + firstProfit[i];
                    profitOneWorkers[i][j] = profitOneWorkers[i][j - 1] + (firstProfitForProfits[i] * 0.25f);
                }
            }
        }
        // This last entry brings the table to 100 values, matching maxUpdate 99.
        amountSpawntWorkers.Add(15);
        
        Update[] floorUpdates = new Update[GameManager.GM.currentAmountFloors];
        for(int i = 0; i < GameManager.GM.currentAmountFloors; i++)
        {
            // ToArray gives each floor its own copy of the worker-count table, while the profit
            // row is the profitOneWorkers array itself.
            floorUpdates[i] = new Update()
            {
                indexUpdate = i,
                currentUpdate = 0,
                maxUpdate = maxUpdateLvlWorkers - 1,
                allCostUpdates = allCostsAllFloor[i],
                data = new List<double[]>() { amountSpawntWorkers.ToArray(), profitOneWorkers[i] },
                prestige = PlayerPrefs.GetInt("Prestige" + i),
                button = GlowWorkers[i]
            };
            updates.Add("FLOOR" + i, floorUpdates[i]);
            // Renaming the button to its key lets the UIUpdateBehavior on that button find its
            // entry by name.
            GlowWorkers[i].name = "FLOOR" + i;
        }

        //READ PROFIT DATA
        if(GameManager.GM.ChooseItemPanelPRO)
            ReWriteAllProfitUpdateData();

        SaveManager.SM.LoadSave();
    }

    public void ReWriteAllProfitUpdateData()
    {
        // CHANGE PROFIT OBJECT
        for (int i = 0; i < GameManager.GM.currentAmountFloors; i++)
        {
            // Stops at the first floor with no saved profit, so every floor after it keeps its
            // defaults even if it has a saved value.
            if (PlayerPrefs.GetString("Profit" + i) == string.Empty)
            {
                break;
            }

            double currentProfit;
            // A value that fails to parse leaves currentProfit at 0.
            double.TryParse(PlayerPrefs.GetString("Profit" + i), out currentProfit);

            for (int j = 0; j < maxUpdateLvlWorkers; j++)
            {
                if (j == 0)
                {
                    profitOneWorkers[i][j] = currentProfit;
                }
                else
                {
                    // Uses the same quarter-step growth as the defaults, starting from the saved
                    // base.
                    profitOneWorkers[i][j] = profitOneWorkers[i][j - 1] + (currentProfit * 0.25f);
                }
            }
        }

        // CHANGE CURRENT DATA
        for (int i = 0; i < GameManager.GM.currentAmountFloors; i++)
        {
            if (PlayerPrefs.GetString("Profit" + i) == string.Empty)
                break;
            updates["FLOOR" + i].data[1] = profitOneWorkers[i];
        }
    }

    public void ReWriteCurrentProfitUpdateData(int indexUpdateData, double newBasicProfit)
    {
        // Saved as text because PlayerPrefs offers no double setter; ReWriteAllProfitUpdateData
        // parses it back.
        PlayerPrefs.SetString("Profit" + indexUpdateData, newBasicProfit + string.Empty);
        double basicProfit = newBasicProfit;

        for (int i = 0; i < maxUpdateLvlWorkers; i++)
        {
            if (i == 0)
            {
                profitOneWorkers[indexUpdateData][i] = basicProfit;
            }
            else
            {
                // A base of 200 gives 200, 250, 300 and so on across the 100 levels.
                profitOneWorkers[indexUpdateData][i] = profitOneWorkers[indexUpdateData][i - 1] + (basicProfit * 0.25f);
            }
        }
        updates["FLOOR" + indexUpdateData].data[1] = profitOneWorkers[indexUpdateData];
    }

    public void CheckAvailableUpdate()
    {
        var tmpList = new List<string>(updates.Keys);

        foreach (var key in tmpList)
        {
            // Buttons in prestige mode keep their sprite, since UIUpdateBehavior owns that state.
            if (updates[key].button.GetComponent<Image>().sprite == GameManager.GM.prestigeSpriteHudUpgrade)
            {
                continue;
            }


            // active button upgrades
            if (updates[key].button.GetComponent<UIUpdateBehavior>().cost.text != "MAX" &&
                GameManager.GM.coins >= updates[key].button.GetComponent<UIUpdateBehavior>().currentCostUpdate)
            {
                //CHECK AVAILABLE UPGRADE FOR TUTORIAL BASIC UPGRADE FLOOR
                if (!Tutorial.T.finished && Tutorial.T.currentStep == Tutorial.Step.AvailableUpgradeFloor)
                {
                    // Being able to afford any upgrade advances the floor-upgrade tutorial step;
                    // the truck step needs the delivery upgrade.
                    Tutorial.T.LaunchStep();
                }
                //CHECK AVAILABLE UPGRADE FOR TUTORIAL COLLECT
                if (!Tutorial.T.finished && key == "DELIVERY" && Tutorial.T.currentStep == Tutorial.Step.AvailableUpgradeTruck)
                {
                    Tutorial.T.LaunchStep();
                }

                updates[key].button.GetComponent<Image>().sprite = GameManager.GM.basicSpriteHudUpgrade;
                spriteState.pressedSprite = GameManager.GM.basicPressedSpriteHudUpgrade;
                updates[key].button.spriteState = spriteState;
                updates[key].button.GetComponent<UIUpdateBehavior>().imageAvailableUpgrade.SetActive(true);
                continue;
            }
            
            // non active button upgrades
            updates[key].button.GetComponent<Image>().sprite = GameManager.GM.notCoinsSpriteHudUpgrade;
            spriteState.pressedSprite = GameManager.GM.pressedNotCoinsSpriteHudUpgrade;
            updates[key].button.spriteState = spriteState;
                updates[key].button.GetComponent<UIUpdateBehavior>().imageAvailableUpgrade.SetActive(false);

        }

        //BY FLOOR CHECK ENOUGH MONEY
        for(int i = 0; i < byFloors.Count; i++)
        {
            // Floors are checked in order until one is still locked by level. With N = 5 at level
            // 7, floors 0 and 1 are checked and the loop stops at floor 2.
            if (i * openFloorEachAmountLvl > Lvl.LV.currentLvl) break;
            bool check = GameManager.GM.coins >= costsFloors[i];
            byFloors[i].interactable = check;
            if (check)
            {
                byFloors[i].GetComponent<Image>().sprite = GameManager.GM.ImageByFloorButtonActive;
            }
            else
            {
                byFloors[i].GetComponent<Image>().sprite = GameManager.GM.ImageByFloorButtonInActive;
            }
        }
    }
    #endregion


    /// <summary>
    /// MAIN INIT CLASS UPDATE AND CLASS WITHOUT MONOBEHAVIOUR
    /// </summary>
    #region CLASSINIT
    public class Update
    {
        public int indexUpdate;
        //GENERAL
        public int currentUpdate, maxUpdate;
        public double[] allCostUpdates;

        // ПРИРОСТ ДЕНЕГ @Начисление@ минут доставки и количество РАБОТЯГ
        /// <summary>
        /// data[1] income every lvl; data[0] interval every lvl
        /// </summary>
        public List<double[]> data;
        /// <summary>
        /// PRESTIGE VARIABLES
        /// </summary>
        public int prestige;
        public Button button;

        /// <summary>
        /// updateLvl is an offset from the current level, so GetData(1) is the current per-worker
        /// profit and GetData(1, 1) the next. For floors, row 0 is the worker count and row 1 the
        /// per-worker profit.
        /// </summary>
        public double GetData(int indexData, int updateLvl = 0)
        {
            updateLvl += currentUpdate;
            return data[indexData][updateLvl];
        }
    }

    #endregion

    #region DICTIONARY UPDATES
    /// <summary>
    /// Filled by SetupInit; being static, it lets any script reach an entry by its key.
    /// </summary>
    public static Dictionary<string, Update> updates = new Dictionary<string, Update>();
    #endregion


    #region PRIVATE
    double PercentOfNumber(double number, int percent)
    {
        // Gives percent percent of number; 20 percent of 250 is 50.
        return (number * percent) / 100;
    }
    #endregion
}
