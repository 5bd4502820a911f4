/*
 * Drives one upgrade button, either a floor or the delivery, using its GameObject name as the key
 * into UpdateData.updates. UIUpdateData prices the next level from the cost table times the
 * prestige multiplier, refreshes the labels and then sets the button sprite. That sprite doubles
 * as the button's state: ChangeUpdate reads it to decide whether to ignore a press, open the
 * prestige panel or buy a level. After the last level, a floor with prestige left switches to
 * prestige mode, and UpPrestige resets it to level 0 with a higher multiplier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static UpdateData;

public class UIUpdateBehavior : MonoBehaviour
{

    public Text cost;
    public Text profitText;
    public Button updateButton;
    public double currentCostUpdate;
    /// <summary>
    /// DATAUPDATE
    /// </summary>
    UpdateData.Update updateData;
    public Text currentLvl;
    public static UIUpdateBehavior UB;
    public Text numberFloor;
    public Image barNewAddWorker;
    public Image barNewAddWorkerAnimation;
    public Color alfaColor;

    // PRESTIGE
    int multiplierPrestige = 1;
    /// <summary>
    /// Holds the saved prestige count plus one, so a value of 1 means no prestige yet.
    /// </summary>
    int prestige;
    public bool pressed;
    public Text prestigeText;
    public Text prestigeMultiplierText;
    public GameObject imageAvailableUpgrade;
    protected SpriteState spriteState = new SpriteState();

    public Quests.FloorQuest floorQuest;
    public UpgradeCarHelper upgradeCarHelper;

    private void Start()
    {
        updateData = UpdateData.updates[this.name];
        prestige = PlayerPrefs.GetInt("Prestige" + updateData.indexUpdate) + 1;
        updateButton = updateData.button;
        UIUpdateData();
    }

    /// <summary>
    /// Flashes the bar overlay white, then fades it toward alfaColor, stopping once both alphas
    /// agree to one decimal place.
    /// </summary>
    System.Collections.IEnumerator AlfaColor()
    {
        barNewAddWorkerAnimation.color = Color.white;
        barNewAddWorkerAnimation.enabled = true;
        while (System.Math.Round(barNewAddWorkerAnimation.color.a, 1) != System.Math.Round(alfaColor.a, 1))
        {
            barNewAddWorkerAnimation.color = Color.Lerp(barNewAddWorkerAnimation.color, alfaColor, Time.deltaTime * 3);
            yield return new WaitForSeconds(0.001f);
        }
        barNewAddWorkerAnimation.enabled = false;
    }


    public void UIUpdateData()
    {
        if (prestige > 1 && profitText != null)
        {
			// A saved count of 1 gives a multiplier of 2, a count of 2 gives 4, and a count of 3
			// gives 6; with no prestige the multiplier stays 1.
			multiplierPrestige = 2 * (prestige-1);
        }
        // The multiplier raises the price as well as the shown profit.
        currentCostUpdate = updateData.allCostUpdates[updateData.currentUpdate] * multiplierPrestige;
        if (profitText != null)
        {
            prestigeText.text = (prestige - 1).ToString();
            if (prestige > 1) prestigeMultiplierText.text = "PROFIT x " + multiplierPrestige;
            numberFloor.text = (updateData.indexUpdate + 1).ToString();
            profitText.text = "$+ " + NumberSystem.Output(updateData.GetData(1) * multiplierPrestige);

            // AMOUNT SPAWNTWORKERS
            int amountSpawntWorkerHere = UpdateData.UD.amountSpawntWorkers.FindAll(x => x == updateData.GetData(0)).Count;
            // Shows progress toward the next worker. At level 4 there are 3 workers, three levels
            // share that count and the first of them is level 3, so the fill is (1/3)*(4-3).
            barNewAddWorker.fillAmount = (1f / amountSpawntWorkerHere) * (updateData.currentUpdate - UpdateData.UD.findIndexForSliderSpawnWorkes[(int)updateData.GetData(0) - 1]);
            if (updateData.currentUpdate == 0) barNewAddWorker.fillAmount = 0;
        }

        if (updateData.currentUpdate == updateData.maxUpdate)
        {

            currentLvl.text = "LVL MAX";
            // While prestige is still possible, the button switches to prestige mode and the
            // method returns early, so CheckEnoughMoney cannot overwrite the prestige sprite.
            if (prestige <= GameManager.GM.maxPrestige && profitText != null)
            {
				cost.text = string.Empty;
				GetComponent<WorkerMachineryBehavior>().productInButtonUpgrade.enabled = false;
				ChangeButtonAvailablePrestige();
				return;
			}
			else
			{ 
				// CheckEnoughMoney and UpdateData.CheckAvailableUpdate both read this MAX text and
				// keep the button disabled.
				cost.text = "MAX";
			}
        }
        else
        {
            cost.text = NumberSystem.Output(currentCostUpdate);
			currentLvl.text = "LVL " + (updateData.currentUpdate + 1);
		}

		CheckEnoughMoney ();
    }


    public void ChangeUpdate()
    {
        // The not-coins sprite means the level is unaffordable or maxed, so the press is ignored.
        if (updateButton.GetComponent<Image>().sprite == GameManager.GM.notCoinsSpriteHudUpgrade)
        {
            return;
        }
        else if (updateButton.GetComponent<Image>().sprite == GameManager.GM.prestigeSpriteHudUpgrade)
        {
            GameManager.GM.panelPrestige.GetComponent<Prestige>().CurrentUpdatePrstige = this;
            GameManager.GM.panelPrestige.SetActive(true);
            return;
        }

        SoundManager.Instance.PlaySound(Sounds.Upgrade);

        // currentCostUpdate still holds the price of the level being bought, so the deduction
        // below must happen before UIUpdateData recomputes it.
        updateData.currentUpdate++;
        if (this.name.StartsWith("FLOOR"))
        {
            GetComponent<OtherUpdateBehavior>().BoostWorkers();

            // A name such as FLOOR2 yields floor number 3 for analytics.
            int floor = int.Parse(this.name.Replace("FLOOR", string.Empty)) + 1;
            AnalyticsManager.In.SendEvent(AnalyticsEvent.FloorUpgraded, floor);
        }
        else
        {
            upgradeCarHelper.OnUpgrade();
        }

        Income.I.ChangeCoins(-currentCostUpdate);
        UIUpdateData();
        if(this.floorQuest != null)
           floorQuest.OnFloorUpgrade(updateData.currentUpdate, prestige - 1);
        // A fill of zero means this level starts a new worker count, so the bar flashes.
        if (barNewAddWorker != null && barNewAddWorker.fillAmount == 0)
        {
            StartCoroutine(AlfaColor());
        }

        if (!Tutorial.T.finished && (Tutorial.Step.AvailableUpgradeFloor == Tutorial.T.currentStep))
        {
            Tutorial.T.CheckFinishStep();
        }

        if (!Tutorial.T.finished && (Tutorial.Step.AvailableUpgradeTruck == Tutorial.T.currentStep))
        {
            Tutorial.T.CheckFinishStep();
        }
        VibrationsManager.Instance.Vibrate(VibrateType.Light);
        Statistics.StatisticsManager.Instance.Increase("Upgrades", 1);
    }



    public void CheckEnoughMoney()
    {
        // Not coins
        if (GameManager.GM.coins < currentCostUpdate || cost.text == "MAX")
        {
            // Covers the unaffordable and the maxed case alike: the not-coins sprite is set and
            // the availability marker is hidden.
            updateButton.GetComponent<Image>().sprite = GameManager.GM.notCoinsSpriteHudUpgrade;
            spriteState.pressedSprite = GameManager.GM.pressedNotCoinsSpriteHudUpgrade;
            updateButton.spriteState = spriteState;
            imageAvailableUpgrade.SetActive(false);

            return;
        }

        updateButton.GetComponent<Image>().sprite = GameManager.GM.basicSpriteHudUpgrade;
        spriteState.pressedSprite = GameManager.GM.basicPressedSpriteHudUpgrade;
        updateButton.spriteState = spriteState;
        imageAvailableUpgrade.SetActive(true);
    }

    void ChangeButtonAvailablePrestige()
    {
        updateButton.GetComponent<Image>().sprite = GameManager.GM.prestigeSpriteHudUpgrade;
        spriteState.pressedSprite = GameManager.GM.pressedPrestigeSpriteHudUpgrade;
        updateButton.spriteState = spriteState;
        imageAvailableUpgrade.SetActive(false);
    }


    // ///////////////
    // PRESTIGE
    // ///////////////


    public void UpPrestige()
    {
        // Stops any press-and-hold on OtherUpdateBehavior so holding cannot buy levels right after
        // the reset.
        GetComponent<OtherUpdateBehavior>().pressed = false;
        GetComponent<OtherUpdateBehavior>().time = 0;
        prestige++;
        // Stores the count without the internal plus one, which matches how Start reads it.
        PlayerPrefs.SetInt("Prestige" + updateData.indexUpdate, prestige - 1);
        updateData.currentUpdate = 0;
        UIUpdateData();

        GetComponent<WorkerMachineryBehavior>().productInButtonUpgrade.enabled = true;
        GetComponent<WorkerMachineryBehavior>().RestartPrestigeWorkers();
        SaveManager.SM.Save();

        Fix();
    }

    public void Fix()
    {
        // Sends a synthetic pointer-up to this object, which reaches
        // OtherUpdateBehavior.OnPointerUp and clears its pressed state.
        PointerEventData data = new PointerEventData(EventSystem.current);
        ExecuteEvents.Execute(this.gameObject, data, ExecuteEvents.pointerUpHandler);
    }

    public int GetCurrentLevel()
    {
        // Zero-based level, used as the index into the cost and data tables.
        return updateData.currentUpdate;
    }

    public int GetPrestige()
    {
        return prestige - 1;
    }

    public int GetMultiplierPrestige()
    {
        return multiplierPrestige;
    }

}
