/*
 * Sets the AppsFlyer key and app ID once this component starts.
 */
using UnityEngine;

public class AppsFlye : MonoBehaviour 
{
	public AppsFlye()
	{
	}

	void Start()
	{
		AppsFlyer.setAppsFlyerKey ("YOUR_APPSFLYER_DEV_KEY");
		AppsFlyer.setAppID("YOUR_APP_ID");
	}
}
