/*
 * Gold booster. Like frenzy it doubles time scale and profit and reports +100 to
 * StatisticsScreen's worker speed. It also swaps each worker's product sprite on the open floors
 * for its gold counterpart and swaps it back when the effect ends. The swap needs
 * GameManager.GM.GoldProducts to be index-aligned with UpdateData.UD.products, and UseBoosterGold
 * lets BoostersManager apply the same swap to workers added mid-effect.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Boosters
{
	public class BoosterGold : BoosterBase 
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
			GameManager.GM.UseBoosterGold = true;
			StatisticsScreen.In.ChangeProfit (2);
			StatisticsScreen.In.ChangeSpeedWorkers (100);
			for (int i = 0; i < GameManager.GM.openFloors; i++) {
				WorkerMachineryBehavior machinery =
					SaveManager.SM.workersMachinery [i].GetComponent<WorkerMachineryBehavior> ();
				for (int j = 0; j < machinery.workers.Count; j++) {
					WorkerBehavior worker = machinery.workers [j].GetComponent<WorkerBehavior> ();

					// Finds the worker's current sprite among the normal products; index 2 there
					// selects GoldProducts[2]. A sprite not in that list, for example one that is
					// already gold, gives -1 and is left unchanged.
					int index = UpdateData.UD.products.FindIndex (x => x
					== worker.product.GetComponent<Image> ().sprite);
					if (index != -1) {
						worker.spriteProduct = GameManager.GM.GoldProducts [index];
						worker.product.GetComponent<Image> ().sprite = GameManager.GM.GoldProducts [index];
					}
				}
			}
			GameObject.Find ("Music").GetComponent<AudioSource> ().pitch = 1.25F;
			fireworks.gameObject.SetActive (true);
			fireworks.Play ();
			AnalyticsManager.In.SendEvent(AnalyticsEvent.GoldBooster_VideoWatched);
		}

		public override void OnEffectEnded ()
		{
			base.OnEffectEnded ();
			Time.timeScale = 1f;
			GameManager.GM.profitBoost = 1F;
			GameManager.GM.UseBoosterGold = false;
			StatisticsScreen.In.ChangeProfit (1);
			StatisticsScreen.In.ChangeSpeedWorkers (-100);
			for (int i = 0; i < GameManager.GM.openFloors; i++) {
				WorkerMachineryBehavior machinery =
					SaveManager.SM.workersMachinery [i].GetComponent<WorkerMachineryBehavior> ();
				for (int j = 0; j < machinery.workers.Count; j++) {
					WorkerBehavior worker = machinery.workers [j].GetComponent<WorkerBehavior> ();

					// Reverse lookup: the gold sprite's index picks the normal sprite, so a worker
					// that never got a gold sprite stays as it is.
					int index = GameManager.GM.GoldProducts.FindIndex (x => x
						== worker.product.GetComponent<Image> ().sprite);
					if (index != -1) {
						worker.spriteProduct = UpdateData.UD.products [index];
						worker.product.GetComponent<Image> ().sprite = UpdateData.UD.products [index];
					}
				}
			}
			GameObject.Find ("Music").GetComponent<AudioSource> ().pitch = 1F;
			fireworks.Stop ();
		}
	}
}
