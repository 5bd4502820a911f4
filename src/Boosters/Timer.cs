/*
 * Drives one booster button through a cycle. StartTimer shows the button and runs a countdown
 * (state Timer) whose ring shrinks from full; when it runs out, the state becomes
 * WaitingToActivate and the BoosterBase on the same GameObject gets OnTimerEnded. OnClick_Activate
 * switches to Activated, tells the booster its effect started, and counts effectDuration down,
 * showing the remaining time as minutes and seconds on a second ring. When that reaches zero, the
 * booster gets OnEffectEnded and the state returns to WaitingToActivate. The label and the
 * analytics event are picked by which booster component sits beside this one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Boosters
{
    public class Timer : MonoBehaviour
    {
        /// <summary>
        /// Update acts only on Timer and Activated; WaitingToActivate does nothing until another
        /// call changes the state.
        /// </summary>
        public enum State { Timer, WaitingToActivate, Activated }

        [SerializeField]
        private Text timerText;
        public float effectDuration;

        [SerializeField]
        private Image buttonImage;
        
        private BoosterBase booster;
        public State state;
        /// <summary>
        /// currentTimer is shared by both countdowns. StartTimer does not set it, so the Timer
        /// phase starts from whatever value it already holds, while OnClick_Activate overwrites it
        /// with effectDuration.
        /// </summary>
        public float currentTimer, durationPossibleActivation;
        public Image circleFillBar, blackCircleFillBar;
        public Animator GrowButton;
        public Image advertisingBadge;

        private void Start()
        {
            booster = GetComponent<BoosterBase>();
        }

        public void StartTimer()
        {
            advertisingBadge.enabled = true;
            GrowButton.enabled = true;
            blackCircleFillBar.fillAmount = 1;
            state = State.Timer;
            booster.OnTimerStarted();
            buttonImage.GetComponent<Button>().enabled = true;
            circleFillBar.fillAmount = 1;
            circleFillBar.enabled = true;

            DisplayBoosterName();
            SendAnalyticsEvent();
        }

        private void DisplayBoosterName()
        {
            // The checks run in this order and the first component found wins; if none is present,
            // the label keeps its previous text.
            if(GetComponent<BoosterFrenzy>() != null)
                timerText.text = "SPEED X2";
            else if (GetComponent<BoosterBasketball>() != null)
                timerText.text = "BOOST X2";
            else if (GetComponent<BoosterGold>() != null)
                timerText.text = "PROFIT X2";
            else if (GetComponent<BoosterMonster>() != null)
                timerText.text = "PROFIT X2";
        }

        // send analytics event with booster name
        private void SendAnalyticsEvent()
        {
            // Only these three booster types send an appear event; any other type sends nothing.
            if (GetComponent<BoosterFrenzy>() != null)
                AnalyticsManager.In.SendEvent(AnalyticsEvent.FrenzyBooster_Appear);
            else if (GetComponent<BoosterBasketball>() != null)
                AnalyticsManager.In.SendEvent(AnalyticsEvent.BasketballBooster_Appear);
            else if (GetComponent<BoosterGold>() != null)
                AnalyticsManager.In.SendEvent(AnalyticsEvent.GoldBooster_Appear);
        }

        private void Update()
        {
            if (state == State.Timer)
            {
                if (currentTimer >= 0)
                {
                    currentTimer -= Time.deltaTime;
                    // Equals currentTimer / durationPossibleActivation, e.g. 4 s left of 10 gives
                    // a fill of 0.4.
                    circleFillBar.fillAmount = 1f / (durationPossibleActivation / currentTimer);
                }
                else
                {
                    state = State.WaitingToActivate;
                    booster.OnTimerEnded();
                }
            }

            if (state == State.Activated)
            {
                if (currentTimer >= 0)
                {
                    // Dividing by Time.timeScale undoes time scaling, so the effect lasts
                    // effectDuration real seconds: at timeScale 2 a scaled delta of 0.033 becomes
                    // 0.0167.
                    currentTimer -= Time.deltaTime / Time.timeScale;
                    timerText.text = FloatToTime(currentTimer);
                    blackCircleFillBar.fillAmount = 1f / (effectDuration / currentTimer);
                }
                else
                {
                    booster.OnEffectEnded();
                    state = State.WaitingToActivate;

                }
            }
        }

        public void SetSelectedBooster()
        {
            AdsManager.In.selectedBooster = this;
        }

        public void OnClick_Activate()
        {
            advertisingBadge.enabled = false;
            GrowButton.enabled = false;
            GrowButton.transform.localScale = Vector3.one;
            circleFillBar.enabled = false;
            state = State.Activated;
            booster.OnEffectStarted();
            currentTimer = effectDuration;
            buttonImage.GetComponent<Button>().enabled = false;
            SoundManager.Instance.PlaySound(Sounds.BoosterActivated);
        }

        public static string FloatToTime(float toConvert)
        {
            // 125 seconds gives Floor(125/60) = 2 and Floor(125) % 60 = 5, printed as "02:05".
            return string.Format("{0:#00}:{1:00}", Mathf.Floor(toConvert / 60), (Mathf.Floor(toConvert) % 60));
        }

        #region Debug
        [ContextMenu("Test_FinishTimer")]
        public void FinishTimer()
        {
            if (state == State.Timer)
            {
                // A small positive value lets the regular Update branch end the running phase a
                // frame later, so the booster callbacks still fire.
                currentTimer = 0.01f;
            }
            else if (state == State.Activated)
            {
                currentTimer = 0.01f;
            }
        }
        #endregion
    }
}
