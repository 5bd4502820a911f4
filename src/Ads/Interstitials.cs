using UnityEngine;

namespace Ads
{
	/// <summary>
	/// Gates timed full-screen ads. None show for buyers of permanent boosters or below level
	/// FirstLevelUp. The first shows after FirstTimeDelay seconds, and later ones Frequency seconds
	/// apart.
	/// </summary>
	public class Interstitials : MonoBehaviour 
	{
		public static Interstitials Instance;

		public float Frequency = 180f;
		public float FirstTimeDelay = 120f;
		public float FirstLevelUp = 3f;

		private bool tutorialFinished;
		private bool interstitialWasShown;
		private float timer;



		private void Awake()
		{
			Instance = this;
		}

		private void Start()
		{
			// Tutorial state is read once, three seconds after start, and this class does not
			// refresh it afterwards.
			Invoke("CheckTutorialFinished", 3f);
		}

		public void CheckTutorialFinished()
		{
			tutorialFinished = Tutorial.T.finished;
		}

		public void OnClick_OnPanelClose()
		{
			if(!Shop.ShopManager.Instance.PermanentBoostersPurchased)
			{
				if(Lvl.LV.currentLvl < FirstLevelUp)
					return;
				
				// Если фулл уже был показан, то следующий можно будет показать лишь через Frequency секунд
				// Иначе - первый фулл можно показать только спустя FirstTimeDelay секунд
				if(interstitialWasShown)
				{
					if(timer < Frequency)
						return;
				}
				else
				{
					if(timer < FirstTimeDelay)
						return;					
				}

				// Показываем фулл
				IronSourceManager.In.ShowInterstitial();
				
				// Фиксиурем время последнего показа
				AnalyticsManager.In.SendEvent(AnalyticsEvent.InterstitialShown);
				interstitialWasShown = true;
				timer = 0f;
			}
		}

		public void OnVideoWatched ()
		{
			// A watched rewarded video restarts the wait before the next full-screen ad.
			timer = 0f;
		}

		private void Update()
		{
			// The timer runs only once the tutorial is finished and stops at Frequency. Unscaled
			// time keeps the 2x booster time scale from halving the wait.
			if(tutorialFinished && timer < Frequency)
				timer += Time.unscaledDeltaTime;
		}
	}
}
