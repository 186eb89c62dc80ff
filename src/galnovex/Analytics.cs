/*
 * Sends each event to two analytics backends. Firebase receives the category, action and value.
 * Unity Analytics receives a custom event named by the category, with the value stored under the
 * label as its key.
 */
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Analytics;

namespace galnovex
{
    public class Analytics : MonoBehaviour
    {
        public Analytics()
        {
        }

        public void LogEvent(string eventCategory, string eventAction, string eventLabel = "", long value = 0)
        {
            FirebaseAnalytics.LogEvent(eventCategory, eventAction, value);

            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add(eventLabel, value);
            UnityEngine.Analytics.Analytics.CustomEvent(eventCategory, d);
        }

        void Start()
        {
        }

        void OnDisable()
        {
        }
    }
}
