/*
 * Tracks the player's level and experience and the bonus coins given for each level. Awake builds
 * the tables of experience needed per level and bonus coins per level. IncreaseExpLvl adds
 * experience and animates the bar. The level-up button becomes active once the bar is full. LvlUp
 * moves up a level, opens the bonus panel with a free reward and a triple ad reward, and unlocks
 * floors. LoadDataLvl restores the saved level and experience. All these methods share currentLvl,
 * currentExp and barExp.fillAmount, and that fill amount is what decides whether level-up is
 * offered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Lvl : MonoBehaviour
{
    public static Lvl LV;

    public int currentLvl = 1;
    public int maxLvl;
    /// <summary>
    /// Index currentLvl - 1 holds the experience needed to leave that level.
    /// </summary>
    public List<double> expUpLvl = new List<double>();
    /// <summary>
    /// After LvlUp, index currentLvl - 2 holds the reward for the level just reached.
    /// </summary>
    public List<double> bonusCoins = new List<double>();
    private double multiplierCoins = 80;
    private double multiplierExp = 200;
    public double currentExp;
    public Text textLvl;
    public Image barExp;
    public Button lvlUp;
    public Button lvlUp2;
    public GameObject panelBonusLvlUp;

    private Sprite basicSprite;
    /// <summary>
    /// Index of the most recent multiple of 5 while the bonus table is built; it starts at 0.
    /// </summary>
    private int lastFifthIndex;

    public Sprite ImageActiveUpLvl;
    public Sprite ImageInActiveUpLvl;

    public GameObject FingerHelper;

    /// <summary>
    /// maxLvl must already be set, because it fixes how many entries each table gets. Bonus coins
    /// start at 80, 320, 720, 1280 and 2000; level index 5 doubles the previous value and adds 80 *
    /// 10, giving 4800. The power uses integer i / 5. Experience starts at 200 and is multiplied by
    /// 1.8 each step.
    /// </summary>
    void Awake()
    {
        LV = this;
        basicSprite = lvlUp.GetComponent<Image>().sprite;

        bonusCoins.Add(multiplierCoins);

        for (int i = 0; i < maxLvl; i++)
        {
            if(i>0)
            {
                if(i % 5 == 0)
                {
                    lastFifthIndex = i;
                    bonusCoins.Add(bonusCoins[i-1]* 2 + 80f*Mathf.Pow(10,i/5));
                }
                else
                    bonusCoins.Add(bonusCoins[i-1] + bonusCoins[lastFifthIndex] + 160*(i%5)*Mathf.Pow(10, i/5));
            }
            expUpLvl.Add(multiplierExp);
            multiplierExp *= 1.8f;
        }
        // Overrides the first threshold, so leaving level 1 needs 400 experience instead of 200.
        expUpLvl[0] = 400;
    }

    /// <summary>
    /// At max level, gained experience is ignored. Otherwise it keeps adding up past the threshold.
    /// </summary>
    public void IncreaseExpLvl(double exp)
    {
        if(currentLvl == maxLvl)
            return;
        currentExp += exp;
        StartCoroutine(AnimtionIncreaseExp());
    }
    IEnumerator AnimtionIncreaseExp()
    {
        float currentFillAmount = barExp.fillAmount;
        // The AudioSource that plays when the button turns active is muted if the bar was already
        // full before this gain.
        GetComponent<AudioSource>().volume = barExp.fillAmount < 1 ? 1 : 0f;

        // Fill ratio toward the next level. For example, 300 of 400 gives 0.75, and the result is
        // clamped to the range 0 to 1.1.
        float endPointFillAmonut = (float)(currentExp/expUpLvl[currentLvl - 1]);
        endPointFillAmonut = Mathf.Clamp(endPointFillAmonut, 0, 1.1f);
        // Moves the bar in steps of 0.01 every 0.01 seconds, then snaps to the exact end value.
        for(float i = currentFillAmount; i <= endPointFillAmonut; i+= 0.01f)
        {
            barExp.fillAmount = i;
            yield return new WaitForSeconds(0.01f);
        }
        barExp.fillAmount = endPointFillAmonut;
        CheckActiveButtonUpLvl();
    }

    /// <summary>
    /// CancelInvoke drops the pending 20-second finger hint. Experience and the bar are reset only
    /// while still below max level.
    /// </summary>
    public void LvlUp()
    {
        CancelInvoke();
        currentLvl++;
        if(currentLvl < maxLvl)
        {

            textLvl.text = "LEVEL " + currentLvl.ToString();
            currentExp = 0;
            barExp.fillAmount = 0;     
        }
        else
        {
            textLvl.text = "MAXLEVEL " + currentLvl.ToString();
        }
        var script = panelBonusLvlUp.GetComponent<UIGetBonusCoins>();
        // currentLvl is at least 2 here, so going from 1 to 2 reads bonusCoins[0] = 80 and offers
        // 240 for the ad.
        double tempBonusCoins = bonusCoins[currentLvl- 2];
        script.freeButton.text = NumberSystem.Output(tempBonusCoins);
        script.freeCoins = tempBonusCoins;
        script.adsButton.text = NumberSystem.Output(tempBonusCoins * 3);
        script.adsCoins = tempBonusCoins * 3;
        panelBonusLvlUp.SetActive(true);

        AnalyticsManager.In.SendEvent(AnalyticsEvent.LevelUp, currentLvl);

        // The button stays inactive until CheckActiveButtonUpLvl sees the bar full again.
        lvlUp.interactable = false;
        lvlUp.GetComponent<Image>().sprite = ImageInActiveUpLvl;
        lvlUp.GetComponent<Animator>().enabled = false;
        lvlUp.GetComponent<Image>().sprite = basicSprite;
        lvlUp2.enabled = false;
        OpenFloors();
        SoundManager.Instance.PlaySound(Sounds.OnLevelUp);

        if(!Tutorial.T.finished)
            Tutorial.T.CheckFinishStep();

        FingerHelper.SetActive(false);
    }


    /// <summary>
    /// A saved level of 0 is treated as level 1.
    /// </summary>
    public void LoadDataLvl(int lvl, double exp)
    {
        currentLvl = lvl;
        if(lvl == 0)
            currentLvl = 1;
        if(currentLvl < maxLvl)
        {
            textLvl.text = "LEVEL " + currentLvl.ToString();
        }
        else
        {
            textLvl.text = "MAXLEVEL " + currentLvl.ToString();
        }
        currentExp = exp;

        // At max level the bar shows full and the button check is skipped.
        if(currentLvl >= maxLvl)
        {
            barExp.fillAmount = 1;
            OpenFloors();
            return;
        }
        barExp.fillAmount = (float)(currentExp / expUpLvl[currentLvl -1]);
        GetComponent<AudioSource>().volume = barExp.fillAmount < 1 ? 1 : 0f;
        CheckActiveButtonUpLvl();
        OpenFloors();
    }

    /// <summary>
    /// The first loop handles floors in order while currentLvl + 5 &gt;= i * 5, showing the
    /// ad-purchase image once currentLvl &gt;= i * 5 - 2. At level 3, floor 1 qualifies (3 &gt;=
    /// 3), and at floor 2 the loop stops because 8 &lt; 10. The second loop removes the lock while
    /// currentLvl &gt;= i * openFloorEachAmountLvl; with a step of 5 at level 7, floors 0 and 1 are
    /// unlocked.
    /// </summary>
    private void OpenFloors()
    {
        for(int i = 0; i < GameManager.GM.currentAmountFloors; i++)
        {
            if(currentLvl + 5 >= i*5)
            {
                if(SaveManager.SM.emptyFloors[i].gameObject.activeInHierarchy == true)
                {
                    if(SaveManager.SM.emptyFloors[i].GetComponent<InicCostEmptyFloor>().byAdsFloorAreaImage.activeInHierarchy == false)
                    {
                        if(currentLvl >= i*5 - 2)
                        {
                            SaveManager.SM.emptyFloors[i].GetComponent<InicCostEmptyFloor>().byAdsFloorAreaImage.SetActive(true);
                        }
                    }
                }
            }
            else
                break;
        }

        for(int i =0; i < GameManager.GM.currentAmountFloors; i++)
        {
            if(currentLvl >= i*UpdateData.UD.openFloorEachAmountLvl)
            {
                SaveManager.SM.emptyFloors[i].GetComponent<InicCostEmptyFloor>().lockForByFreeFloor.SetActive(false);
            }
            else
                break;
        }
    }

    private void CheckActiveButtonUpLvl()
    {
        // 0.999 tolerates float rounding just short of 1. The interactable check
        // makes the sound and hint trigger once per level.
        if (barExp.fillAmount >= 0.999f && lvlUp.interactable == false)
        {
            GetComponent<AudioSource>().Play();
            lvlUp.interactable = true;
            lvlUp.GetComponent<Image>().sprite = ImageActiveUpLvl;
            lvlUp.transform.GetComponent<Animator>().enabled = true;
            if(!Tutorial.T.finished && Tutorial.T.currentStep == Tutorial.Step.LvlUp)
                Tutorial.T.LaunchStep();
            lvlUp2.enabled = true;

            // After 20 seconds with level-up still untaken, the hint finger appears.
            Invoke("ShowFingerIfLvlUpAvailable", 20);
        }
    }

    private void ShowFingerIfLvlUpAvailable()
    {
        if(lvlUp.interactable)
            FingerHelper.SetActive(true);
    }

    /// <summary>
    /// Levels up only when no UI panel is open, and cancels pending invokes first.
    /// </summary>
    private void CheckFinishOpenPanels()
    {
        if (UIManager.In.IsAnyPanelOpened() == false)
        {
            CancelInvoke();
            LvlUp();
        }
    }
}
