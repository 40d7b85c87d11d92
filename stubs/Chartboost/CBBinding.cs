// Stand-in for Chartboost's interstitial plugin: keeps the locations requested for caching and
// serves no ad, so nothing is ever cached or shown.
using System.Collections.Generic;
using UnityEngine;

namespace Chartboost
{
    public static class CBBinding
    {
        public static readonly HashSet<string> requested = new HashSet<string>();

        public static void init() { Debug.Log("Chartboost init"); }

        public static void cacheInterstitial(string location)
        {
            requested.Add(location);
            Debug.Log("Chartboost cacheInterstitial " + location);
        }

        public static bool hasCachedInterstitial(string location) { return false; }
        public static bool isImpressionVisible() { return false; }
        public static void showInterstitial(string location) { Debug.Log("Chartboost showInterstitial " + location); }
    }

    /// <summary>The plugin's event manager; GlobalMain only keeps a field of it.</summary>
    public class CBManager : MonoBehaviour { }
}
