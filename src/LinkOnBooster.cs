/*
 * On each enable, restarts the booster timer at its full activation window.
 */
using UnityEngine;

public class LinkOnBooster : MonoBehaviour 
{
	public Boosters.Timer booster;

	private void OnEnable()
	{
		booster.currentTimer = booster.durationPossibleActivation;
		booster.StartTimer ();
	}
}
