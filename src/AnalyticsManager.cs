/*
 * Sends each named event to both Unity Analytics and FacebookAnalytics, printing the name first
 * when debugEvents is set. Names come from an enum value, an enum value with a number appended, a
 * raw string, or a cohort suffix; the version label goes out at start, and events are flushed on
 * destroy.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class AnalyticsManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so it holds the most recently awakened instance.
	/// </summary>
	public static AnalyticsManager In;

	[SerializeField]
	private Text version;

	[SerializeField]
	private bool debugEvents = true;

	void Awake() {
		In = this;
	}

	void Start () {
		// Send version on app start
		OnClick_SendEvent(version.text);
	}
	
	public void SendEvent(AnalyticsEvent e) {
		if (debugEvents)
			print("ANALYTICS:: " + e);
		
		Analytics.CustomEvent(e.ToString());
		FacebookAnalytics.Instance.SendEvent(e.ToString());
	}

	public void SendEvent(AnalyticsEvent e, int number) {
		// The number is appended with no separator, so a value Level with 3 becomes Level3.
		string eventName = e.ToString() + number;
		
		if (debugEvents)
			print("ANALYTICS:: " + eventName);
		
		Analytics.CustomEvent(eventName);
		FacebookAnalytics.Instance.SendEvent(eventName);
	}

	public void OnClick_SendEvent(string eventName) {
		if (debugEvents)
			print("ANALYTICS:: " + eventName);
		
		Analytics.CustomEvent(eventName);
		FacebookAnalytics.Instance.SendEvent(eventName);
	}

	public void SendJoinToABTestPanel(string cohortName) {
		// Unlike the other senders, this one never prints, whatever debugEvents is.
		string eventName = "JoinABTestPanel" + cohortName;
		Analytics.CustomEvent(eventName);
		FacebookAnalytics.Instance.SendEvent(eventName);
	}

	void OnDestroy() {
		Analytics.FlushEvents();
	}
}
