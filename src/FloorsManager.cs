/*
 * Links floor unlocks to rewarded video through a static instance. ShowVideo remembers the floor
 * and requests an UnlockFloor video, and OnVideoWatched later credits that floor, so ShowVideo has
 * to run first.
 */
using UnityEngine;

public class FloorsManager : MonoBehaviour
{
    public static FloorsManager In;

    private InicCostEmptyFloor currentInicCostEmptyFloor;
    private void Awake()
    {
        In = this;
    }

    public void ShowVideo(InicCostEmptyFloor emptyFloor)
    {
        print("Show video " + emptyFloor.name);
        currentInicCostEmptyFloor = emptyFloor;
        AdsManager.In.ShowRewardedVideo(VideoType.UnlockFloor);
    }

    public void OnVideoWatched()
    {
        // Passing the floor's ad button makes ByFloor take its "Ads" path, counting one view.
        currentInicCostEmptyFloor.ByFloor(currentInicCostEmptyFloor.buttonByAdsFloor);
    }
}
