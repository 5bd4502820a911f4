/*
 * Grays out or restores the "ButtonAds" child button whenever this panel is enabled, depending on
 * whether a rewarded video is ready. When clicked, it starts a rewarded video tagged "Prestige",
 * first handing the ads manager the UI behaviour the reward should update.
 */
using UnityEngine;
using UnityEngine.UI;
public class Prestige : MonoBehaviour
{

    [HideInInspector]
    public UIUpdateBehavior CurrentUpdatePrstige;


    public void LaunchAds ()
    {
        // Must be assigned before the video is shown so the ads manager knows which prestige UI to
        // update.
        AdsManager.In.objectUpdatePrestige = CurrentUpdatePrstige;
        AdsManager.In.OnClick_ShowRewardedVideo("Prestige");
    }

    private void OnEnable()
    {
        Button btnAds = null;
        // Picks the first child button whose name is exactly "ButtonAds"; if none exists, nothing
        // is tinted.
        foreach (Button item in GetComponentsInChildren<Button>())
        {
            if(item.name == "ButtonAds")
            {
                btnAds = item;
                break;
            }
        }
        if(btnAds != null)
        {
            if(!Adunion4Unity.Instance.IsVideoReadyPlay())
            {
                btnAds.GetComponent<Image>().color = new Color(0.35f, 0.35f, 0.35f);

            }
            else
            {
                btnAds.GetComponent<Image>().color = new Color(1f, 1f, 1f);
            }
        }
    }

}
