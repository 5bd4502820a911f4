using UnityEngine;
using Facebook.Unity;

/// <summary>
/// Sets a static Instance in Awake; its callbacks and SendEvent have empty bodies.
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
	}

	void OnApplicationPause(bool pauseStatus)
	{}

	void OnInitCallback()
	{}

	public void SendEvent(string eventName)
	{
	}
}
