/*
 * Adds the unscaled seconds since the previous statistics-panel opening to the Playtime statistic;
 * the first click counts from game launch because playTime starts at zero.
 */
using UnityEngine;

namespace Statistics {
    public class Playtime : MonoBehaviour {
        double playTime;

        public void OnClick_OpenStatisticsPanel() {
            double now = Time.unscaledTime;
            double elapsed = now - playTime;
            playTime = now;
            StatisticsManager.Instance.Increase("Playtime", elapsed);
        }
    }
}
