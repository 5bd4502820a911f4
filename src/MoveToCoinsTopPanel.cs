using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The reward panel: credits a reward as it opens and shows the amount.
/// </summary>
public class MoveToCoinsTopPanel : MonoBehaviour
{
    public Text textCoins;

    public void OpenRewardPanel(double coins)
    {
        gameObject.SetActive(true);
        textCoins.text = "+" + NumberSystem.Output(coins);
        Income.I.ChangeCoins(coins);
        SoundManager.Instance.PlaySound(Sounds.GetCoinsReward);
        Effects.In.PlayCoinEffect();
    }
}
