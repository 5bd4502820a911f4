/*
 * Frenzy booster. While active it doubles Time.timeScale and profitBoost, raises the music pitch
 * to 1.25 and plays fireworks, and it restores 1, 1 and pitch 1 when it ends. Time.timeScale is
 * global, so everything driven by scaled time, including the worker progress bars, runs twice as
 * fast.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Boosters
{
	public class BoosterFrenzy : BoosterBase 
	{
		[SerializeField]
		private ParticleSystem fireworks;

		public override void OnTimerEnded()
		{
			base.OnTimerEnded ();
		}

		public override void OnEffectStarted ()
		{
			base.OnEffectStarted ();
			Time.timeScale = 2f;
			GameManager.GM.profitBoost = 2F;
			StatisticsScreen.In.ChangeProfit (2);
			StatisticsScreen.In.ChangeSpeedWorkers (100);
			GameObject.Find ("Music").GetComponent<AudioSource> ().pitch = 1.25F;
			fireworks.gameObject.SetActive (true);
			fireworks.Play ();
			AnalyticsManager.In.SendEvent(AnalyticsEvent.FrenzyBooster_VideoWatched);
		}

		public override void OnEffectEnded ()
		{
			base.OnEffectEnded ();
			Time.timeScale = 1f;
			GameManager.GM.profitBoost = 1F;
			StatisticsScreen.In.ChangeProfit (1);
			StatisticsScreen.In.ChangeSpeedWorkers (-100);
			GameObject.Find ("Music").GetComponent<AudioSource> ().pitch = 1F;
			fireworks.Stop();
		}
	}
}
