/*
 * Copies config values onto the interstitial ad component and the game manager. ApplyConfig sets
 * all four values from a parseJSON object, and ApplyParametherFromABTest then overrides single
 * values by key, so a cohort's overrides only stick if they run after ApplyConfig. Every
 * assignment is also written to the debug text.
 */
using System;
using Ads;
using UnityEngine;
using UnityEngine.UI;

namespace Config
{
	public class ConfigHandler : MonoBehaviour {

		[SerializeField] Text debugText;
		[Space(20)]
		[SerializeField] Interstitials insterstitials;
		[SerializeField] GameManager gameManager;

		/// <summary>
		/// Convert.ToInt32 throws a FormatException if the stored string is not an integer.
		/// </summary>
		public void ApplyConfig(parseJSON config){
			insterstitials.Frequency = Convert.ToInt32 (config.GetValue("interstitials_frequency"));
			debugText.text += "\ninterstitials_frequency: " + insterstitials.Frequency;
			insterstitials.FirstTimeDelay = Convert.ToInt32 (config.GetValue("interstitials_first_time_delay"));
			debugText.text += "\ninterstitials_first_time_delay: " + insterstitials.FirstTimeDelay;
			insterstitials.FirstLevelUp = Convert.ToInt32 (config.GetValue("interstitials_first_level_up"));
			debugText.text += "\ninterstitials_first_level_up: " + insterstitials.FirstLevelUp;

			// The flag is true only for the text "true" in any casing, so "True" gives true while
			// "1" or "yes" give false.
			gameManager.ChooseItemPanelPRO = ( config.GetValue("choose_item_panel_PRO_enabled").ToString().ToLower()) == "true";
			debugText.text += "\nchoose_item_panel_PRO_enabled: " + gameManager.ChooseItemPanelPRO;
		}

		/// <summary>
		/// Any key other than these four is written to the debug text and otherwise ignored.
		/// </summary>
		public void ApplyParametherFromABTest(string paramether, string val){
			debugText.text += "\n\nABTests: " + paramether + " " + val;
			if (paramether == "interstitials_frequency") {
				insterstitials.Frequency = Convert.ToInt32 ( val);
			} else if (paramether == "interstitials_first_time_delay") {
				insterstitials.FirstTimeDelay = Convert.ToInt32 ( val);
			} else if (paramether == "interstitials_first_level_up") {
				insterstitials.FirstLevelUp = Convert.ToInt32 ( val);
			} else if (paramether == "choose_item_panel_PRO_enabled") {
				gameManager.ChooseItemPanelPRO = ( val.ToString().ToLower()) == "true";
			}
		}
	}
}
