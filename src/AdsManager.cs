/*
 * Runs rewarded-video ads for several reward kinds and pays out the matching reward. A request
 * stores the kind in currentVideoType, shows the ad under a placement string and registers
 * OnRewardedVideoWatched as the callback; IronSourceManager's ad events call the three result
 * methods. A watched video pays the ad reward, while a close without a prior watch, or a failed
 * show, pays the free reward or just closes the panel.
 */
using UnityEngine;
using Facebook.Unity;
using System;

public class AdsManager : MonoBehaviour
{
	public static AdsManager In;
	[SerializeField]
	private Drone drone;
	[SerializeField]
	private UIGetBonusCoins offlineEarnings;
	[SerializeField]
	private UIGetBonusCoins levelUp;
	[SerializeField]
	private Boosters.ReloadBoosters reloadBoosters;
	[SerializeField]
	private bool lookedVideo;

	public UIUpdateBehavior objectUpdatePrestige;
	public Boosters.Timer selectedBooster;

	/// <summary>
	/// Set by ShowRewardedVideo and read by all three result methods, so only the latest request is
	/// tracked; a second request overwrites the first.
	/// </summary>
	private VideoType currentVideoType;

	private void Awake()
	{
		In = this;
		Adunion4Unity.Instance.CloseBanner();
		Adunion4Unity.Instance.CloseWindow();
		AdVedioCallBack.Instance.showDelayFull("10");
	}

	private void ShowBanner()
	{
		IronSourceManager.In.DisplayBanner();
	}

    public void OnClick_ShowRewardedVideo(string videoType)
    {
        // Case-insensitive parse, so a UI string such as "levelup" becomes VideoType.LevelUp; a
        // name that matches no member makes Enum.Parse throw.
        VideoType type = (VideoType)Enum.Parse(typeof(VideoType), videoType, true);
        ShowRewardedVideo(type);
    }

	public void ShowRewardedVideo(VideoType videoType)
	{
		currentVideoType = videoType;

		// Default placement, kept for any type the chain below does not list; each listed type
		// gets its own placement string.
		string placement = "20";
		if(videoType == VideoType.OfflineEarnings)
			placement = "20";
		else if(videoType == VideoType.LevelUp)
			placement = "21";
		else if(videoType == VideoType.UnlockFloor)
			placement = "22";
		else if(videoType == VideoType.ReloadBoosters)
			placement = "23";
		else if(videoType == VideoType.Prestige)
			placement = "24";
		else if(videoType == VideoType.Drone)
			placement = "25";
		else if(videoType == VideoType.TimeBoostOffline)
			placement = "26";

		Adunion4Unity.Instance.ShowVideoAd(placement);

		AdVedioCallBack.Instance.SetCallback(OnRewardedVideoWatched);
	}

	public void OnRewardedVideoWatched()
	{
		// Marks that a reward was paid so the close event that follows does not also pay the free
		// reward.
		lookedVideo = true;

		SoundManager.Instance.PlaySound(Sounds.OnVideoWatched);
		// Resets the interstitial timer so an interstitial does not follow right after a rewarded
		// video.
		Ads.Interstitials.Instance.OnVideoWatched();
		AnalyticsManager.In.SendEvent(AnalyticsEvent.VideoTotal);

		switch(currentVideoType)
		{
			case VideoType.OfflineEarnings:
				GameManager.GM.rewardPanel.OpenRewardPanel(offlineEarnings.adsCoins);
				offlineEarnings.gameObject.SetActive(false);
				AnalyticsManager.In.SendEvent(AnalyticsEvent.OfflineEarningsVideoWatched);
				Statistics.StatisticsManager.Instance.Increase("Offline Earningns", offlineEarnings.adsCoins);
				break;
			case VideoType.LevelUp:
				GameManager.GM.rewardPanel.OpenRewardPanel(levelUp.adsCoins);
				levelUp.gameObject.SetActive(false);
				AnalyticsManager.In.SendEvent(AnalyticsEvent.LevelUpVideoWatched);
				break;
			case VideoType.UnlockFloor:
				FloorsManager.In.OnVideoWatched();
				AnalyticsManager.In.SendEvent(AnalyticsEvent.UnlockFloorVideo);
				break;
			case VideoType.ReloadBoosters:
				// selectedBooster must be assigned before the ad is requested, otherwise this
				// dereferences null.
				selectedBooster.OnClick_Activate();
				break;
			case VideoType.Prestige:
				objectUpdatePrestige.UpPrestige ();
				GameManager.GM.panelPrestige.SetActive (false);
				GameManager.GM.rewardPrestigePanel.OpenRewardPanel();
				break;
			case VideoType.Drone:
				drone.GetAdsReward ();
				GameManager.GM.panelDron.SetActive (false);
				break;
			case VideoType.TimeBoostOffline:
				TimeBoostOffline.In.OnVideoWatched();
				break;
		}
	}

	public void OnRewardedVideoClosed()
	{
		// Only a close with no watched reward before it falls through, and the flag is cleared so
		// the next ad starts unset. This depends on OnRewardedVideoWatched running before the
		// close event.
		if (lookedVideo) {
			lookedVideo = false;
			return;
		}

		// UnlockFloor, ReloadBoosters and TimeBoostOffline grant nothing on a plain close.
		switch(currentVideoType)
		{
			case VideoType.OfflineEarnings:
				GameManager.GM.rewardPanel.OpenRewardPanel(offlineEarnings.freeCoins);
				offlineEarnings.gameObject.SetActive(false);
				break;
			case VideoType.LevelUp:
				GameManager.GM.rewardPanel.OpenRewardPanel(levelUp.freeCoins);
				levelUp.gameObject.SetActive(false);
				break;
			case VideoType.Prestige:
				GameManager.GM.panelPrestige.SetActive (false);
				break;
			case VideoType.Drone:
				drone.GetFreeReward ();
				GameManager.GM.panelDron.SetActive (false);
				break;
		}
	}

	public void RewardedVideoAdShowFailed()
    {
        // Same free fallback as a plain close, but it neither reads nor clears lookedVideo.
        switch(currentVideoType)
        {
            case VideoType.OfflineEarnings:
                GameManager.GM.rewardPanel.OpenRewardPanel(offlineEarnings.freeCoins);
                offlineEarnings.gameObject.SetActive(false);
                break;
            case VideoType.LevelUp:
                GameManager.GM.rewardPanel.OpenRewardPanel(levelUp.freeCoins);
                levelUp.gameObject.SetActive(false);
                break;
			case VideoType.Prestige:
				GameManager.GM.panelPrestige.SetActive (false);
				break;
			case VideoType.Drone:
				drone.GetFreeReward ();
				GameManager.GM.panelDron.SetActive (false);
				break;
        }
    }
}
