// Stand-in for the Facebook SDK for Unity (Facebook.Unity), a sign-in and analytics service: it keeps what it is
// told and says it with Debug.Log. It never covers the game, so the hide callback is kept and not called.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        internal static Action<bool> onHideUnity;

        public static bool IsInitialized { get; internal set; }

        public static void Init(Action onInitComplete, Action<bool> onHideUnity)
        {
            IsInitialized = true;
            FB.onHideUnity = onHideUnity;
            Debug.Log("FB.Init" + (onHideUnity != null ? " with a hide callback" : ""));
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Debug.Log("FB.ActivateApp");

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) =>
            Debug.Log("FB.LogAppEvent " + logEvent + (parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}"));
    }
}
