// Stand-in for the Tapjoy offer-wall plugin: prints each call. Its answers arrive as messages to
// the object named in SetCallbackHandler; the example's `send` delivers them as the plugin would.
using UnityEngine;

public static class TapjoyPlugin
{
    public static string callbackHandler;

    public static void SetCallbackHandler(string handlerName)
    {
        callbackHandler = handlerName;
        Debug.Log("Tapjoy SetCallbackHandler " + handlerName);
    }

    public static void RequestTapjoyConnect(string appID, string secretKey) { Debug.Log("Tapjoy RequestTapjoyConnect " + appID); }
    public static void ShowOffers() { Debug.Log("Tapjoy ShowOffers"); }
    public static void GetTapPoints() { Debug.Log("Tapjoy GetTapPoints"); }
    public static void ActionComplete(string actionID) { Debug.Log("Tapjoy ActionComplete " + actionID); }
    public static void ShowFullScreenAd() { Debug.Log("Tapjoy ShowFullScreenAd"); }
    public static void ShowDailyRewardAd() { Debug.Log("Tapjoy ShowDailyRewardAd"); }
    public static void ShowDisplayAd() { Debug.Log("Tapjoy ShowDisplayAd"); }
}
