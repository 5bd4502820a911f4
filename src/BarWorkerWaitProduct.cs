/*
 * Fills an Image as a progress bar over the worker's productionTime. Once the bar is full it
 * cancels the worker's pending Invoke calls and calls WaitEatFeed. Disabling the component resets
 * both the bar and the elapsed time.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarWorkerWaitProduct : MonoBehaviour
{
	Image bar;
	[HideInInspector]
	public float time;

	public WorkerBehavior workerBehavior;

	private void Awake()
	{
		bar = GetComponent<Image>();
	}

	private void Update () 
	{
		time += Time.deltaTime;
		bar.fillAmount = time / workerBehavior.productionTime;

		if(bar.fillAmount >= 1f)
		{
			workerBehavior.CancelInvoke();
			workerBehavior.WaitEatFeed();
		}			
	}

	private void OnDisable()
	{
		bar.fillAmount = 0f;
		time = 0f;
	}
}
