/*
 * Fades the reward panel out and then resets it for the next time it is shown. Closing disables
 * the close button and fades every Image or Text under the panel to transparent over one second.
 * One second later it hides the panel's parent, snaps the children back to full opacity and
 * re-enables the button.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RewardPrestigePanel : MonoBehaviour
{

    public Image panelReward;
    public Button buttonClosePanelReward;
    public void OpenRewardPanel()
    {
        buttonClosePanelReward.gameObject.SetActive(true);
    }

    public void CallAnimationClose()
    {
        buttonClosePanelReward.interactable = false;
        Transform[] transforms = panelReward.GetComponentsInChildren<Transform>();
        foreach (Transform item in transforms)
        {
            // Any child without an Image is assumed to have a Text component.
            if(item.GetComponent<Image>()==null)
            {
                item.GetComponent<Text>().DOFade(0, 1);
                continue;
            }
            item.GetComponent<Image>().DOFade(0, 1);
        }

        Invoke("StartInicState", 1);
    }

    /// <summary>
    /// The name must match the string given to Invoke.
    /// </summary>
    private void StartInicState()
    {
        panelReward.transform.parent.gameObject.SetActive(false);
        panelReward.color = new Color(0, 0, 0, 0.713f);
        Transform[] transforms = panelReward.GetComponentsInChildren<Transform>();
        // Starts at 1 because index 0 is the panel itself. Its color is set directly to the dark,
        // partly see-through value instead of full opacity.
        for (int i = 1; i < transforms.Length; i++)
        {
            if (transforms[i].GetComponent<Image>() == null)
            {
                transforms[i].GetComponent<Text>().DOFade(1, 0);
                continue;
            }
            transforms[i].GetComponent<Image>().DOFade(1, 0);
        }
        // Sets the same panel color again one second later.
        Invoke("FixColorPanelReward", 1);
        buttonClosePanelReward.interactable = true;
        buttonClosePanelReward.GetComponent<Image>().raycastTarget  = true;
    }

    private void FixColorPanelReward()
    {
        panelReward.color = new Color(0, 0, 0, 0.713f);
    }

}
