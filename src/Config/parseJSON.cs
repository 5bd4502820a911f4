/*
 * Holds config values as strings, seeded with built-in defaults. SetParamether only overwrites
 * keys the constructor added, so the key set never grows. GetValue throws KeyNotFoundException for
 * any other key. aBTests stays null until a parse fills it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Config{
	public class parseJSON {
		public Dictionary<string,string> Paramethers;

		public List<ABTest> aBTests;

		public parseJSON(){
			Paramethers = new Dictionary<string, string> ();
			Paramethers.Add ("banner_enabled", "false");
			Paramethers.Add ("interstitials_frequency", "300");
			Paramethers.Add ("interstitials_first_time_delay", "120");
			Paramethers.Add ("interstitials_first_level_up", "3");
			Paramethers.Add ("choose_item_panel_PRO_enabled", "true");
			Paramethers.Add ("ab_test_new_users", "100");
		}

		public void SetParamether(string paramether, string val){
			if (Paramethers.ContainsKey (paramether)) {
				
				Paramethers [paramether] = val;
			}
		}

		public string GetValue(string paramether){
			return Paramethers [paramether];
		}

	}
}
