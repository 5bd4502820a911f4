using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bonus panel (level-up or offline earnings): free coins, or three times as many by video
/// through AdsManager.
/// </summary>
public class UIGetBonusCoins : MonoBehaviour
{
    public Text freeButton;
    public Text adsButton;
    public double freeCoins;
    public double adsCoins;

    public void OnClick_Collect()
    {
        GameManager.GM.rewardPanel.OpenRewardPanel(freeCoins);
        gameObject.SetActive(false);
    }
}
