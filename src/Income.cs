using UnityEngine;
using UnityEngine.UI;

public class Income : MonoBehaviour
{
    public Text textCoins;
    public static Income I;

    /// <summary>
    /// Updates the total, display and save in one call.
    /// </summary>
    public void ChangeCoins(double coins)
    {
        GameManager.GM.coins += coins;
        OutputProcessing();
        SaveManager.SM.Save();

        // Coins added in the first three seconds after the scene loads, and coins spent, are not
        // counted as Earned.
        if (Time.timeSinceLevelLoad > 3 && coins > 0)
            Statistics.StatisticsManager.Instance.Increase("Earned", coins);
    }

    public void OutputProcessing()
    {
        textCoins.text = NumberSystem.OutputTwoNumbers(GameManager.GM.coins);

        StatisticsScreen.In.UpdateData();

        UpdateData.UD.CheckAvailableUpdate();
    }

}
