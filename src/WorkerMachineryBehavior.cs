/*
 * Manages one floor's workers. It computes the vertical band where workers pick up feed, spawns
 * workers until the count stored in UpdateData for this GameObject's name is reached, and keeps
 * their draw order sorted by height. The GameObject's name is the key into UpdateData.updates and
 * is passed to each worker as nameUpdate. Prestige destroys every worker and resets the count so
 * that Update spawns them again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using Statistics;

public class WorkerMachineryBehavior : MonoBehaviour 
{
    public List<Transform> workers = new List<Transform>();
    public Transform rootBoxesSapwn;
    public Transform pointSpawn;
    public Image feed;
	public Sprite spriteProduct;
	int currentAmountSpawn;
	float minPosYFeed;
	float maxPosYFeed;
    public Text textAmountSpawnWorkers;
    public Image productInButtonUpgrade;
    public Animator VerticalLineAnimation;

    void Start ()
	{
		float centerFeed = feed.rectTransform.anchoredPosition.y;
		// The band reaches one seventh of the feed's height above its center and two thirds below
		// it. For example, a center of 0 and a height of 210 give y from -140 to 30.
		maxPosYFeed = centerFeed + feed.GetComponent<RectTransform>().sizeDelta.y / 7;
		minPosYFeed = centerFeed - feed.GetComponent<RectTransform>().sizeDelta.y / 1.5f; 
		for(int i = 0; i < feed.transform.childCount; i++)
		{
			feed.transform.GetChild(i).GetComponent<Image>().sprite = spriteProduct;
		}
        productInButtonUpgrade.sprite = spriteProduct;
        VerticalLineAnimation.enabled = true;
    }

	void Update ()
	{
		// At most one worker is spawned per frame, so raising the target count fills in over
		// several frames.
		if(currentAmountSpawn < UpdateData.updates[name].GetData(0))
		{			
			SpawnWorker();
		}
        // Workers higher on screen get lower sibling indices and are drawn first, so lower workers
        // are drawn over them.
        IOrderedEnumerable<Transform> sortedWorkers = from i in workers orderby i.position.y descending select i;
        for(int i = 0; i < workers.Count; i++)
        {
            sortedWorkers.ElementAt(i).SetSiblingIndex(i);
        }
    }

	public void SpawnWorker()
	{
		GameObject currentWorker = Instantiate(GameManager.GM.prefabWorker, pointSpawn.position, Quaternion.identity, rootBoxesSapwn);
        workers.Add(currentWorker.transform);
        currentWorker.GetComponent<WorkerBehavior>().nameUpdate = name;
        currentWorker.GetComponent<WorkerBehavior>().spriteProduct = spriteProduct;
        currentWorker.GetComponent<WorkerBehavior>().minYFeed = minPosYFeed;
        currentWorker.GetComponent<WorkerBehavior>().maxYFeed = maxPosYFeed;
		// The worker sprite is chosen by this floor's index in UpdateData.UD.workers.
		currentWorker.GetComponent<Image>().sprite = UpdateData.UD.workers[UpdateData.updates[name].indexUpdate];
		currentAmountSpawn++;
		textAmountSpawnWorkers.text = currentAmountSpawn.ToString();
        // Workers spawned within 3 seconds of the level loading are not counted in the statistics.
        if (Time.timeSinceLevelLoad > 3f)
        {
            StatisticsManager.Instance.Increase("Workers", 1d);
        }
		
	}

    public void RestartPrestigeWorkers()
    {
        for(int i = 0; i < workers.Count; i++)
        {
            Destroy(workers[i].gameObject);
        }
        workers.Clear();
        // Zeroing the count makes Update spawn the full target again, starting on the next frame.
        currentAmountSpawn = 0;
        textAmountSpawnWorkers.text = currentAmountSpawn.ToString();

    }
}
