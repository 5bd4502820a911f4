using UnityEngine;
using Facebook.Unity;

/// <summary>
/// Sets a static Instance and initialises the Facebook SDK in Awake; SendEvent logs each event to
/// Facebook.
/// </summary>
public class FacebookAnalytics : MonoBehaviour
{
	public static FacebookAnalytics Instance;

	public FacebookAnalytics()
	{
	}

	void Awake()
	{
		Instance = this;
		FB.Init(OnInitCallback);
	}

	void OnApplicationPause(bool pauseStatus)
	{}

	void OnInitCallback()
	{
		FB.ActivateApp();
	}

	public void SendEvent(string eventName)
	{
		FB.LogAppEvent(eventName);
	}
}
