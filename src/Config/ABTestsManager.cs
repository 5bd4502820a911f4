using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Config
{
public class ABTest
{
	public string id;
	public float CohortWeight;
	public Dictionary<string, string> Paramethers;
}
	public class ABTestsManager : MonoBehaviour {
		[SerializeField] Text debugText;
		[SerializeField] Text versionText;

		List<ABTest> abTests;
		ConfigHandler configHandler;
		int currentCohort;

		public void TryJoinToTestGroup(parseJSON config){
			if (!PlayerPrefs.HasKey ("ABTEST")) { //если юзер только зашёл в игру или "перешёл" на другую вресию игры при обновлении
				debugText.text += "\ntry join to test group";
				// ab_test_new_users is a percentage, so "25" gives a chance of 0.25; a non-integer
				// string makes Convert.ToInt32 throw.
				float chance = Convert.ToInt32 (config.GetValue("ab_test_new_users"))/100f; //шанс попадания в тестируемую группу(переключатель в конфиге)
				float reference = 1f - chance; //референсная группа
				float random = UnityEngine.Random.value;
				debugText.text += "\nrandom number: " + random*100f;
				debugText.text += "\nchance to be in test group: " + chance*100f;
				// With chance 0.25 the reference line is 0.75, so a random value above 0.75 joins
				// a test and anything at or below it stays in the reference group.
				if (random > reference) { //попадает в gruppu тестирования
					debugText.text += "\nconnected to test group ";
					// abTests is only filled here, and the field is otherwise null, so the later
					// launch path reads the list from ConfigManager instead.
					abTests = config.aBTests;
					int cohortsCount = abTests.Count;
					debugText.text += "\ncohorts count: " + cohortsCount;
					List<float> cohortWeights = new List<float> ();
					var weightsSum = 0f;
					// Weights 30, 50 and 20 give the running bounds 30, 80 and 100; each bound
					// closes the slot of its cohort.
					for (int i = 0; i < cohortsCount; i++) { //составляем масштабную когортную линию значений, где каждое число явлется границей выбора определёной группы	
						cohortWeights.Add (abTests [i].CohortWeight + weightsSum);
						weightsSum += abTests [i].CohortWeight;
					}
					// The draw is scaled to 0..100, so the weights should sum to 100; if they sum
					// to less, a draw past the last bound matches no cohort and currentCohort
					// keeps its previous value, which starts at 0.
					float rnd = UnityEngine.Random.value*100f; //задаём рандомное значение, которое попадёт в один из отрезков, в которой формула выберет определённый ab тест
					debugText.text += "\nrandom cohort number: " + rnd;
					for (int i = 0; i < cohortWeights.Count; i++) {
						if (i == 0) {
							if (rnd <= cohortWeights [i]) {
								currentCohort = 0;
								debugText.text += "\ncohort " + abTests [0].id+" selected";
							} 
						} else if (i > 0 && rnd > cohortWeights [i - 1] && rnd <= cohortWeights [i]) {
							currentCohort = i;
							debugText.text += "\ncohort " + abTests [i].id+" selected";
						} 
					}
					//SAVE accepted Cohort
					PlayerPrefs.SetInt("ABTestCurrentCohort",currentCohort);
					// This indexes the list held by ConfigManager, which is the same config passed
					// in from ConfigManager.Start, so it names the same cohort as abTests.
					AnalyticsManager.In.SendJoinToABTestPanel (this.GetComponent<ConfigManager>().Config.aBTests[currentCohort].id);
					debugText.text += "\nSend Facebook event JoinABTestPanel with paramether " + this.GetComponent<ConfigManager>().Config.aBTests[currentCohort].id;
					//применяем когорту
					SaveABTest (abTests [currentCohort].id);
					ApplyABTestParamethers (abTests [currentCohort].Paramethers,abTests [currentCohort].id);
				}else{ //попадает в reference group не участвует в тестированиях
					PlayerPrefs.SetString ("ABTEST", "NONE_REFERENCE_GROUP");
					debugText.text += "\n reference group selected (no ab tests for this user)";
				}

			//EVERY TIME WHEN THE APP STARTED - CHECK
			} else {
				// Reapplies only a test whose id is still in the current config; a test that was
				// removed matches nothing here and CheckIfABTestTurnedOff has already moved the
				// user to the reference group.
				if (PlayerPrefs.GetString ("ABTEST") != "NONE_REFERENCE_GROUP") { //если были участвуем в тестированиии, снова применяем когорту. NONE_REFERENCE_GROUP - мы никогда не учавствовали в тестированиях
					
					string testName = PlayerPrefs.GetString("ABTEST");
					currentCohort = PlayerPrefs.GetInt ("ABTestCurrentCohort");
					List<ABTest> abTests = this.GetComponent<ConfigManager>().Config.aBTests;
					for (int i = 0; i < abTests.Count; i++) {
						if(abTests[i].id==testName){
							ApplyABTestParamethers (abTests[i].Paramethers,abTests[i].id);
							}
						}
				} 
			} 
		}


		//фукцкция проверяет были выключен или же продолжается тестирование ответвления, в котором гравится пользователь, очень важно, 
		//так как если эта ветка не тестируется, до высылается стандартный конфиг. Ето происзодить только при хотябы одном тестируемом ответвленнии, т.к. при парсинге мы получаем ноль ответвлений, т.е. нучего
		public void CheckIfABTestTurnedOff(List<string> currTestNames){
			debugText.text += "\ncheck if ab test turned off";
			if (PlayerPrefs.GetString ("ABTEST") != String.Empty) {
				string testName = PlayerPrefs.GetString("ABTEST");
				bool turnedOff = true;
				for (int i = 0; i < currTestNames.Count; i++) {
					if (currTestNames [i] == testName) {
						turnedOff = false;
						break;
					}
				}

				if (!turnedOff) {
					debugText.text += "\ncurrent abTest TURN ON";
				} else {
					debugText.text += "\ncurrent abTest TURN OFF";
				}

				// ApplyConfig already ran at startup, so reapplying it here just restores the
				// defaults; the flag keeps the user from rejoining a test.
				if (turnedOff) { //если перестали тестироваться, применяем стандартный конфиг и ставим флаг "ни в коей группе не участвует"
					if (configHandler == null) {
						configHandler = this.GetComponent<ConfigHandler>();
					}
					configHandler.ApplyConfig (this.GetComponent<ConfigManager>().Config);
					PlayerPrefs.SetString ("ABTEST", "NONE_REFERENCE_GROUP");
					debugText.text += "\n move user to default config (reference group)";

				}
			}
		}
			
		void SaveABTest(string testName){
			PlayerPrefs.SetString ("ABTEST", testName);
			debugText.text += "\n" + testName +" abTest saved";
		}

		/// <summary>
		/// Parameters apply one by one over the defaults, so a test only overrides the keys it
		/// lists. The cohort name is appended to versionText, never replacing it.
		/// </summary>
		void ApplyABTestParamethers(Dictionary<string, string> paramethers, string cohortName){
			versionText.text += cohortName;
			if (configHandler == null) {
				configHandler = this.GetComponent<ConfigHandler>();
			}
			for (int i = 0; i < paramethers.Count; i++) {
				configHandler.ApplyParametherFromABTest (paramethers.ElementAt (i).Key, paramethers.ElementAt (i).Value);
				debugText.text += "\nparamether " + paramethers.ElementAt (i).Key + " with value: " + paramethers.ElementAt (i).Value + " applied";
			}
		}
	}
}
