/*
 * Plays the level-up reward sequence each time the object is enabled, chaining DOTween callbacks.
 * The star bar fills to half, then the star punches, then GameAnims.lerpTextLabel runs from 0 to
 * the free coin amount, and finally the collect buttons appear. OnDisable restores the starting
 * state so the sequence replays on the next enable.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIStarsLvlUp : MonoBehaviour
{
    public Image animatedStar;
    public Image fillBarStars;

    public Text leftStarLvl;
    public Text middleStarLvl;
    public Text rightStarLvl;

    public GameObject buttonCollect;
    public GameObject buttonAdsCollect;
    public UIGetBonusCoins uiGetBonusCoins;


    public Text animatedTextReward;
    private void OnEnable()
    {
        var currentLvl = Lvl.LV.currentLvl;
        // The three labels show the previous, current and next level, for example 4, 5 and 6 at
        // level 5.
        leftStarLvl.text = (currentLvl - 1).ToString();
        middleStarLvl.text = (currentLvl).ToString();
        rightStarLvl.text = (currentLvl + 1).ToString();

        fillBarStars.DOFillAmount(0.5f, 0.7f).OnComplete(OnBarFilled);
    }

    void OnBarFilled()
    {
        animatedStar.transform.DOPunchScale(Vector3.one * 1.5f, 0.6f, 0).OnComplete(OnStarPunched);
    }
    void OnStarPunched()
    {
        animatedTextReward.enabled = true;
        GameAnims.lerpTextLabel(uiGetBonusCoins.freeButton, 0, uiGetBonusCoins.freeCoins, 1f, OnRewardCounted);
    }
    void OnRewardCounted()
    {
        buttonCollect.SetActive(true);
        buttonAdsCollect.SetActive(true);
        var image = buttonAdsCollect.GetComponent<Image>();
        if (image != null)
        {
            // The ad button is shown either way and is only tinted grey while no video is ready to
            // play.
            if (!Adunion4Unity.Instance.IsVideoReadyPlay())
            {
                image.color = new Color(0.35f, 0.35f, 0.35f, 1);
            }
            else
            {
                image.color = new Color(1, 1, 1, 1);
            }
        }
    }

    private void OnDisable()
    {
        animatedStar.transform.localScale = Vector3.one;
        fillBarStars.fillAmount = 0;
        animatedTextReward.enabled = false;
        buttonCollect.SetActive(false);
        buttonAdsCollect.SetActive(false);
    }
}
