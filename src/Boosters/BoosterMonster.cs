/*
 * Monster booster. It turns on animator layer 2 for workers on the open floors, moves each
 * worker's product image to another local position, and shows productForMonster for workers whose
 * left flag is set; it reverses all of this when the effect ends. UseBoosterMonster lets
 * BoostersManager apply the same setup to workers created mid-effect. Unlike the other profit
 * boosters, it changes only the profit shown through StatisticsScreen and leaves profitBoost as it
 * is.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Boosters
{
	public class BoosterMonster : BoosterBase 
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

			GameManager.GM.UseBoosterMonster = true;
			StatisticsScreen.In.ChangeProfit (2);
			for (int i = 0; i < GameManager.GM.openFloors; i++) {
				WorkerMachineryBehavior machinery =
					SaveManager.SM.workersMachinery [i].GetComponent<WorkerMachineryBehavior> ();
				for (int j = 0; j < machinery.workers.Count; j++) {
					machinery.workers [j].GetComponent<Animator> ().SetLayerWeight (2, 1f);
					machinery.workers [j].GetComponent<WorkerBehavior> ().product.transform.localPosition
						= new Vector2 (-26.8f, 69.7f);

					if (machinery.workers [j].GetComponent<WorkerBehavior> ().left)
						machinery.workers [j].GetComponent<WorkerBehavior> ().productForMonster.enabled = true;
				}
			}
			AnalyticsManager.In.SendEvent(AnalyticsEvent.MonsterBooster_VideoWatched);
		}

		public override void OnEffectEnded ()
		{
			base.OnEffectEnded ();
			fireworks.Stop();

			GameManager.GM.UseBoosterMonster = false;
			StatisticsScreen.In.ChangeProfit (1);
			for (int i = 0; i < GameManager.GM.openFloors; i++) {
				WorkerMachineryBehavior machinery =
					SaveManager.SM.workersMachinery [i].GetComponent<WorkerMachineryBehavior> ();
				for (int j = 0; j < machinery.workers.Count; j++) {
					machinery.workers [j].GetComponent<Animator> ().SetLayerWeight (2, 0f);

					// Disabled for every worker whatever its left flag, which also covers workers
					// that BoostersManager set up mid-effect.
					machinery.workers [j].GetComponent<WorkerBehavior> ().productForMonster.enabled = false;
					machinery.workers [j].GetComponent<WorkerBehavior> ().product.transform.localPosition
						= new Vector2 (-12.8F, 34.6F);
				}
			}
		}
	}
}
