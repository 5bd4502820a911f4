/*
 * Shows a pointing finger while the player can afford the car upgrade and hides it once the
 * upgrade is made.
 */
using UnityEngine;

public class UpgradeCarHelper : MonoBehaviour
{ 
    [SerializeField] private UIUpdateBehavior carUpgrade;
    [SerializeField] private GameObject finger;

    public void ActivateFinger()
    {
        // The comparison is strict, so with coins exactly equal to the cost the finger stays
        // hidden.
        finger.SetActive(GameManager.GM.coins > carUpgrade.currentCostUpdate);
    }

    public void OnUpgrade()
    {
        GameManager.GM.amountTruckFull = 0;
        finger.SetActive(false);
    }
}
