/*
 * Every frequency seconds (180 by default), shows a flying box, provided BoostersManager is
 * enabled; a Share-type drone stays hidden once PlayerPrefs "SharedBefore" is 1. Pressing a coin
 * box opens GameManager's drone panel with a free reward worth 15 seconds of earnings and an ad
 * reward of three times that. GetFreeReward and GetAdsReward pass the stored amount to the reward
 * panel, and pressing a share box opens the share panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Drone : MonoBehaviour
{
    public enum Type { Coins, Share }
    public Type BoxType;
    float time;
    Animator boxWingsAnim;
    public GameObject objectBoxWings;
    public Text textFreeRewardCoins;
    public Text textAdsRewardCoins;
    public double rewardCoins;
    [SerializeField]
    private float frequency = 180;

    void Start()
    {
        boxWingsAnim = objectBoxWings.GetComponent<Animator>();
        // The flight area is a bit under half the canvas size, lowered by 75 on y: a 1080×1920
        // canvas gives about (514, 839).
        transform.GetChild(0).GetComponent<MoveBoxWings>().flightArea = GameManager.GM.canvas.sizeDelta /2.1f;
        transform.GetChild(0).GetComponent<MoveBoxWings>().flightArea -= Vector2.up * 75;
        time = frequency;
    }

    void Update()
    {
        time -= Time.deltaTime;
        if (time <= 0 && BoostersManager.In.enabled)
        {
            // Reset before the share check, so a skipped appearance waits a full period again.
            time = frequency;

            if (BoxType == Type.Share && PlayerPrefs.GetInt("SharedBefore") == 1)
            {
                return;
            }

            objectBoxWings.SetActive(true);
            if (boxWingsAnim != null)
            {
                boxWingsAnim.Play("BoxWings");
            }
        }
    }

    public void PressedShare()
    {
        FindObjectOfType<Share>().OpenSharePanelWithDelay();
        objectBoxWings.SetActive(false);
    }

    public void PressedBox()
    {
        GameManager.GM.panelDron.SetActive(true);
        // At 10 coins per second the free reward is 150 and the ad reward 450.
        rewardCoins = GameManager.GM.offlineEarningsOneSecond * 15d;
        textFreeRewardCoins.text = NumberSystem.Output(rewardCoins);
        textAdsRewardCoins.text = NumberSystem.Output(rewardCoins * 3);
        objectBoxWings.SetActive(false);

        Button ButtonVideo = null;
        // GetComponentsInChildren skips inactive objects, so only an active button named
        // ButtonVideo is found.
        foreach (Button button in this.GetComponentsInChildren<Button>())
        {
            if (button.name.Equals("ButtonVideo"))
            {
                ButtonVideo = button;
                break;
            }
        }

        if (ButtonVideo != null)
        {
            // The video button is greyed out while no rewarded video is ready.
            if (!Adunion4Unity.Instance.IsVideoReadyPlay())
            {
                ButtonVideo.GetComponent<Image>().color = new Color(0.35f, 0.35f, 0.35f, 1);
            }
            else
            {
                ButtonVideo.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
        }
    }
    public void GetFreeReward()
    {
        GameManager.GM.rewardPanel.OpenRewardPanel(rewardCoins);
    }

    public void GetAdsReward()
    {
        GameManager.GM.rewardPanel.OpenRewardPanel(rewardCoins * 3);
        AnalyticsManager.In.SendEvent(AnalyticsEvent.VideoDronCoins);
    }
}
