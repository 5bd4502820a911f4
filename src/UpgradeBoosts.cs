/*
 * Holds a static instance that shows upgrade-level progress toward the milestones 15, 30 and 45.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeBoosts : MonoBehaviour
{
    public static UpgradeBoosts UB;
    private int currentLvlUpdate;
    public double currentExp;
    public Text textLvlUpdateBoost;
    public Image barExp;

    private int maxLvl = 45;
    private List<int> upLvlUpdateBoosts = new List<int>() { 15, 30, 45 };

    private void Awake()
    {
        UB = this;
    }

    public void SetExpBoost(int currentLvlUpdate)
    {
        // Level 20 gives index 1, a fill of 20/30 ≈ 0.67 and the label "LVL 30".
        int index = currentLvlUpdate / 15;
        // The top level is handled separately because 45 / 15 = 3 is past the list's last index.
        if (currentLvlUpdate == maxLvl)
        {
            textLvlUpdateBoost.text = "LVL " + upLvlUpdateBoosts[upLvlUpdateBoosts.Count-1];
            barExp.fillAmount = 1;
        }
        else
        {
            barExp.fillAmount = (float)currentLvlUpdate / upLvlUpdateBoosts[index];
            textLvlUpdateBoost.text = "LVL " + upLvlUpdateBoosts[index];
        }
    }
}
