/*
 * Initialises the IronSource SDK for rewarded video, interstitial, offerwall and banner units and
 * forwards its rewarded-video events to AdsManager: rewarded goes to OnRewardedVideoWatched,
 * closed to OnRewardedVideoClosed and show-failed to RewardedVideoAdShowFailed. The music is
 * paused while a rewarded video is open and restarted on close. Interstitials are first loaded a
 * few seconds after start and reloaded shortly after each show.
 */
using UnityEngine;

public class IronSourceManager : MonoBehaviour
{
	public static IronSourceManager In;
	public Transform panelTopLvl;
	public Transform panelBoosterInfo;
	public Transform panelTutorialLvlUp;
	public Transform endPointFlyingCoin;
	public AudioSource musicAudioSource;

	private string androidAppKey = "YOUR_IRONSOURCE_APP_KEY";

	private void Awake()
	{
		In = this;	
	}


	private void TestLoadFailedBanner()
	{
	}

	private void Start()
	{
		IronSource.Agent.init(this.androidAppKey, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL, IronSourceAdUnits.OFFERWALL, IronSourceAdUnits.BANNER);
        IronSource.Agent.validateIntegration();  

		IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
		IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
		IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
		IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
		IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
		IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;

		IronSourceEvents.onBannerAdLoadedEvent += OnBannerAdLoadedEvent;
		IronSourceEvents.onBannerAdLoadFailedEvent += OnBannerAdLoadFailedEvent;

		// The first interstitial load runs 5 seconds after Start, once init has been called.
		Invoke("LoadInterstitial", 5f);
	}

	private void OnApplicationPause(bool isPaused)
	{                 
		IronSource.Agent.onApplicationPause(isPaused);
	}

	public void ShowRewardedVideo()
    {
        IronSource.Agent.showRewardedVideo();
    }

	void OnBannerAdLoadFailedEvent (IronSourceError ironSourceError)
	{
		print ("OnBannerAdLoadFailedEvent------" + ironSourceError.getErrorCode() + "------" + ironSourceError.getDescription() + "------------");
	}

	void OnBannerAdLoadedEvent ()
	{
		print ("OnBannerAdLoadedEvent------------------------");
	}

	void RewardedVideoAdOpenedEvent (){
		musicAudioSource.Pause();
	}
	void RewardedVideoAdClosedEvent () {
		// Runs the reward logic before the music is restored; if the rewarded event came first,
		// AdsManager treats this close as already paid.
		AdsManager.In.OnRewardedVideoClosed();

		// The source is unmuted as well as unpaused, and Play restarts it if it was stopped rather
		// than paused.
		musicAudioSource.mute = false;
		musicAudioSource.UnPause();
		if (!musicAudioSource.isPlaying) {
			musicAudioSource.Play ();
		}
	}
	void RewardedVideoAvailabilityChangedEvent (bool available) {
	}
	void RewardedVideoAdStartedEvent () {
		print ("RewardedVideoAdStartedEvent------------------------");
	}
	void RewardedVideoAdEndedEvent () {
	}
	void RewardedVideoAdRewardedEvent (IronSourcePlacement placement) {
		// The placement argument is ignored; AdsManager chooses the reward from the type it stored
		// when the ad was requested.
		AdsManager.In.OnRewardedVideoWatched();
	}
    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
        AdsManager.In.RewardedVideoAdShowFailed();
    }
    #region Banner
	public void DisplayBanner()
	{
		IronSource.Agent.displayBanner();
	}
    public void HideBanner()
    {
        IronSource.Agent.hideBanner();
    }
    public void DestroyBanner()
    {
        IronSource.Agent.destroyBanner();
    }   
    #endregion
    #region Interstitial  
	public void LoadInterstitial()
	{
        IronSource.Agent.loadInterstitial();
	}     

	public void ShowInterstitial()
	{
		print ("show interst");
		IronSource.Agent.showInterstitial();
		// Queues the next load 2 seconds later so that another interstitial can be ready for the
		// next show.
		Invoke ("LoadInterstitial", 2f);
	}
    #endregion
}
