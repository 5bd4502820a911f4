/*
 * Keeps named statistic counters, persists them in PlayerPrefs and shows them as a list of Text
 * rows. Awake publishes the singleton, Start loads saved values, other scripts call Increase by
 * name, and quitting the application saves. The rows are created on the first panel opening and
 * refreshed on each opening, so the display does not update while the panel stays open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

namespace Statistics {
    public class StatisticsManager : MonoBehaviour {
        public static StatisticsManager Instance;

        [SerializeField] private List<Entry> Entries;
        [SerializeField] private Transform entriesParent;
        [SerializeField] private Text entryPrefab;

        bool isInitialized = false;

        private void Awake() {
            Instance = this;
        }

        private void Start() {
            Load();
        }

        private void OnApplicationQuit() {
            Save();
        }

        /// <summary>
        /// Each value is written as an invariant-culture string under the key prefix plus the entry
        /// name, so renaming an entry leaves its old saved value unread.
        /// </summary>
        void Save() {
            for(int i = 0; i < Entries.Count; i++) {
                PlayerPrefs.SetString("Statisticks" + Entries[i].Name, Entries[i].Value.ToString(CultureInfo.InvariantCulture));
            }
        }

        void Load() {
            for(int i = 0; i < Entries.Count; i++) {
                // Entries with no saved key keep their Inspector value; invariant parsing matches
                // what Save writes, so 1.5 stays 1.5 even on comma-decimal locales.
                if(PlayerPrefs.HasKey("Statisticks" + Entries[i].Name)) {
                    Entries[i].Value = double.Parse(PlayerPrefs.GetString("Statisticks" + Entries[i].Name), CultureInfo.InvariantCulture);
                }
            }
        }

        public void OnClick_OpenPanel() {
            if(!isInitialized) {
                Initialize();
            }
            UpdateView();
        }

        /// <summary>
        /// Must run once before UpdateView, because UpdateView writes through the Text reference
        /// that this sets on each entry.
        /// </summary>
        void Initialize() {
            for(int i = 0; i < Entries.Count; i++) {
                Text newEntryReference = Instantiate<Text>(entryPrefab, entriesParent);
                newEntryReference.text = Entries[i].Name + ": 0";
                Entries[i].Text = newEntryReference;
            }
            isInitialized = true;
        }

        void UpdateView() {
            for(int i = 0; i < Entries.Count; i++) {
                string valueOutput = string.Empty;
                switch(Entries[i].view) {
                    case Entry.View.Int:
                        // The cast truncates toward zero, so 3.9 shows as 3.
                        valueOutput = ((int)Entries[i].Value).ToString();
                        break;
                    case Entry.View.Currency:
                        valueOutput = NumberSystem.Output(Entries[i].Value);
                        break;
                    case Entry.View.Seconds:
                        valueOutput = ((int)Entries[i].Value).ToString() + "s.";
                        break;
                }
                Entries[i].Text.text = Entries[i].Name + ": " + valueOutput;
            }
        }

        /// <summary>
        /// Only the first entry with a matching name changes; an unknown name is ignored without
        /// error.
        /// </summary>
        public void Increase(string entryName, double value) {
            for(int i = 0; i < Entries.Count; i++) {
                if(Entries[i].Name == entryName) {
                    Entries[i].Value += value;
                    break;
                }
            }
        }
    }

    [System.Serializable]
    public class Entry {
        public string Name;
        public double Value;
        public View view;
        [HideInInspector] public Text Text;

        public enum View {
            Int,
            Currency,
            Seconds
        }
    }
}
