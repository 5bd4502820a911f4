using UnityEngine;
using UnityEngine.UI;

namespace Boosters
{
	public class BoosterBase : MonoBehaviour 
	{
		[HideInInspector]
		public Sprite iconSprite;
		public GameObject button;
		public virtual void OnTimerStarted()
		{}

		/// <summary>
		/// Both timer end and effect end call BoosterFinish.
		/// </summary>
		public virtual void OnTimerEnded()
		{
			BoosterFinish ();
		}

		public virtual void OnEffectStarted()
		{
			Statistics.StatisticsManager.Instance.Increase("Boost Consumed", 1D);
		}

		public virtual void OnEffectEnded()
		{
			BoosterFinish ();
		}

		/// <summary>
		/// Hides the button, re-enables BoostersManager so its countdown resumes, and advances to
		/// the next type. Past the last type it wraps and reshuffles; with four types, index 3 goes
		/// to 4, which becomes 0.
		/// </summary>
		private void BoosterFinish()
		{
			button.SetActive (false);
			BoostersManager.In.enabled = true;
			BoostersManager.In.currentIndexBooster++;
			if (BoostersManager.In.currentIndexBooster > BoostersManager.In.types.Count - 1) {
				BoostersManager.In.currentIndexBooster = 0;
				Mixing.Shuffle<BoosterType>(BoostersManager.In.types);
			}
		}
	}
}
