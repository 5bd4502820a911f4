using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the current profit and offline multipliers, the worker speed and the income per second.
/// </summary>
public class StatisticsScreen : MonoBehaviour
{
    public static StatisticsScreen In;

    public Text profitText;
    public Text speedWorkersText;
    public Text offlineCoinText;
    public Text incomeText;

    private int profit = 1;
    private int speedWorkers = 100;
    private int offlineCoin = 1;

    public void ChangeProfit(int multiplier)
    {
        profit = multiplier;
        UpdateData();
    }

    /// <summary>
    /// Adds to the worker speed percent, which starts at 100.
    /// </summary>
    public void ChangeSpeedWorkers(int percent)
    {
        speedWorkers += percent;
        UpdateData();
    }

    public void ChangeOfflineCoin(int multiplier)
    {
        offlineCoin = multiplier;
        UpdateData();
    }

    public void UpdateData()
    {
        profitText.text = "x" + profit;
        speedWorkersText.text = speedWorkers + "%";
        offlineCoinText.text = "x" + offlineCoin;
        incomeText.text = NumberSystem.Output(GameManager.GM.offlineEarningsOneSecond);
    }
}
