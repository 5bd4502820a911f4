/*
 * Truck speed booster. While active it doubles GameManager.GM.speedBoost and shows and animates
 * the car wheels, and when it ends it restores speedBoost to 1 and hides the wheels. It overrides
 * only the effect hooks, so BoosterBase's timer handling stays as it is.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Boosters
{
	public class BoosterTruckSpeed : BoosterBase 
	{
		[SerializeField]
		private ParticleSystem fireworks;
		public Animator carWheelsAnim;

		public override void OnEffectStarted ()
		{
			base.OnEffectStarted ();
			fireworks.gameObject.SetActive (true);
			fireworks.Play ();
			AnalyticsManager.In.SendEvent(AnalyticsEvent.VideoBoosterUsedTruckDeliveryTime);
			GameManager.GM.speedBoost = 2F;
			carWheelsAnim.GetComponent<Image> ().enabled = true;
			carWheelsAnim.enabled = true;
		}

		public override void OnEffectEnded ()
		{
			base.OnEffectEnded ();
			fireworks.Stop();
			GameManager.GM.speedBoost = 1F;
			carWheelsAnim.GetComponent<Image> ().enabled = false;
			carWheelsAnim.enabled = false;
		}
	}
}
