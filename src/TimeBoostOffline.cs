/*
 * Shows and extends a countdown of offline boost time capped at 24 hours. Start subtracts the time
 * spent away, read from timeDifference, from the static closedSeconds; Update then counts down
 * from that value using wall-clock time and redraws the bar and text. A watched rewarded video
 * adds four hours. The static fields keep the remaining time shared across instances.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Увеличивает не расход времени оффлайн буста
/// </summary>
public class TimeBoostOffline : MonoBehaviour {
	public static TimeBoostOffline In;

	public Text timeText;
	public Image barTime;
	int maxTime = 24 * 3600;
	int addedSeconds = 4 * 3600;

	[HideInInspector]
	public double timeQuit;

	public static int closedSeconds;
	public Button buttonBoost;

	public TimeSpan timeDifference;
	DateTime timeStart;
	TimeSpan currentTimer;
	public static int totalSecons;

	// Start is called before the first frame update
	void Start() {
		timeStart = DateTime.Now;
		timeQuit = timeDifference.TotalSeconds;

		closedSeconds -= (int)timeQuit;
		
		Image img = buttonBoost.GetComponent<Image>();
		if(img != null) {
			if(!Adunion4Unity.Instance.IsVideoReadyPlay()) {
				img.color = new Color(0.5f - 0.15f, 0.5f - 0.15f, 0.5f - 0.15f, 1);
			}
			else {
				img.color = new Color(1, 1, 1, 1);
			}
		}
	}

	// Update is called once per frame
	void Update() {
		currentTimer = DateTime.Now - timeStart;
		// Remaining seconds, clamped to 0..86400; for example, 7200 stored minus 600 elapsed gives
		// 6600, shown as 1h:50m:0s.
		totalSecons = closedSeconds - (int)currentTimer.TotalSeconds;
		totalSecons = Mathf.Clamp(totalSecons, 0, maxTime);
		barTime.fillAmount = totalSecons / (float)maxTime;

		int hours = totalSecons / 3600;
		int secondsLeft = totalSecons % 3600;
		int minutes = secondsLeft / 60;
		int seconds = secondsLeft % 60;
		timeText.text = hours + "h:" + minutes + "m:" + seconds + "s";
	}

	public void CheckStatusButton() {
		// The button is disabled once at least 20 hours remain, since adding 4 more would pass the
		// 24-hour cap.
		if( (closedSeconds - (int)currentTimer.TotalSeconds) >= maxTime - addedSeconds) {
			buttonBoost.interactable = false;
		}
		else {
			buttonBoost.interactable = true;
			Image img = buttonBoost.GetComponent<Image>();
			if(img != null) {
				if(!Adunion4Unity.Instance.IsVideoReadyPlay()) {
					img.color = new Color(0.5f - 0.15f, 0.5f - 0.15f, 0.5f - 0.15f, 1);
				}
				else {
					img.color = new Color(1, 1, 1, 1);
				}
			}
		}
	} 

	public void UpSpeedBoost() {
		AdsManager.In.ShowRewardedVideo(VideoType.TimeBoostOffline);		
	}

	public void OnVideoWatched() {
		timeStart = DateTime.Now;
		// Rebases the countdown on the current remaining time before adding four hours, so the
		// timer restarts from now.
		closedSeconds = totalSecons;
		closedSeconds += addedSeconds;

		CheckStatusButton();

		AnalyticsManager.In.SendEvent(AnalyticsEvent.VideoTimeBoostOffline);
	}
}
