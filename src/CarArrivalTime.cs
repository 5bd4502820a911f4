using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts down to the truck's departure, scaled by speedBoost. At zero it resets, starts the truck
/// and disables itself until CarBehavior re-enables it after the trip.
/// </summary>
public class CarArrivalTime : MonoBehaviour
{
    private Text timeText;
    private double time;
    public CarBehavior carBehavior;

    // Start is called before the first frame update
    void Start()
    {
        time = GameManager.GM.carArrivalTime;
        timeText = GetComponent<Text>();
        timeText.text = time.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        time -= Time.deltaTime * GameManager.GM.speedBoost;

        if (time <= 0)
        {            
            time = GameManager.GM.carArrivalTime;
            carBehavior.InvokeMove();
            this.enabled = false;
        }

        // For example, 3.46 shows as 3.5.
        timeText.text = Math.Round(time,1).ToString();
    }
}
