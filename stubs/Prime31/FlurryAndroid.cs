// Stand-in for Prime31's Flurry analytics plugin: prints each call and event with its parameters.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace P31.Offline
{
    /// <summary>The namespace MainMenu imports; nothing in it is called.</summary>
    public static class OfflineNamespace { }
}

public static class FlurryAndroid
{
    public static void setLogEvents(bool shouldLogEvents) { Debug.Log("Flurry setLogEvents " + shouldLogEvents); }
    public static void setLogEnabled(bool enable) { Debug.Log("Flurry setLogEnabled " + enable); }
    public static void setCaptureUncaughtExceptions(bool capture) { Debug.Log("Flurry setCaptureUncaughtExceptions " + capture); }
    public static void setContinueSessionMillis(long milliseconds) { Debug.Log("Flurry setContinueSessionMillis " + milliseconds); }
    public static void onStartSession(string apiKey) { Debug.Log("Flurry onStartSession " + apiKey); }
    public static void onEndSession() { Debug.Log("Flurry onEndSession"); }
    public static void logEvent(string eventName) { Debug.Log("Flurry event " + eventName); }

    public static void logEvent(string eventName, Dictionary<string, string> parameters)
    {
        Debug.Log("Flurry event " + eventName + " " + string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value)));
    }
}
