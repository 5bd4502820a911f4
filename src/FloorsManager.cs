using UnityEngine;

public class FloorsManager : MonoBehaviour
{
    public static FloorsManager In;

    private InicCostEmptyFloor currentInicCostEmptyFloor;
    private void Awake()
    {
        In = this;
    }

    public void ShowVideo(InicCostEmptyFloor icef)
    {
        print("Show video " + icef.name);
        // Only one floor can be pending. OnVideoWatched credits whichever floor was passed last
        // and requires a prior call.
        currentInicCostEmptyFloor = icef;
        AdsManager.In.ShowRewardedVideo(VideoType.UnlockFloor);
    }

    public void OnVideoWatched()
    {
        currentInicCostEmptyFloor.ByFloor(currentInicCostEmptyFloor.buttonByAdsFloor);
    }
}
