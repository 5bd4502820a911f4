/*
 * Shows each floor's current milestone quest and pays a reward when it is met. Quests run in a
 * fixed chain: reach level 25, then level 75, then 2, 5 and 10 stars, then completed. The quest is
 * not saved: on Start, SetQuest works it out from the parent UIUpdateBehavior's level and prestige
 * stars. After that, OnFloorUpgrade checks the goal, moves on by at most one stage and redraws the
 * text.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Quests
{
    public class FloorQuest : MonoBehaviour
    {
        [SerializeField] private GameObject rewardIcon;
        [SerializeField] private Text questText;

        private Quest quest;

        enum Quest
        {
            None,
            UpgradeTo25,
            UpgradeTo75,
            StarsReach2,
            StarsReach5,
            StarsReach10,
            Completed
        }

        private void Start()
        {
            Init();
        }

        private void Init()
        {
            // Needs a UIUpdateBehavior on this object or a parent; its prestige value is passed on
            // as the star count.
            var uiUpdateBehavior = GetComponentInParent<UIUpdateBehavior>();
            SetQuest(uiUpdateBehavior.GetCurrentLevel(), uiUpdateBehavior.GetPrestige());
            UpdateView(uiUpdateBehavior.GetCurrentLevel(), uiUpdateBehavior.GetPrestige());
        }

        public void OnFloorUpgrade(int level, int stars)
        {
            CheckQuestCompleted(level, stars);
            UpdateView(level, stars);
        }

        /// <summary>
        /// Chooses a starting quest from level and stars. With 0 stars, level 10 gives UpgradeTo25
        /// and level 40 gives UpgradeTo75. With stars present the level is ignored: 1 star gives
        /// StarsReach2, 3 gives StarsReach5, 7 gives StarsReach10, and 10 or more gives Completed.
        /// </summary>
        private void SetQuest(int level, int stars)
        {
            if (stars == 0)
            {
                if (level < 25)
                {
                    quest = Quest.UpgradeTo25;
                }
                else if (level >= 25)
                {
                    quest = Quest.UpgradeTo75;
                }
            }
            else
            {
                if (stars == 1)
                    quest = Quest.StarsReach2;
                else if (stars < 5)
                    quest = Quest.StarsReach5;
                else if (stars < 10)
                quest = Quest.StarsReach10;
                else
                    quest = Quest.Completed;
            }
        }

        /// <summary>
        /// Moves forward by at most one stage per call, with one reward for each stage. If the
        /// level jumps from 20 to 80 while on UpgradeTo25, that call only gives one reward and
        /// moves to UpgradeTo75. The next call then finishes that stage as well.
        /// </summary>
        private void CheckQuestCompleted(int level, int stars)
        {

            // Completed and None have no case, so once the chain ends, further upgrades give no
            // more rewards.
            switch (quest)
            {
                case Quest.UpgradeTo25:
                    if (level >= 25)
                    {
                        GiveReward();
                        quest = Quest.UpgradeTo75;
                    }

                    break;
                case Quest.UpgradeTo75:
                    if (level >= 75)
                    {
                        GiveReward();
                        quest = Quest.StarsReach2;
                    }

                    break;
                case Quest.StarsReach2:
                    if (stars >= 2)
                    {
                        GiveReward();
                        quest = Quest.StarsReach5;
                  }

                    break;
                case Quest.StarsReach5:
                    if (stars >= 5)
                    {
                        GiveReward();
                        quest = Quest.StarsReach10;
                    }

                    break;
                case Quest.StarsReach10:
                    if (stars >= 10)
                    {
                        GiveReward();
                        quest = Quest.Completed;
                    }

                    break;
            }
        }

        private void UpdateView(int level, int stars)
        {
            // For the Completed quest, the reward icon is hidden and the text cleared. A None
            // quest leaves the view as it was.
            switch (quest)
            {
                case Quest.UpgradeTo25:
                    questText.text = "Upgrade to lvl 25(" + level.ToString() + ")";
                    break;
                case Quest.UpgradeTo75:
                    questText.text = "Upgrade to lvl 75(" + level.ToString() + ")";
                    break;
                case Quest.StarsReach2:
                    questText.text = "Reach 2 stars (" + stars + ")";
                    break;
                case Quest.StarsReach5:
                    questText.text = "Reach 5 stars (" + stars + ")";
                    break;
                case Quest.StarsReach10:
                    questText.text = "Reach 10 stars (" + stars + ")";
                    break;
                case Quest.Completed:
                    rewardIcon.SetActive(false);
                    questText.text = string.Empty;
                    break;
            }
        }

        private void GiveReward()
        {
            // Every stage gives the same call with 10.0; the panel decides what that amount means.
            GameManager.GM.rewardPanel.OpenRewardPanel(10.0);
        }

        /// <summary>
        /// Editor-only helper from the component's context menu. It hides the reward icon on every
        /// FloorQuest in the scene and stops their Images from taking clicks.
        /// </summary>
        [ContextMenu("Test")]
        public void TestMethod()
        {
            FloorQuest[] floorQuests = FindObjectsOfType<FloorQuest>();

            foreach (var floorQuest in floorQuests)
            {
                floorQuest.rewardIcon.SetActive(false);
                floorQuest.GetComponent<Image>().raycastTarget = false;
            }
        }
    }
}
