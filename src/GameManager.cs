/*
 * Connects the scene's managers and moves earned profit into the delivery car. Awake copies this
 * object's component references into static fields on the other classes so they can reach each
 * other, then starts sound, schedules a statistics refresh and runs the UpdateData setup.
 * FinishSetuByFloor counts an opened floor, moves the tutorial on, saves, may show the rating
 * panel and redraws the floor UI. The SpawnBoxesToCar coroutine drains allProfit into the car one
 * box at a time, updating both profit labels and the car's bar. It sets tookAllBoxesCar when done,
 * and across trips it counts full loads in amountTruckFull.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using UnityEngine.SceneManagement;
using Shop;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other classes reach this manager through GameManager.GM.
    /// </summary>
    public static GameManager GM;

    [HideInInspector]
    public Transform liftForAllBoxes;
    [HideInInspector]
    public GameObject panelOfflineEarnings;
    public GameObject prefabWorker;
    public GameObject prefabProduct;
    public GameObject prefabBoxToCar;
    public double coins;
    public double offlineEarningsOneSecond;
    [HideInInspector]
    public int currentAmountFloors;
    public double allProfit;
    public Text currentAmountProfit;
    public int openFloors;
    [HideInInspector]
    public UIUpdateBehavior uiUpdateBehavior;
    public SoundManager soundManager;
    public float speedBoost;
    public float profitBoost;
    [HideInInspector]
    public Transform rootFloors;

    public Sprite carForInicUpdatePanel;

    public MoveToCoinsTopPanel rewardPanel;
    public Image pressedUpgradeButton;
    public Sprite basicSpriteHudUpgrade;
    public Sprite basicPressedSpriteHudUpgrade;
    public Sprite notCoinsSpriteHudUpgrade;
    public Sprite pressedNotCoinsSpriteHudUpgrade;

    public RectTransform canvas;
    public RuntimeAnimatorController setAnimatorWorker;
    public Tutorial tutorial;
    public RateMe rateMeScript;
    public UISetFloors uiSetFloorsScript;
    public Lvl lvScript;
    public float carArrivalTime;
    public Transform parentForSpawnBoxToCar;
    public bool tookAllBoxesCar;
    public Transform car;
    public int speedUpClickCar;
    /// <summary>
    /// Elapsed-time counter shared by both waiting loops in SpawnBoxesToCar; it is reset to 0
    /// before each wait.
    /// </summary>
    private float time;

    public GameObject panelChooseItem;
    public GameObject panelChooseItemPRO;
    public short maxPrestige;
    public Sprite ImageByFloorButtonActive;
    public Sprite ImageByFloorButtonInActive;
    public Text currentAmountProfitCar;
    public GameObject panelDron;

    /// <summary>
    /// Base pause in seconds between boxes, divided by speedUpClickCar. For example, 1 / 2 gives a
    /// 0.5 second pause.
    /// </summary>
    private float timeDelay = 1;

    [HideInInspector]
    public bool UseBoosterBasketball;
    [HideInInspector]
    public bool UseBoosterGold;
    [HideInInspector]
    public bool UseBoosterMonster;

    public Sprite spriteFrenzy;
    public Sprite spriteBasketball;
    public Sprite spriteMonster;
    public Sprite spriteGold;

    public List<Sprite> GoldProducts;

    public Sprite prestigeSpriteHudUpgrade;
    public Sprite pressedPrestigeSpriteHudUpgrade;
    public GameObject panelPrestige;
    public ShopManager shopManager;
    public RewardPrestigePanel rewardPrestigePanel;
    public StatisticsScreen statisticsScreen;

    public int OfflineTime = 600;

    public TimeBoostOffline timeBoostOffline;
    public UIManager uiManager;
    public BoostersManager boostersManager;
    public UpgradeCarHelper upgradeCarHelper;

     public bool ChooseItemPanelPRO;
     /// <summary>
     /// Raw profit loaded during the current trip. It is reset when SpawnBoxesToCar starts and is
     /// shown multiplied by profitBoost.
     /// </summary>
     public double profitInCar;

    private string textRewarOneBox;
    /// <summary>
    /// Counts trips in a row that filled all ten boxes. A trip that runs out of profit resets it to
    /// 0, and at 5 the upgrade-car hint finger appears.
    /// </summary>
    public int amountTruckFull;


    /// <summary>
    /// The static fields are filled before SoundManager initialisation and SetupInit run, so code
    /// reached from those calls, and from other scripts' Start, can use them.
    /// </summary>
    private void Awake()
    {
        GM = this;
        TimeBoostOffline.In = timeBoostOffline;
        UpdateData.UD = GetComponent<UpdateData>();
        SaveManager.SM = GetComponent<SaveManager>();
        // Income is taken from this object's first child, not from this object.
        Income.I = transform.GetChild(0).GetComponent<Income>();
        UIUpdateBehavior.UB = uiUpdateBehavior;

        SoundManager.Instance = soundManager;
        SoundManager.Instance.Inicialization();

        Tutorial.T = tutorial;
        RateMe.RM = rateMeScript;
        UISetFloors.UIF = uiSetFloorsScript;
        Lvl.LV = lvScript;
        ShopManager.Instance = shopManager;
        UIManager.In = uiManager;
        StatisticsScreen.In = statisticsScreen;
        BoostersManager.In = boostersManager;

        // UpdateData is called by name half a second from now, so the statistics screen fills in
        // after setup.
        StatisticsScreen.In.Invoke("UpdateData", 0.5f);

        GetComponent<UpdateData>().SetupInit();
    }

    /// <summary>
    /// Called when a floor has been built. It saves after the count and tutorial step change, so
    /// both are stored.
    /// </summary>
    public void FinishSetuByFloor()
    {
        openFloors++;

        if(!Tutorial.T.finished && Tutorial.T.currentStep == Tutorial.Step.ByFloor)
            Tutorial.T.CheckFinishStep();

        SaveManager.SM.Save();

        // The rating panel is offered only until the rate button has been pressed, and only on odd
        // counts from 3 up: 3, 5, 7, but not 4.
        if (!RateMe.RM.IsRateButtonPressedBefore() && openFloors >= 3 && openFloors % 2 != 0)
            RateMe.RM.ShowRatePanel();

        UISetFloors.UIF.ChangeUIFloors();
    }

    /// <summary>
    /// Sends at most ten boxes, each worth rewardOneBox and each adding 10 to the car bar. For
    /// example, with allProfit 25 and rewardOneBox 10, two full boxes leave 5, and the third pass
    /// sends that 5 as the last box and stops.
    /// </summary>
    public IEnumerator SpawnBoxesToCar(double rewardOneBox)
    {
        profitInCar = 0;
       for(int i =0; i< 10;++i)
        {
            // True when the remainder is no more than one box, including exact equality (10 - 10 =
            // 0). The whole remainder then goes as a final partial box.
            if(allProfit - rewardOneBox <=0)
            {
                amountTruckFull = 0;
                textRewarOneBox = NumberSystem.Output(allProfit * profitBoost);
                var box = Instantiate(prefabBoxToCar, parentForSpawnBoxToCar).GetComponent<BoxMoveToCar>();
                box.textIncome.text = "+" + textRewarOneBox;
                // This box's share of the car's capacity in percent. The cast to int drops the
                // fraction before it is passed to the bar.
                double sendPercent = (allProfit) / car.GetComponent<CarBehavior>().currentMaxProfitCar * 100;
                profitInCar += allProfit;
                currentAmountProfitCar.text = NumberSystem.Output(profitInCar * profitBoost);
                allProfit = 0;
                currentAmountProfit.text = "0";
                car.GetComponent<CarBehavior>().ChangeBarProfit((int) sendPercent);
                time = 0;
                // Waits about timeDelay / speedUpClickCar seconds, adding each frame's deltaTime
                // until the total is reached.
                while (time < (timeDelay / speedUpClickCar))
                {
                    time += Time.deltaTime;
                    yield return new WaitForSeconds(0.001f);
                }
                // Leaving here skips the full-truck count below, and amountTruckFull has already
                // been reset.
                break;
            }

            textRewarOneBox = NumberSystem.Output(rewardOneBox * profitBoost);
            var boxToCar = Instantiate(prefabBoxToCar, parentForSpawnBoxToCar).GetComponent<BoxMoveToCar>();
            boxToCar.textIncome.text = "+" + textRewarOneBox;
            profitInCar += rewardOneBox;
            currentAmountProfitCar.text = NumberSystem.Output(profitInCar * profitBoost);
            allProfit -= rewardOneBox;
            currentAmountProfit.text = NumberSystem.Output(allProfit);
            car.GetComponent<CarBehavior>().ChangeBarProfit(10);

            time = 0;
            while (time < (timeDelay / speedUpClickCar))
            {
                time += Time.deltaTime;
                yield return new WaitForSeconds(0.001f);
            }
            // i == 9 means all ten full boxes went out without the profit running short.
            if (i == 9)
            {
                
                amountTruckFull++;
                if(amountTruckFull>=5)
                {
                    upgradeCarHelper.ActivateFinger();
                }
            }
        }
        // Reached after a full load and after a partial one alike.
        tookAllBoxesCar = true;
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
