/*
 * Runs one truck delivery trip as a coroutine. CarArrivalTime calls InvokeMove when its countdown
 * ends and disables itself. Move drives to pointLeft, waits for any profit, starts GameManager's
 * SpawnBoxesToCar and waits until tookAllBoxesCar is set, then drives to pointRight. At the end
 * the truck jumps back to where it started, the boosted cargo is paid out as coins and experience,
 * and the per-second earnings rate is recomputed from the trip's duration. It then spawns a coin
 * popup, resets the percent bar and re-enables CarArrivalTime for the next trip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CarBehavior : MonoBehaviour
{
    public float carSpeedMove, testDistantion;
    public Transform pointLeft, pointRight;
    Vector3 startPoint;
    public CarArrivalTime carArrivalTime;
    Animator carAnimation;

    public double currentMaxProfitCar = 0;
    public Image barPercentProfit;
    public Text textPercent;
    public Sprite coinsSprite;

    /// <summary>
    /// Seconds since the last payout, accumulated in Update and reset at each trip end.
    /// </summary>
    float time = 0;

    int currentPercent;
    Coroutine returnColor;

    private void Awake()
    {
        carAnimation = GetComponent<Animator>();
    }

    public void InvokeMove()
    {
        // startPoint is where the truck reappears after the trip.
        startPoint = transform.localPosition;
        StartCoroutine(Move());
    }

    IEnumerator Move()
    {
        carAnimation.enabled = false;
        // The truck always moves along its own right axis; the x component of the direction to the
        // target is recorded here.
        int rightDirSignX = (int)(transform.localPosition - pointLeft.localPosition).normalized.x;
        // The loop ends once within testDistantion of the point, or as soon as the direction's x
        // component no longer matches the recorded value; the truck is then snapped onto the
        // point.
        while ((transform.localPosition - pointLeft.localPosition).magnitude > testDistantion)
        {
            if ((transform.localPosition - pointLeft.localPosition).normalized.x != rightDirSignX)
                break;

            transform.Translate(Vector3.right * carSpeedMove * GameManager.GM.speedBoost * Time.deltaTime * GameManager.GM.speedUpClickCar);
            yield return new WaitForSeconds(0.001f);
        }
        transform.localPosition = pointLeft.localPosition;
        carAnimation.enabled = false;

        while (GameManager.GM.allProfit == 0)
        {
            yield return new WaitForSeconds(0.01f);
        }

        // Capacity is the cost entry for the current DELIVERY upgrade level; a tenth of it is
        // passed to SpawnBoxesToCar.
        currentMaxProfitCar = UpdateData.updates["DELIVERY"].allCostUpdates[UpdateData.updates["DELIVERY"].currentUpdate];

        GameManager.GM.StartCoroutine("SpawnBoxesToCar", currentMaxProfitCar / 10);

        while (!GameManager.GM.tookAllBoxesCar)
        {
            yield return new WaitForSeconds(0.01f);
        }

        transform.localScale = Vector3.one;
        // Clearing the flag matters: otherwise the next trip would skip the loading wait.
        GameManager.GM.tookAllBoxesCar = false;
        carAnimation.enabled = true;

        int rightDirSignXBack = (int)(transform.localPosition - pointRight.localPosition).normalized.x;
        while ((transform.localPosition - pointRight.localPosition).magnitude > testDistantion)
        {

            if ((transform.localPosition - pointRight.localPosition).normalized.x != rightDirSignXBack)
                break;

            transform.Translate(Vector3.right * carSpeedMove * GameManager.GM.speedBoost * Time.deltaTime * GameManager.GM.speedUpClickCar);
            yield return new WaitForSeconds(0.001f);
        }

        transform.localPosition = startPoint;

        // Multiplies GameManager's stored cargo value in place.
        GameManager.GM.profitInCar *= GameManager.GM.profitBoost;

        double profit = GameManager.GM.profitInCar;

        // apply permanent boosters boost
        if (Shop.ShopManager.Instance.PermanentBoostersPurchased)
            profit *= 2;
        
        // E.g. a profit of 600 over 60 seconds at timeScale 1 gives 10 coins per second, which
        // Drone uses for its reward.
        GameManager.GM.offlineEarningsOneSecond = profit * Time.timeScale / time;
        time = 0;

        // No experience is granted while the level-up bonus panel is showing.
        if(!Lvl.LV.panelBonusLvlUp.activeInHierarchy)
            Lvl.LV.IncreaseExpLvl(profit);
        
        Income.I.ChangeCoins(profit);

        GameObject boxToCar = Instantiate(GameManager.GM.prefabBoxToCar, GameManager.GM.parentForSpawnBoxToCar);
        // Set before the popup's Start runs, so it skips the sliding box and goes straight to the
        // coin animation.
        boxToCar.GetComponent<BoxMoveToCar>().rightMoveEnableBox = false;
        boxToCar.GetComponent<BoxMoveToCar>().imageCoin.sprite = coinsSprite;
        boxToCar.GetComponent<BoxMoveToCar>().textIncome.text = "+" + NumberSystem.Output(profit);
        boxToCar.transform.localPosition = new Vector2(110, -50);

        currentPercent = 0;
        // With currentPercent just zeroed, passing 0 only refreshes the text and fill.
        ChangeBarProfit(0);
        GameManager.GM.currentAmountProfitCar.text = "0";
        carArrivalTime.enabled = true;
    }

    private void Update()
    {
        time += Time.deltaTime;
    }

    public void ChangeBarProfit(int percent)
    {
        // Adds to the running total: three calls with 10 show "30%" and a fill of 0.3.
        currentPercent += percent;
        textPercent.text = currentPercent + "%";
        barPercentProfit.fillAmount = currentPercent  * 0.01f;
    }

    public void UpSpeedTookBoxesToCar()
    {
        if (!Tutorial.T.finished)
            if (Tutorial.T.currentStep == Tutorial.Step.ClickTruck)
                Tutorial.T.CheckFinishStep();

        SoundManager.Instance.PlaySound(Sounds.LoadBoxesToTruck);

        // Stops the previous fade so only one coroutine writes the color.
        if (returnColor != null)
            StopCoroutine(returnColor);
        GetComponent<Image>().color = Color.red;
        returnColor = StartCoroutine(ReturnColor());
        // Truck and box movement run 4× faster for 2 s after the last tap.
        GameManager.GM.speedUpClickCar = 4;
        // Cancels every pending Invoke on this component, including an earlier ReturnSpeed, so
        // each tap restarts the 2 s window.
        CancelInvoke();
        Invoke("ReturnSpeed", 2f);
    }

    void ReturnSpeed()
    {
        GameManager.GM.speedUpClickCar = 1;
    }

    IEnumerator ReturnColor()
    {
        while (GetComponent<Image>().color != Color.white)
        {
            // Each frame moves the color a fraction of 4·deltaTime of the remaining way to white.
            GetComponent<Image>().color = Color.Lerp(GetComponent<Image>().color , Color.white, Time.deltaTime * 4f);
            yield return new WaitForSeconds(0.001f);
        }
    }
}
