/*
 * Keeps a share reward amount, shows it in a panel five seconds after sharing, and credits it as
 * coins when the player claims it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareReward : MonoBehaviour
{
    [SerializeField] private GameObject rewardPanel;
    [SerializeField] private Text rewardText;

    private double shareReward;

    public void ShowRewardPanelWithDelay(double shareReward)
    {
        this.shareReward = shareReward;
        // ShowRewardPanel is invoked by its name as a string, so the method must keep that name.
        Invoke("ShowRewardPanel", 5f);
    }

    private void ShowRewardPanel()
    {
        rewardPanel.SetActive(true);
        rewardText.text = NumberSystem.Output(shareReward);
    }

    public void OnClick_GetReward()
    {        
        PlayerPrefs.SetInt("SharedBefore", 1);
        Income.I.ChangeCoins(shareReward);

        SoundManager.Instance.PlaySound(Sounds.GetCoinsReward);
        AnalyticsManager.In.SendEvent(AnalyticsEvent.Shared);
    }
}
