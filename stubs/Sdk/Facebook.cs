// Stand-in for the Facebook SDK (Facebook.Unity.FB): initializes at once and records app events.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static int ActivateCount;
        public static List<string> LoggedEvents = new List<string>();

        /// <summary>
        /// Init completes at once and onInitComplete runs before Init returns, unlike the real
        /// FB.Init, which finishes asynchronously.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            Debug.Log("FB: initialized");
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp() { ActivateCount++; Debug.Log("FB: app activated"); }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            LoggedEvents.Add(logEvent);
            string text = "FB: event " + logEvent;
            if (valueToSum.HasValue) text += " value " + valueToSum.Value;
            if (parameters != null)
                foreach (KeyValuePair<string, object> p in parameters) text += " " + p.Key + "=" + p.Value;
            Debug.Log(text);
        }
    }
}
