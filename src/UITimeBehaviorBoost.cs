/*
 * Runs a speed-boost countdown that keeps going while the game is closed, capped at 24 hours.
 * While time remains, GameManager.speedBoost is 2; at zero it is 1. Each boost adds 4 hours. The
 * button is disabled once adding 4 hours would go over the cap.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UITimeBehaviorBoost : MonoBehaviour
{
    public Text timeText;
    public Image barTime;

    public double timeQuit;

    public Button buttonBoost;

    /// <summary>
    /// Static remaining seconds at the moment timeStart was last set. It lasts as long as the
    /// loaded code does, not just this component.
    /// </summary>
    public static int closedSeconds=0;

    private DateTime timeStart;
    private TimeSpan currentTimer;

    public static int totalSecons;

    private int maxTime =86400;
    private int addedSeconds=14400;

    private void Start()
    {
        timeStart = DateTime.Now;
        timeQuit = SaveManager.SM.timeDifference.TotalSeconds;
        // Takes off the time spent away. For example, 10000 seconds left and 3000 seconds away
        // leaves 7000.
        closedSeconds -=(int)timeQuit;
    }

    void Update()
    {
        currentTimer = DateTime.Now - timeStart;
        totalSecons = closedSeconds - (int)currentTimer.TotalSeconds;
        // Clamped to 0–86400, so the bar fill stays between 0 and 1 and the countdown never goes
        // negative.
        totalSecons = Mathf.Clamp(totalSecons, 0, maxTime);
        if(totalSecons == 0)
        {
            GameManager.GM.speedBoost = 1;
        }
        else
        {
            GameManager.GM.speedBoost = 2;
        }
        barTime.fillAmount = (float)totalSecons / maxTime;
        int hours = totalSecons / 3600;
        int secondsLeft = totalSecons % 3600;
        int minutes = secondsLeft / 60;
        int secs = secondsLeft % 60;
        timeText.text = hours + "h:" + minutes + "m:" + secs + "s";
    }

    public void CheckStatusButton()
    {
        // Disabled once the remaining time is at least 86400 − 14400 = 72000 seconds, for example
        // 75000 left.
        if ((closedSeconds-(int)currentTimer.TotalSeconds) >= (maxTime - addedSeconds))
        {
            buttonBoost.interactable = false;
        }
        else
        {
            buttonBoost.interactable = true;

        }
    }

    public void UpSpeedBoost ()
    {
        timeStart = DateTime.Now;
        // Starts from the remaining time worked out in the last Update, then adds 4 hours. For
        // example, 5000 seconds left becomes 19400.
        closedSeconds = totalSecons;
        closedSeconds += addedSeconds;
        CheckStatusButton();
    }
}
