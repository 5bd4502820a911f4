/*
 * Keeps a shuffled rotation of booster types with one button per type, plus a countdown that
 * signals when a booster may be offered. When time reaches frequency past level 1, the countdown
 * sets readyForActivation and disables this component, so Update stops counting.
 * BoosterBase.BoosterFinish later re-enables it and advances currentIndexBooster.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoostersManager : MonoBehaviour
{
	public static BoostersManager In;
	public List<BoosterType> types = new List<BoosterType>();
	public int currentIndexBooster;
	public bool readyForActivation;

	private BoosterType type;
	public GameObject[] buttonsBoosters;
	public Dictionary<string, GameObject> objectsBoosters = new Dictionary<string, GameObject>();
	public float frequency;

	public float time;

	void Awake()
	{
		int index = 0;
		// Walks the enum upward from its first member until a value is undefined. Members need
		// consecutive values from 0, and buttonsBoosters needs one entry per member in enum order,
		// four here.
		while(Enum.IsDefined(typeof(BoosterType), type))
		{
			objectsBoosters.Add(type.ToString(), buttonsBoosters[index]);
			types.Add(type++);
			index++;
		}

		Mixing.Shuffle<BoosterType>(types);
	}

	private void Update()
	{
		time += Time.deltaTime;
		// At level 1 or below, time keeps growing, so the flag is raised on the first frame past
		// level 1 once frequency has elapsed. While readyForActivation stays true, the countdown
		// cannot fire again.
		if (time >= frequency && !readyForActivation && Lvl.LV.currentLvl > 1) {
			time = 0f;
			readyForActivation = true;
			this.enabled = false;
		}
	}

	/// <summary>
	/// Brings a newly created worker in line with whichever booster effects are active, matching
	/// what each booster's OnEffectStarted did to the existing workers.
	/// </summary>
	public void FixInitBoostersForNewWorkers(WorkerBehavior worker)
	{
		if (GameManager.GM.UseBoosterMonster) {
			print ("FixInitBoostersForNewWorkers");
			worker.GetComponent<Animator> ().SetLayerWeight (2, 1);
			worker.product.transform.localPosition = new Vector2 (-26.8f, 69.7f);

			if (worker.left)
				worker.productForMonster.enabled = true;
		}

		if (GameManager.GM.UseBoosterBasketball) {
			worker.GetComponent<Animator> ().SetLayerWeight (1, 1);
		}

		if (GameManager.GM.UseBoosterGold) {
			int index = UpdateData.UD.products.FindIndex(x=> x==worker.product.GetComponent<Image>().sprite);
			if(index != -1)
			{
				worker.spriteProduct = GameManager.GM.GoldProducts[index];
				worker.product.GetComponent<Image>().sprite = GameManager.GM.GoldProducts[index];
			}
		}
	}
}
