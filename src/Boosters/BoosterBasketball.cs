/*
 * Basketball booster. When the effect starts it plays fireworks, sets the basketball flag, doubles
 * profitBoost and turns animator layer 1 fully on for every worker on each open floor; when it
 * ends it reverses each of these. Only the first openFloors machinery entries are touched, and the
 * flag lets BoostersManager.FixInitBoostersForNewWorkers give layer 1 to workers added while the
 * effect runs. Each override calls base first, which keeps BoosterBase's statistics count and its
 * button and index bookkeeping.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Boosters
{
	public class BoosterBasketball : BoosterBase 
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
			fireworks.gameObject.SetActive (true);
			fireworks.Play ();

			// Включаем 2-й слой анимации
			// для показа баскетбольных мячей
			GameManager.GM.UseBoosterBasketball = true;
			GameManager.GM.profitBoost = 2F;
			StatisticsScreen.In.ChangeProfit (2);
			for (int i = 0; i < GameManager.GM.openFloors; i++) {
				WorkerMachineryBehavior machinery =
					SaveManager.SM.workersMachinery [i].GetComponent<WorkerMachineryBehavior> ();
				for (int j = 0; j < machinery.workers.Count; j++)
					machinery.workers [j].GetComponent<Animator> ().SetLayerWeight (1, 1f);
			}
			AnalyticsManager.In.SendEvent(AnalyticsEvent.BasketballBooster_VideoWatched);
		}

		public override void OnEffectEnded ()
		{
			base.OnEffectEnded ();
			fireworks.Stop();

			// Выключаем 2-й слой анимации
			// это отобразит обычную палку
			GameManager.GM.UseBoosterBasketball = false;
			GameManager.GM.profitBoost = 1F;
			StatisticsScreen.In.ChangeProfit (1);
			for (int i = 0; i < GameManager.GM.openFloors; i++) {
				WorkerMachineryBehavior machinery =
					SaveManager.SM.workersMachinery [i].GetComponent<WorkerMachineryBehavior> ();
				for (int j = 0; j < machinery.workers.Count; j++)
					machinery.workers [j].GetComponent<Animator> ().SetLayerWeight (1, 0f);
			}
		}
	}
}
