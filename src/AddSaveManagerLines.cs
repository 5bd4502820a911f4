using System;
using UnityEngine;

public class AddSaveManagerLines : MonoBehaviour {
    void Save() {
        PlayerPrefs.SetInt("TimeBoostOffline", TimeBoostOffline.totalSecons);
    }

    /// <summary>
    /// Works out the time away since QuitTime and carries over the saved boost seconds.
    /// </summary>
    void SetupOfflineEarnings() {
        string StartTime = PlayerPrefs.GetString("QuitTime");

        // With no saved quit time, the current time is used, so the time away is about zero.
        if(StartTime == string.Empty) {
            StartTime = DateTime.Now.ToBinary().ToString();
        }

        long last_time;
        long.TryParse(StartTime, out last_time);
        DateTime TimeCopy = DateTime.FromBinary(last_time);

        TimeBoostOffline.In.timeDifference = DateTime.Now - TimeCopy;

        TimeBoostOffline.closedSeconds = PlayerPrefs.GetInt("TimeBoostOffline");
        if(TimeBoostOffline.closedSeconds > 0) {
            // Any remaining boost sets OfflineTime to 1200.
            GameManager.GM.OfflineTime = 1200;
        }
    }
}
