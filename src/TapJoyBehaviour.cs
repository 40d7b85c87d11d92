/*
 * Drives the Tapjoy plugin. The object survives scene loads, and InitTapJoyPlugin must be called
 * to find GlobalMain, register the handler and, on Android, request a connection with keys read
 * from MessageManager. The public methods that take one string are the callbacks. Most only log; a
 * successful connect requests tap points, each ad-loaded callback shows its ad at once, and earned
 * currency is added to GlobalMain's player coins.
 */
using AssemblyCSharp;
using UnityEngine;

public class TapJoyBehaviour : MonoBehaviour
{
	public GlobalMain gM;
	
	public void Awake()
	{
		Logger.DEBUG("TapJoy", "TapjoyPrefab Awake");
		DontDestroyOnLoad(this);
	}
	
	public void Start()
	{
	}
	
	/// <summary>
	/// Start is empty, so nothing is set up until this method is called. gM is assigned only here,
	/// and CurrencyEarned depends on it.
	/// </summary>
	public void InitTapJoyPlugin()
	{
		Logger.DEBUG("TapJoy", "TapjoyPrefab Start");
		GameObject globalObj = GameObject.Find ("GlobalMain");
		
		if(globalObj)
		{
			gM = globalObj.GetComponent<GlobalMain>();
		}
		
		if (Application.platform == RuntimePlatform.Android)
		{
			// Attaches the current thread to the Java VM before the plugin's Android calls are
			// made.
			AndroidJNI.AttachCurrentThread();
		}
		
		TapjoyPlugin.SetCallbackHandler("TapJoyBehaviour");
		
		if (Application.platform == RuntimePlatform.Android)
		{
			Logger.DEBUG("TapJoy", "Call RequestTapjoyConnect");
			TapjoyPlugin.RequestTapjoyConnect(MessageManager.GetMessage("TapJoyAppID"), MessageManager.GetMessage("TapJoySecretKey"));
		}
	}
	
	public void ShowOffers ()
	{
		TapjoyPlugin.ShowOffers ();
	}
	
	public void GetTapPoints ()
	{
		TapjoyPlugin.GetTapPoints ();
	}
	
	/// <summary>
	/// Reports the action only on Android; on other platforms this call does nothing.
	/// </summary>
	public void ActionComplete (string actionID)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			TapjoyPlugin.ActionComplete (actionID);
		}
	}
	
	public void TapjoyConnectSuccess (string message)
	{
		Logger.INFO("TapJoy", "TapjoyConnectSuccess: " + message);
		
		TapjoyPlugin.GetTapPoints ();
	}

	public void TapjoyConnectFail (string message)
	{
		Logger.INFO("TapJoy", "TapjoyConnectFail: " + message);
	}

	public void TapPointsLoaded (string message)
	{
		Logger.INFO("TapJoy", "TapPointsLoaded: " + message);
	}

	public void TapPointsLoadedError (string message)
	{
		Logger.INFO("TapJoy", "TapPointsLoadedError: " + message);
	}

	public void TapPointsSpent (string message)
	{
		Logger.INFO("TapJoy", "TapPointsSpent: " + message);
	}

	public void TapPointsSpendError (string message)
	{
		Logger.INFO("TapJoy", "TapPointsSpendError: " + message);
	}

	public void TapPointsAwarded (string message)
	{
		Logger.INFO("TapJoy", "TapPointsAwarded: " + message);
	}

	public void TapPointsAwardError (string message)
	{
		Logger.INFO("TapJoy", "TapPointsAwardError: " + message);
	}

	public void CurrencyEarned (string message)
	{
		Logger.INFO("TapJoy", "CurrencyEarned: " + message);
		
		int coinsGiven = 0;
		// The message must be a whole number. For example, "25" adds 25 coins, while text that
		// fails TryParse adds nothing.
		if(int.TryParse(message, out coinsGiven))
		{
			gM.PlayerCoins += coinsGiven;
		}
	}

	public void FullScreenAdLoaded (string message)
	{
		Logger.INFO("TapJoy", "FullScreenAdLoaded: " + message);
		TapjoyPlugin.ShowFullScreenAd();
	}

	public void FullScreenAdError (string message)
	{
		Logger.INFO("TapJoy", "FullScreenAdError: " + message);
	}

	public void DailyRewardAdLoaded (string message)
	{
		Logger.INFO("TapJoy", "DailyRewardAdLoaded: " + message);
		TapjoyPlugin.ShowDailyRewardAd();
	}

	public void DailyRewardAdError (string message)
	{
		Logger.INFO("TapJoy", "DailyRewardAdError: " + message);
	}

	public void DisplayAdLoaded (string message)
	{
		Logger.INFO("TapJoy", "DisplayAdLoaded: " + message);
		TapjoyPlugin.ShowDisplayAd();
	}

	public void DisplayAdError (string message)
	{
		Logger.INFO("TapJoy", "DisplayAdError: " + message);
	}
	
	
	
	public void VideoAdStart (string message)
	{
		Logger.INFO("TapJoy", "VideoAdStart: " + message);
	}

	public void VideoAdError (string message)
	{
		Logger.INFO("TapJoy", "VideoAdError: " + message);
	}

	public void VideoAdComplete (string message)
	{
		Logger.INFO("TapJoy", "VideoAdComplete: " + message);
	}
}
