/*
 * Runs a step-by-step tutorial whose progress is saved in PlayerPrefs under "TutorialStep", where
 * each Step indexes the GameObject in ObjectStep shown for it. CheckFinishStep hides the current
 * step's object, advances and saves the step, then CheckStateGameDependTutorial resumes time,
 * launches some steps on its own and unlocks scrolling after the floor-upgrade step.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour {

	public static Tutorial T;
	public enum Step { Welcome, ByFloor, WaitWorkerThrowFirstItem, ClickWorker, ClickTruck, AvailableUpgradeFloor, AvailableUpgradeTruck, LvlUp, FinishTutorial }
	public Step currentStep;
	public bool finished;
	public GameObject arrowsButtonsScroll;


	public GameObject[] ObjectStep;
	public ScrollRect scrollGame;
	bool openScroll;
    public bool openPanelEarnings;


	void Start () {
        // Any opened floor marks the tutorial finished, so saves with existing progress skip it.
        if (GameManager.GM.openFloors > 0) {
            PlayerPrefs.SetInt("TutorialStep", (int) Tutorial.Step.FinishTutorial);
        }

        // With no saved key, GetInt returns 0, which starts at Welcome.
        currentStep = (Tutorial.Step)PlayerPrefs.GetInt ("TutorialStep");		
		CheckStateGameDependTutorial ();

		finished = currentStep == Tutorial.Step.FinishTutorial;

        if (currentStep == Tutorial.Step.FinishTutorial && openPanelEarnings)
            GameManager.GM.panelOfflineEarnings.SetActive(true);

    }

    public void LaunchStep()
    {
        ObjectStep[(int)currentStep].SetActive(true);		
	}

	public void CheckFinishStep( ) {
        // Only a step whose object is active can finish, so repeated calls advance once per shown
        // step.
        if (ObjectStep[(int)currentStep].activeInHierarchy)
        {
            ObjectStep[(int)currentStep].SetActive(false);
            if (currentStep == Tutorial.Step.LvlUp)
                FacebookAnalytics.Instance.SendEvent("tutorial_step5_levelUpAvatar");

            currentStep++;
            finished = currentStep == Tutorial.Step.FinishTutorial;
            PlayerPrefs.SetInt("TutorialStep", (int)currentStep);
            CheckStateGameDependTutorial();
            Ads.Interstitials.Instance.CheckTutorialFinished();
        }
		
	}

	private void CheckStateGameDependTutorial() {

        if (currentStep != Tutorial.Step.Welcome)
            Time.timeScale = 1;

        if (currentStep == Tutorial.Step.Welcome || currentStep == Tutorial.Step.WaitWorkerThrowFirstItem || currentStep == Tutorial.Step.ClickWorker)
            LaunchStep();

        // Steps after AvailableUpgradeFloor, such as AvailableUpgradeTruck, enable scrolling and
        // its arrow buttons.
        openScroll = currentStep > Tutorial.Step.AvailableUpgradeFloor;
        scrollGame.enabled = openScroll;
        arrowsButtonsScroll.SetActive(openScroll);
    }
}
