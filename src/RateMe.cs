using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks for a store rating until the rate button has been pressed once.
/// </summary>
public class RateMe : MonoBehaviour
{
    public static RateMe RM;

    public GameObject panel;
    public string storeUrl;

    public bool IsRateButtonPressedBefore()
    {
        return PlayerPrefs.GetInt("RateButtonPressed") == 1;
    }

    public void ShowRatePanel()
    {
        panel.SetActive(true);
        SoundManager.Instance.PlaySound(Sounds.RateMePanelAppear);
    }

    public void OnClick_Rate()
    {
        Application.OpenURL(storeUrl);
        PlayerPrefs.SetInt("RateButtonPressed", 1);
        panel.SetActive(false);
    }
}
