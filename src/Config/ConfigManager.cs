/*
 * Loads the game config at startup and hands it to the other config components on the same
 * GameObject. The Start coroutine downloads JSON, parses it into the shared Config object and
 * caches the raw text to a file. If the download fails, it reads the cached file only for users
 * who already have an A/B test record. It then applies the defaults, drops the user out of any
 * test the config no longer lists, and lets ABTestsManager join or reapply a cohort. If nothing is
 * loaded, Config keeps the built-in defaults from its constructor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using System.IO;

namespace Config{
	public class ConfigManager : MonoBehaviour {
		/// <summary>
		/// ConfigHandler and ABTestsManager read this same instance through GetComponent, so all
		/// three components must sit on one GameObject.
		/// </summary>
		public parseJSON Config = new parseJSON();

		[SerializeField] Text debugText;

		/// <summary>
		/// A value set in the Inspector replaces this initializer.
		/// </summary>
		[SerializeField] string url = "https://configs.example/WorkersFactoryConfig.json";


		// Use this for initialization
		IEnumerator Start () {
			WWW www = new WWW(url);
			yield return www;

			if (www.error == null) { //success loaded from server
				debugText.text += "\nconfig loaded from server:  " + url + " \n";
				Processjson(www.text);
				SaveConfigToFile(www.text);
				}
			else {
				Debug.Log("ERROR: " + www.error);//если не загрузился конфиг с сервера, загружаем последний сохранённый из памяти телефона
				// The key exists once a user has been put in a cohort or in the reference group. A
				// first-time user with no connection keeps the built-in defaults.
				if(PlayerPrefs.HasKey("ABTEST")){ //если мы учавствуем в тестированиях и не смогли загрузить AB test, грузим с памяти
					LoadConfigFromFile ();
					}
			}
				
			// Defaults are applied first, so a cohort's overrides applied later by
			// TryJoinToTestGroup replace them.
			this.GetComponent<ConfigHandler>().ApplyConfig (Config); 
			// This check runs before joining, so a user whose test id has disappeared is set to
			// NONE_REFERENCE_GROUP and TryJoinToTestGroup does not reapply it.
			CheckIfABTestsTurnedOff ();
			this.GetComponent<ABTestsManager> ().TryJoinToTestGroup (Config);// при каждом перезапуске приложения проверяем а не отключили ли наш любимый ab тест. Функция также проверяет а не пытается ли присоединиться к тестированию
			//до вызова функции присоединения
		}

		void CheckIfABTestsTurnedOff(){
			List<string> testNames = new List<string>();
			for (int i = 0; i < Config.aBTests.Count; i++) {
				testNames.Add (Config.aBTests [i].id);
			}
			//дебажим в абтест менеджере
			this.GetComponent<ABTestsManager> ().CheckIfABTestTurnedOff (testNames);

		}



		/// <summary>
		/// Only the five listed default keys are copied. SetParamether also skips any key the
		/// constructor did not seed.
		/// </summary>
		void Processjson(string jsonString){

			JsonData jsonData = JsonMapper.ToObject(jsonString);
			if (jsonData ["DefaultValues"].Keys.Contains ("interstitials_frequency")) {
				Config.SetParamether ("interstitials_frequency", jsonData ["DefaultValues"] ["interstitials_frequency"].ToString ());
			}
			if (jsonData ["DefaultValues"].Keys.Contains ("interstitials_first_time_delay")) {
				Config.SetParamether ("interstitials_first_time_delay", jsonData ["DefaultValues"] ["interstitials_first_time_delay"].ToString ());
			}
			if (jsonData ["DefaultValues"].Keys.Contains ("interstitials_first_level_up")) {
				Config.SetParamether ("interstitials_first_level_up", jsonData ["DefaultValues"] ["interstitials_first_level_up"].ToString ());
			}
			if (jsonData ["DefaultValues"].Keys.Contains ("choose_item_panel_PRO_enabled")) {
				Config.SetParamether ("choose_item_panel_PRO_enabled", jsonData ["DefaultValues"] ["choose_item_panel_PRO_enabled"].ToString ());
			}
			if (jsonData ["DefaultValues"].Keys.Contains ("ab_test_new_users")) {
				Config.SetParamether ("ab_test_new_users", jsonData ["DefaultValues"] ["ab_test_new_users"].ToString ());
			}
			// The list is replaced only when the array has entries. With an empty array, the
			// previously held list stays as it is.
			if (jsonData ["ABTests"].Count > 0) {
				Config.aBTests = new List<ABTest>();

				for (int i = 0; i < jsonData ["ABTests"].Count; i++) {
					ABTest abTest = new ABTest();
					abTest.id = ((jsonData ["ABTests"] [i] ["id"]).ToString());
						string cohortWeightInString = jsonData ["ABTests"] [i] ["CohortWeight"].ToString();
						// A comma is read as the decimal point. Integer strings follow the device
						// culture.
						if (cohortWeightInString.Contains (",")) {
							// For example "12,5" becomes "12.5" and parses to 12.5. ABTestsManager
							// compares the running sum of weights with a random value from 0 to
							// 100.
							abTest.CohortWeight = float.Parse (cohortWeightInString.Replace (",", "."), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
						} else if (cohortWeightInString.Contains (".")) {
							abTest.CohortWeight = float.Parse (cohortWeightInString, System.Globalization.CultureInfo.InvariantCulture);
						} else {
							abTest.CohortWeight = float.Parse (cohortWeightInString);
						}

					// Only these four keys are kept from a test's values. Any other key in the
					// JSON is dropped.
					Dictionary<string,string> values = new Dictionary<string,string>();
					if (jsonData ["ABTests"] [i]["values"].Keys.Contains ("interstitials_frequency")) {
						values.Add ("interstitials_frequency", (jsonData ["ABTests"] [i] ["values"]["interstitials_frequency"]).ToString());
					}
					if (jsonData ["ABTests"] [i]["values"].Keys.Contains ("interstitials_first_time_delay")) {
						values.Add ("interstitials_first_time_delay", (jsonData ["ABTests"] [i] ["values"]["interstitials_first_time_delay"]).ToString());
					}
					if (jsonData ["ABTests"] [i]["values"].Keys.Contains ("interstitials_first_level_up")) {
						values.Add ("interstitials_first_level_up", (jsonData ["ABTests"] [i] ["values"]["interstitials_first_level_up"]).ToString());
					}
					if (jsonData ["ABTests"] [i]["values"].Keys.Contains ("choose_item_panel_PRO_enabled")) {
						values.Add ("choose_item_panel_PRO_enabled", (jsonData ["ABTests"] [i] ["values"]["choose_item_panel_PRO_enabled"]).ToString());
					}
					abTest.Paramethers = values;
					Config.aBTests.Add (abTest);
					}
				}
				DebugValues ();
			}

		/// <summary>
		/// Writes one block per test. The four parameter lines show the default values, not that
		/// test's own values.
		/// </summary>
		private void DebugValues(){
			debugText.text += "\n";
			debugText.text += "\n \nAB Tests:";
			for (int i = 0; i < Config.aBTests.Count; i++) {
				debugText.text += "\n" +
					" interstitials_frequency " + Config.GetValue ("interstitials_frequency") + "\n" +
					" interstitials_first_time_delay " + Config.GetValue ("interstitials_first_time_delay") + "\n" +
					" interstitials_first_level_up " + Config.GetValue ("interstitials_first_level_up") + "\n" +
					"choose_item_panel_PRO_enabled " + Config.GetValue ("choose_item_panel_PRO_enabled") + "\n" +
					" id " + Config.aBTests [i].id + " CohortWeight " + Config.aBTests [i].CohortWeight ;

			}
			debugText.text += "\n";
		}

		/// <summary>
		/// Overwrites the whole cached file on every successful download.
		/// </summary>
		private void SaveConfigToFile(string saveStr){
			// Write JSON file
			File.WriteAllText(Application.persistentDataPath + "/save.txt", saveStr);
		 	debugText.text += "\nconfig saved to file";
		}


		/// <summary>
		/// If no file exists, nothing is parsed and Config keeps whatever it already held.
		/// </summary>
		private void LoadConfigFromFile(){

		if (File.Exists(Application.persistentDataPath + "/save.txt"))
		{
			// Read the entire file and save its contents.
			string fileContents = File.ReadAllText(Application.persistentDataPath + "/save.txt");

			Processjson (fileContents);
			debugText.text += "\nconfig loaded from file";
		}
	}
}
}
