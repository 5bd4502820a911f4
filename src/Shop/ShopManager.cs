/*
 * Keeps track of the permanent-boosters purchase and shows it in the shop and on the statistics
 * screen. Awake stores the static Instance and reads the flag from PlayerPrefs; a missing key
 * reads as 0, which means not purchased. Start, and every successful purchase, switches the buy
 * button and the "purchased" text, then applies the boosts. A purchase also writes the flag back
 * so it is still there in later sessions.
 */
using UnityEngine;
using Facebook.Unity;
using UnityEngine.UI;

namespace Shop
{
    public class ShopManager : MonoBehaviour
    {
        public static ShopManager Instance;

        [HideInInspector] public bool PermanentBoostersPurchased;

        [SerializeField] private GameObject permanentBoostersBuyButton;
        [SerializeField] private GameObject permanentBoosterPurchasedText;

        [SerializeField] private StatisticsScreen statisticsScreen;
        [SerializeField] private GameObject restoreButton;

        private void Awake ()
        {
            Instance = this;
            PermanentBoostersPurchased = PlayerPrefs.GetInt ("PermanentBoostersPurchased") == 1;
        }

        private void Start ()
        {
            UpdateView ();

            UpdateStatisticsScreen ();
        }

        [ContextMenu ("Test_OnSuccessPurchase_PermanentBoosters")]
        public void OnSuccessPurchase_PermanentBoosters ()
        {
            print ("x2 OnSuccessPurchase_PermanentBoosters");
            PermanentBoostersPurchased = true;
            PlayerPrefs.SetInt ("PermanentBoostersPurchased", 1);
            UpdateView ();

            UpdateStatisticsScreen ();
        }

        private void UpdateView ()
        {
            permanentBoostersBuyButton.SetActive (!PermanentBoostersPurchased);
            permanentBoosterPurchasedText.SetActive (PermanentBoostersPurchased);
        }

        private void UpdateStatisticsScreen ()
        {
            // The multipliers go to the statistics screen only when the boosters are owned.
            // Otherwise the screen is left unchanged.
            if (PermanentBoostersPurchased)
            {
                statisticsScreen.ChangeProfit (2);
                statisticsScreen.ChangeOfflineCoin (2);
                statisticsScreen.ChangeSpeedWorkers (20);
            }
        }

        private void ShowRestoreButton ()
        {
            restoreButton.SetActive (true);
        }

        /// <summary>
        /// skuId is not checked, so every successful purchase reported here grants the permanent
        /// boosters.
        /// </summary>
        public void OnPurchaseSuccess (string skuId)
        {
            OnSuccessPurchase_PermanentBoosters();
        }
    }
}
