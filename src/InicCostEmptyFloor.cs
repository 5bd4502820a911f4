/*
 * Sets up a locked-floor panel. The floor's index is the sibling index of this object's parent,
 * and it picks the name, the coin price from UpdateData and the PlayerPrefs key that counts ad
 * views. ByFloor unlocks either by paying coins or after the second watched video.
 * FinishByFloorOperation then opens the product choice panel (PRO or normal) for this floor and
 * adds one to the Floors statistic.
 */
using UnityEngine;
using UnityEngine.UI;

public class InicCostEmptyFloor : MonoBehaviour
{
    private double costFloor;
    public Text textCostFloor;
    public WorkerMachineryBehavior workerMachineryBehavior;
    private int indexFloor;
    private int viewedTimesVideo;
    public GameObject byAdsFloorAreaImage;
    public Text requestLvlForOpenFloor;
    public GameObject lockForByFreeFloor;
    public Text numberFloorLockArea;
    public Text textAdsButtonFloor;
    public Button buttonByAdsFloor;

    private void Start()
    {
 
        // A parent at sibling index 2 gives "Floor 3 : " and the key "WatchVideo2".
        indexFloor = transform.parent.GetSiblingIndex();

        numberFloorLockArea.text = "Floor " + (indexFloor + 1).ToString() + " : ";

        costFloor = UpdateData.UD.costsFloors[indexFloor];
        textCostFloor.text = NumberSystem.Output(costFloor);

        // A missing key reads as 0, so a fresh floor shows "0/2".
        viewedTimesVideo = PlayerPrefs.GetInt("WatchVideo" + indexFloor.ToString());
        textAdsButtonFloor.text = viewedTimesVideo.ToString() + "/2";

        // Restores a floor whose two views were reached earlier while its ad area is still
        // visible.
        if (viewedTimesVideo >= 2 && byAdsFloorAreaImage.activeInHierarchy)
        {
            FinishByFloorOperation();
        }

        var buttonImage = buttonByAdsFloor.GetComponent<Image>();

        if(buttonImage != null)
        {
            if (!Adunion4Unity.Instance.IsVideoReadyPlay())
            {
                buttonImage.color = new Color(0.35f, 0.35f, 0.35f, 1);
            }
            else
            {
                buttonImage.color = new Color(1, 1, 1, 1);
            }
            
        }
    }

    public void ByFloor(Button buttonBuy)
    {
        // The button's tag picks the path; any other tag does nothing.
        if (buttonBuy.tag == "Simple")
        {
            Income.I.ChangeCoins(-costFloor);
            AnalyticsManager.In.SendEvent(AnalyticsEvent.unlockFloorCoins);
            FinishByFloorOperation();
        }

        if (buttonBuy.tag == "Ads")
        {
            viewedTimesVideo++;
            PlayerPrefs.SetInt("WatchVideo" + indexFloor.ToString(), viewedTimesVideo);
            textAdsButtonFloor.text = viewedTimesVideo.ToString() + "/2";

            // Unlocks only on reaching exactly 2 views.
            if (viewedTimesVideo == 2)
            {
                FinishByFloorOperation();
            }
        }
    }

    void FinishByFloorOperation()
    {
        SoundManager.Instance.PlaySound(Sounds.Upgrade);

        // Both branches hand the machinery and floor index to the panel before activating it.
        if (GameManager.GM.ChooseItemPanelPRO)
        {
            GameManager.GM.panelChooseItemPRO.GetComponent<UIChooseProduct>().workerMachineryBehavior = workerMachineryBehavior;
            GameManager.GM.panelChooseItemPRO.GetComponent<UIChooseProduct>().indexFloorSelected = indexFloor;
            GameManager.GM.panelChooseItemPRO.SetActive(true);
        }
        else
        {
            GameManager.GM.panelChooseItem.GetComponent<UIChooseProduct>().workerMachineryBehavior = workerMachineryBehavior;
            GameManager.GM.panelChooseItem.GetComponent<UIChooseProduct>().indexFloorSelected = indexFloor;
            GameManager.GM.panelChooseItem.SetActive(true);
        }
        Statistics.StatisticsManager.Instance.Increase("Floors", 1);
    }

    public void OnClick_UnlockForVideo()
    {
        FloorsManager.In.ShowVideo(this);
    }
}
