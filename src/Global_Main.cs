/*
 * Keeps one long-lived game controller that survives scene loads. It sets up saved player data,
 * prices, ads, analytics and in-app billing once at start-up, then acts as the hub the rest of the
 * game calls into. Most properties read and write straight through to the GameData instance
 * created during initialization, so they cannot be used before Start has run it. During a race
 * Update advances a timer; when the finish checkpoint sets IsLevelCompletted, OnLevelFinished
 * turns that time plus cargo penalties into stars, bonus coins, an unlock and the RACE_FINISH
 * state. The billing callbacks credit or remove coins only while a purchase flow is flagged as
 * started.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp;
using Chartboost;

/// <summary>
/// These notifications carry no arguments, so a handler must read any state it needs from
/// elsewhere.
/// </summary>
public delegate void RaceFinished();
public delegate void PlayCoinTakenSound();
public delegate void PlayStartEndGong();
public delegate void PlayButtonClick();

public class GlobalMain : BaseGUIFunctions, IABListenerInterface
{
	/// <summary>
	/// Backing delegate for OnRaceFinished. It stays null until the first handler is added, which
	/// is why OnLevelFinished checks it before invoking.
	/// </summary>
	private RaceFinished mRaceFinished;
	/// <summary>
	/// The explicit accessors combine and remove handlers on the private field so the class can
	/// invoke it directly. Removing a handler that was never added leaves the chain unchanged.
	/// </summary>
	public event RaceFinished OnRaceFinished
	{
		add
		{
			this.mRaceFinished = (RaceFinished)Delegate.Combine(this.mRaceFinished, value);
		}
		remove
		{
			this.mRaceFinished = (RaceFinished)Delegate.Remove(this.mRaceFinished, value);
		}
	}
	
	/// <summary>
	/// Same pattern as mRaceFinished. The matching Play method raises it and does nothing while no
	/// handler is subscribed.
	/// </summary>
	private PlayCoinTakenSound mPlayCoinTakenSound;
	public event PlayCoinTakenSound OnPlayCoinTakenSound
	{
		add
		{
			this.mPlayCoinTakenSound = (PlayCoinTakenSound)Delegate.Combine(this.mPlayCoinTakenSound, value);
		}
		remove
		{
			this.mPlayCoinTakenSound = (PlayCoinTakenSound)Delegate.Remove(this.mPlayCoinTakenSound, value);
		}
	}
	
	private PlayStartEndGong mPlayStartEndGong;
	public event PlayStartEndGong OnPlayStartEndGong
	{
		add
		{
			this.mPlayStartEndGong = (PlayStartEndGong)Delegate.Combine(this.mPlayStartEndGong, value);
		}
		remove
		{
			this.mPlayStartEndGong = (PlayStartEndGong)Delegate.Remove(this.mPlayStartEndGong, value);
		}
	}
	
	private PlayButtonClick mPlayButtonClick;
	public event PlayButtonClick OnPlayButtonClick
	{
		add
		{
			this.mPlayButtonClick = (PlayButtonClick)Delegate.Combine(this.mPlayButtonClick, value);
		}
		remove
		{
			this.mPlayButtonClick = (PlayButtonClick)Delegate.Remove(this.mPlayButtonClick, value);
		}
	}
	
	/// <summary>
	/// Found by GameObject name during initialization. It stays null when the banner object or its
	/// component is absent, which OnGUIBanner and ReEnableBanner check for.
	/// </summary>
	private AdMobAndroidAdapter mAdMobAdapter = null;
	/// <summary>
	/// Located like the ad adapter. OnApplicationPause and HandleCommand skip their TapJoy calls
	/// when it is null.
	/// </summary>
	private TapJoyBehaviour mTapJoy = null;
	private CBManager mChartboost = null;
	
	public GUISkin MenuSkin;
	
	/// <summary>
	/// Lap time plus the lost-cargo penalty. OnLevelFinished computes it and uses it for the best
	/// time and the star thresholds; SetOrResetSelectedLevel zeroes it.
	/// </summary>
	public long CurrentFullLapTime = 0;
	
	/// <summary>
	/// Raw race time in hundredths of a second, copied from CurrentTimerValue while the timer runs.
	/// It starts at -1 until a level reset sets it to 0.
	/// </summary>
	public long CurrentLapTime = -1;
	
	public bool IsShowDealerWindow = true;
	
	/// <summary>
	/// Update advances CurrentTimerValue only while this is true and the game is not paused. The
	/// finish checkpoint and the level reset both turn it off.
	/// </summary>
	public bool InGameTimerEnabled = false;
	public double CurrentTimerValue = 0;
	
	public GameData mGameData;
	
	private bool mIsLevelCompletted = false;
	/// <summary>
	/// Setting it to true while it is false runs OnLevelFinished before the field changes, so the
	/// finish logic fires once per run. Setting it true again does nothing more; only a reset to
	/// false re-arms it.
	/// </summary>
	public bool IsLevelCompletted
	{
		get
		{
			return this.mIsLevelCompletted;
		}
		set
		{
			if (this.mIsLevelCompletted == false)
			{
				if (value == true)
				{
					this.OnLevelFinished();
				}
			}
			this.mIsLevelCompletted = value;
		}
	}
	
	/// <summary>
	/// This and the other pass-through properties dereference mGameData directly, so they throw
	/// until initialization has created it.
	/// </summary>
	public bool IsReverseTrackSelected
	{
		get
		{
			return this.mGameData.IsReverseTrackSelected;
		}
		set
		{
			this.mGameData.IsReverseTrackSelected = value;
		}
	}
	
	public float SoundFxValue
	{
		get
		{
			return this.mGameData.SoundFxValue;
		}
		set
		{
			this.mGameData.SoundFxValue = value;
		}
	}
	
	public float MusicValue
	{
		get
		{
			return this.mGameData.MusicValue;
		}
		set
		{
			this.mGameData.MusicValue = value;
		}
	}
	
	public float TiltSensitivity
	{
		get
		{
			return this.mGameData.TiltSensitivity;
		}
		set
		{
			this.mGameData.TiltSensitivity = value;
		}
	}
	
	public bool bUseTiltSteering
	{
		get
		{
			return this.mGameData.bUseTiltSteering;
		}
		set
		{
			this.mGameData.bUseTiltSteering = value;
		}
	}
	
	public bool bShowNewOptionsMessage
	{
		get
		{
			return this.mGameData.bShowNewOptionsMessage;
		}
		set
		{
			this.mGameData.bShowNewOptionsMessage = value;
		}
	}
	
	/// <summary>
	/// The quality change is applied only when the value differs. SetHQTerrain also stores the
	/// flag, so the assignment after it writes the same value again.
	/// </summary>
	public bool bHqTerrain
	{
		get
		{
			return this.mGameData.bHqTerrain;
		}
		set
		{
			if (this.mGameData.bHqTerrain != value)
			{
				this.SetHQTerrain(value);
			}
			this.mGameData.bHqTerrain = value;
		}
	}
	
	public bool bPlants
	{
		get
		{
			return this.mGameData.bPlants;
		}
		set
		{
			this.mGameData.bPlants = value;
		}
	}
	
	public bool bChallengeMode
	{
		get
		{
			return this.mGameData.bChallengeMode;
		}
		set
		{
			this.mGameData.bChallengeMode = value;
		}
	}
	
	public int PlayerCollectedCoinInGame
	{
		get
		{
			return this.mGameData.PlayerCollectedCoinInGame;
		}
		set
		{
			this.mGameData.PlayerCollectedCoinInGame = value;
		}
	}
	
	public int PlayerLevelBonusCoinCount
	{
		get
		{
			return this.mGameData.PlayerLevelBonusCoinCount;
		}
		set
		{
			this.mGameData.PlayerLevelBonusCoinCount = value;
		}
	}
	
	public long PlayerComplettedLevelTime
	{
		get
		{
			return this.mGameData.PlayerComplettedLevelTime;
		}
		set
		{
			this.mGameData.PlayerComplettedLevelTime = value;
		}
	}
	
	public int CurrentLapNr
	{
		get
		{
			return this.mGameData.CurrentLapNr;
		}
		set
		{
			this.mGameData.CurrentLapNr = value;
		}
	}
	
	public long PlayerCurLevelBestTime
	{
		get
		{
			return this.mGameData.PlayerCurLevelBestTime;
		}
		set
		{
			this.mGameData.PlayerCurLevelBestTime = value;
		}
	}
	
	/// <summary>
	/// Stars earned in the latest finished run, held here rather than in GameData.
	/// CurLevelComplettedStarCount holds the level's best.
	/// </summary>
	public short PlayerCurLevelStarCount;
	
	/// <summary>
	/// Reads and writes the star record on the current level data. OnLevelFinished only ever raises
	/// it.
	/// </summary>
	public short CurLevelComplettedStarCount
	{
		get
		{
			return this.mGameData.CurrentLevelData.LevelComplettedStars;
		}
		set
		{
			this.mGameData.CurrentLevelData.LevelComplettedStars = value;
		}
	}
	
	/// <summary>
	/// Filled by reference from LevelData.LoadGamePlayPrices during initialization.
	/// </summary>
	public int UnlockAllPrice;
	public int ReverseUnlockPrice;
	
	public int Tractor1Price;
	public int Tractor2Price;
	
	/// <summary>
	/// Set by OnLevelFinished when this run unlocked the following level; cleared by
	/// SetOrResetSelectedLevel.
	/// </summary>
	public bool IsNextLevelAvailable = false;
	
	//Levels
	public int SelectedLevelNr
	{
		get
		{
			return this.mGameData.SelectedLevelNr;
		}
		set
		{
			this.mGameData.SelectedLevelNr = value;
		}
	}
	
	public LevelData SelectedLevelData
	{
		get
		{
			return this.mGameData.CurrentLevelData;
		}
		set
		{
			this.mGameData.CurrentLevelData = value;
		}
	}
	
	public int PlayerCoins
	{
		get
		{
			return this.mGameData.PlayerCoins;
		}
		set
		{
			this.mGameData.PlayerCoins = value;
		}
	}
	
	public int PlayerBoughtTractorNum
	{
		get
		{
			return this.mGameData.PlayerBoughtTractorNum;
		}
		set
		{
			this.mGameData.PlayerBoughtTractorNum = value;
		}
	}
	
	public int PlayerLostCargoCount
	{
		get
		{
			return this.mGameData.PlayerLostCargoCount;
		}
		set
		{
			this.mGameData.PlayerLostCargoCount = value;
		}
	}
	
	public bool IsPlayerPayedAtOnce
	{
		get
		{
			return this.mGameData.IsPlayerPayedAtOnce;
		}
		set
		{
			this.mGameData.IsPlayerPayedAtOnce = value;
		}
	}
	
	public long PlayerBoughtCoins
	{
		get
		{
			return this.mGameData.PlayerBoughtCoins;
		}
		set
		{
			this.mGameData.PlayerBoughtCoins = value;
		}
	}

	public CAMERA_MODE mCurrentPlayCameraMode
	{
		get
		{
			return this.mGameData.CurrentPlayCameraMode;
		}
		set
		{
			this.mGameData.CurrentPlayCameraMode = value;
		}
	}
	
	//UI stuffs
	public int lastNormalTrackPos = 0;
	public int lastReverseTrackPos = 0;
	public float LevelSelectionButtonOffset = 0;
	public int LevelSelectionButtonDist = 296;
	
	public bool IsAllMapUnlocked
	{
		get
		{
			return this.mGameData.IsAllMapUnlocked;
		}
		set
		{
			this.mGameData.IsAllMapUnlocked = value;
		}
	}
	
	public bool IsNormalMapsLastLevelUnlocked
	{
		get
		{
			return this.mGameData.IsNormalMapsLastLevelUnlocked;
		}
	}

	public bool bShowFuelEmpty = false;
	public bool bShowFuelProgress= false;
	public bool bUnlimitedFuel
	{
		get
		{
			return this.mGameData.bUnlimitedFuel;
		}
		set
		{
			this.mGameData.bUnlimitedFuel = value;
		}
	}
	
	/// <summary>
	/// Guards StartSmartRaceInitializtion so its set-up runs once even if the master scene starts
	/// again.
	/// </summary>
	private bool IsInitializationFinished = false;

	/// <summary>
	/// Last game state for which OnGUIBanner updated the banner. It starts as NONE, so the first
	/// real state counts as a change.
	/// </summary>
	private GAME_STATE mLastBannerState = GAME_STATE.NONE;

	/// <summary>
	/// Stores the flag and switches the quality level with expensive changes applied: index 0 when
	/// off, index 3 when on. Start-up calls it with the loaded value so the saved choice takes
	/// effect; the bHqTerrain setter calls it on change.
	/// </summary>
	private void SetHQTerrain(bool isHQTerrain)
	{
		if (this.mGameData.bHqTerrain != isHQTerrain)
		{
			this.mGameData.bHqTerrain = isHQTerrain;
		}
		if (isHQTerrain == false)
		{
			QualitySettings.SetQualityLevel(0, true);
		}
		else
		{
			QualitySettings.SetQualityLevel(3, true);
		}
	}
	
	/// <summary>
	/// Runs only in the scene named master and only once per launch, because of the
	/// IsInitializationFinished guard.
	/// </summary>
	private void StartSmartRaceInitializtion()
    {
		if (Application.loadedLevelName == "master" && !IsInitializationFinished)
		{
			Logger.DEBUG("GLOBAL_MAIN","----------------------------- Application Start -----------------------------");
			
			// Gives GameNavigation a static reference to this controller.
			GameNavigation.gMain = this;
			//Load or create Player Data.
			Logger.DEBUG("GLOBAL_MAIN","Loading GameData");
			// GameData must exist before the following steps, since bHqTerrain and later paths
			// read it through the pass-through properties.
			mGameData = new GameData();
			mGameData.LoadGameData();
		
			Logger.DEBUG("GLOBAL_MAIN", "Loading GamePlayPrices");
			// Fills the four prices and the three penaltyScore entries by reference.
			// OnLevelFinished later indexes penaltyScore with PlayerBoughtTractorNum.
			LevelData.LoadGamePlayPrices(
				ref this.UnlockAllPrice, ref this.ReverseUnlockPrice, 
				ref this.Tractor1Price, ref this.Tractor2Price,
				ref this.penaltyScore[0], ref this.penaltyScore[1], ref this.penaltyScore[2]
			);
			
			Logger.DEBUG("GLOBAL_MAIN", "Set HQ Terrain: " + this.bHqTerrain);
			// The stored flag already matches, so this call only applies the corresponding quality
			// level.
			SetHQTerrain(bHqTerrain);
			
			// init IAB
			InAppBillingSupportEent(false);
			// The InAppBillingSupportEent call above, made with false, only records that billing
			// is unsupported. The inventory query runs only when that method is called with true.
			Logger.INFO("IABAndroid", "In App Billing Initialize");
			GoogleIAB.init(MessageManager.GetMessage("AndroidMarketKey"));
			
			//Find AdMobPrefab
			GameObject go = GameObject.Find("AdMobAndroidBanner");
			if (go != null) 
			{
				mAdMobAdapter = go.GetComponent<AdMobAndroidAdapter>();
				Logger.DEBUG("GLOBAL_MAIN","Initialize AdMobPrefab");
				if(mAdMobAdapter != null)
				{
					Logger.DEBUG("GLOBAL_MAIN","sending InitAdmobBinding message to AdMobPrefab");
					mAdMobAdapter.InitAdmobBinding(
						MessageManager.GetMessage("ADMOB_ID"),
						MessageManager.GetMessage("ADMOB_FULLSCREENAD_ID")
						);
					
					Debug.Log("========== Screen Size: " + Screen.width + "x" + Screen.height + " ==========");
					// Screens 480 pixels high or less get the smaller banner. For example, 800x480
					// takes 320x50 and 1280x720 takes 468x60.
					if(Screen.height <= 480) {
						mAdMobAdapter.SetBannerSizeTo320x50();
					} else {
						mAdMobAdapter.SetBannerSizeTo468x60();
					}
					// Loads an interstitial ahead of time so ShowFullScreenAdMob can find one
					// ready.
					mAdMobAdapter.RequestInterstital();
				}
			}
			
			//Init TapJoyBehaviour
			go = GameObject.Find("TapJoyBehaviour");
			if (go != null)
			{
				mTapJoy = go.GetComponent<TapJoyBehaviour>();
				if (mTapJoy != null)
				{
					mTapJoy.InitTapJoyPlugin();	
				}
			}
			
			//Init Video ads
			CBBinding.init();
			// Caches an interstitial for the Default location so ShowFullScreenAdMob can show it
			// on its first attempt.
			CBBinding.cacheInterstitial("Default");
			
			//Setup Debugging and Add Flurry
			InitFlurryHandler();
		
			this.IsInitializationFinished = true;
			
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
	}
	
	private void InitFlurryHandler()
	{
		FlurryAndroid.setLogEvents(true);
		FlurryAndroid.setLogEnabled(true);
		FlurryAndroid.setCaptureUncaughtExceptions(true);
		// A resume within 30000 ms counts as the same Flurry session.
		FlurryAndroid.setContinueSessionMillis(30000);
		
		FlurryAndroid.onStartSession(MessageManager.GetMessage("FLURRY_APPID"));
		
		FlurryAndroid.logEvent(FLURRY_EVENTS.APPLICATION_START.ToString());
	}
	
    /// <summary>
    /// Keeps this component alive across Application.LoadLevel calls, so its state and event
    /// subscriptions outlive the master scene.
    /// </summary>
    private void Awake()
    {
        // persist between levels
        UnityEngine.Object.DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Saves the device sleep timeout for OnApplicationQuit to restore, then keeps the screen
    /// awake. Only while GameNavigation is still in NONE does it initialize, switch to the main
    /// menu state, load the Main scene and try a full-screen ad; otherwise nothing more happens.
    /// </summary>
    private void Start()
    {
		// remember the screen timeout.
		mSleepTimeOut = Screen.sleepTimeout;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		if(GameNavigation.CurrentState == GAME_STATE.NONE)
		{
			StartSmartRaceInitializtion();
			GameNavigation.SetGameState(GAME_STATE.MAINMENU);
			Application.LoadLevel("Main");
			this.ShowFullScreenAdMob("mainmenu");
		}
    }
	
	/// <summary>
	/// Returns early when initialization has not created GameData. Pausing logs the current state,
	/// ends the Flurry session and saves. Resuming restarts the session, refreshes TapJoy points
	/// and shows a full-screen ad unless the player has paid or is in the coin shop.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if(mGameData == null) return;
		
		if(pause) 
		{
			string eventName = FLURRY_EVENTS.APPLICATION_PAUSE.ToString();
			Dictionary<string, string> eventParams = new Dictionary<string, string>();
			eventParams.Add ("Location", GameNavigation.CurrentState.ToString());
			FlurryAndroid.logEvent(eventName, eventParams);
			FlurryAndroid.onEndSession();
			Logger.DEBUG("GLOBAL_MAIN","Application paused\n");
			mGameData.SaveGameData();
		}
		else
		{
			FlurryAndroid.onStartSession(MessageManager.GetMessage("FLURRY_APPID"));
			FlurryAndroid.logEvent(FLURRY_EVENTS.APPLICATION_RESUME.ToString());
			
			if (mTapJoy != null)
			{
				mTapJoy.GetTapPoints();
			}
			Logger.DEBUG("GLOBAL_MAIN","Application activated\n");
			
			if (!IsPlayerPayedAtOnce && GameNavigation.CurrentState != GAME_STATE.COINSHOP)
			{
				ShowFullScreenAdMob("aplication_resumed");
			}
		}
	}
	
	/// <summary>
	/// Ends analytics and billing, saves, closes the log, and restores the sleep timeout remembered
	/// in Start.
	/// </summary>
	private void OnApplicationQuit()
	{
		FlurryAndroid.onEndSession();
		GoogleIAB.unbindService();
		mGameData.SaveGameData();
		Logger.CloseLog();
		Screen.sleepTimeout = mSleepTimeOut;
	}
	
	private void Update() 
	{	  	
		if (InGameTimerEnabled && GameNavigation.CurrentState != GAME_STATE.PAUSE)
		{
			// deltaTime is in seconds, so multiplying by 100 counts hundredths: 2.5 seconds of
			// unpaused play adds 250. The double keeps the fractions of small frame steps, and
			// CurrentLapTime takes only the truncated whole part.
			CurrentTimerValue += Time.deltaTime * 100;
			CurrentLapTime = (long)CurrentTimerValue;
		}
	  	
		// Banner handling starts once navigation has left NONE.
		if(GameNavigation.CurrentState != GAME_STATE.NONE)
		{
			OnGUIBanner();
		}
	}
	
	/// <summary>
	/// OnGUI can run several times a frame; the latch in HandleDeviceEvent stops one Escape press
	/// from acting more than once.
	/// </summary>
	private void OnGUI()
    {
		HandleDeviceEvent();
    }

    /// <summary>
    /// Raises the event only when handlers exist, because an empty delegate field is null; the next
    /// two methods work the same way.
    /// </summary>
    public void PlayCoinTakenSound()
	{
		if (this.mPlayCoinTakenSound != null)
		{
			this.mPlayCoinTakenSound();
		}
	}
	
	public void PlayGongSound()
	{
		if (this.mPlayStartEndGong != null)
		{
			this.mPlayStartEndGong();
		}
	}
	
	public void PlayButtonClick()
	{
		if (this.mPlayButtonClick != null)
		{
			this.mPlayButtonClick();
		}
	}

	/// <summary>
	/// Logs a first-checkpoint Flurry event for levels 0 to 7 on the normal track. Other level
	/// numbers keep the LEVEL_1 default, and reverse runs log nothing.
	/// </summary>
	public void CheckPointStartColliderFired()
	{
		if (IsReverseTrackSelected == false)
		{
			FLURRY_EVENTS flurryEvents = FLURRY_EVENTS.FLURRY_FIRSTCHECKPOINT_LEVEL_1;
			switch(SelectedLevelNr) {
			case 0: 
			{
				flurryEvents = FLURRY_EVENTS.FLURRY_FIRSTCHECKPOINT_LEVEL_1;
				break;
			}
			case 1: 
			{
				flurryEvents = FLURRY_EVENTS.FLURRY_FIRSTCHECKPOINT_LEVEL_2;
				break;
			}
			case 2: 
			{
				flurryEvents = FLURRY_EVENTS.FLURRY_FIRSTCHECKPOINT_LEVEL_3;
				break;
			}
			case 3: 
			{
				flurryEvents = FLURRY_EVENTS.FLURRY_FIRSTCHECKPOINT_LEVEL_4;
				break;
			}
			case 4: 
			{
				flurryEvents = FLURRY_EVENTS.FLURRY_FIRSTCHECKPOINT_LEVEL_5;
				break;
			}
			case 5: 
			{
				flurryEvents = FLURRY_EVENTS.FLURRY_FIRSTCHECKPOINT_LEVEL_6;
				break;
			}
			case 6: 
			{
				flurryEvents = FLURRY_EVENTS.FLURRY_FIRSTCHECKPOINT_LEVEL_7;
				break;
			}
			case 7: 
			{
				flurryEvents = FLURRY_EVENTS.FLURRY_FIRSTCHECKPOINT_LEVEL_8;
				break;
			}
			}
			FlurryAndroid.logEvent(flurryEvents.ToString());
		}
	}
	
    /// <summary>
    /// Setting IsLevelCompletted first runs OnLevelFinished from the setter, using CurrentLapTime
    /// as it stands. The timer stop and the PlayerComplettedLevelTime assignment happen afterwards,
    /// so OnLevelFinished and its RaceFinished handlers still see the earlier
    /// PlayerComplettedLevelTime.
    /// </summary>
    public void CheckPointFinishColliderFired()
	{
		IsLevelCompletted = true;
		InGameTimerEnabled = false;
        PlayerComplettedLevelTime = CurrentLapTime;
		mGameData.CurrentLevelData.LevelIsFinished = true;
	}
	
	/// <summary>
	/// Clears the per-run counters before a level starts. Assigning false to IsLevelCompletted
	/// re-arms the finish trigger without running it. The best time is copied from the level data,
	/// where 0 or less means no best yet, as OnLevelFinished treats it.
	/// </summary>
	public void SetOrResetSelectedLevel()
	{
		InGameTimerEnabled = false;
		CurrentTimerValue = 0;
		CurrentLapNr = 1;
		PlayerComplettedLevelTime = 0;
	    CurrentLapTime = 0;
		CurrentFullLapTime = 0;
        IsLevelCompletted = false;
        PlayerCollectedCoinInGame = 0;
        PlayerLevelBonusCoinCount = 0;
        PlayerLostCargoCount = 0;
		IsNextLevelAvailable = false;
		
		PlayerCurLevelBestTime = mGameData.CurrentLevelData.BestLevelTime;
		//Remove Banner from Background
		mAdMobAdapter.DisableBanner(GameNavigation.CurrentState.ToString());
	}
	
	/// <summary>
	/// Penalty per lost cargo item, one entry per tractor. It is filled at start-up and indexed by
	/// PlayerBoughtTractorNum, so that value must stay within 0 to 2.
	/// </summary>
	public int[] penaltyScore = new int[3];
	
	/// <summary>
	/// Counts the three cargo distances reported by the Player object's GameMain whose magnitude
	/// exceeds 3.5. For 0.2, -4.1 and 3.5 the count is 1, since 3.5 itself is not greater. Returns
	/// 0 when Player has no GameMain component.
	/// </summary>
	private int GetLostCargoCount()
	{
		int lostCargoCount = 0;
		
		//Get Player
		GameMain playerData = GameObject.Find("Player").GetComponent<GameMain>();
		if(playerData != null)
		{
			float dist;
			for(int i=0; i<3; i++)
			{
				dist = playerData.GetCargoDistance(i);
				if(Math.Abs(dist) > 3.5f)
				{
					lostCargoCount++;
				}
			}
		}
		
		return lostCargoCount;
	}
	
	/// <summary>
	/// Runs once per race from the IsLevelCompletted setter. It applies penalties first, then sets
	/// best time and stars from the penalised time, then raises RaceFinished, then credits coins,
	/// updates the star record, unlocks the next level and sets RACE_FINISH.
	/// </summary>
	private void OnLevelFinished()
	{
		PlayerLostCargoCount = GetLostCargoCount();
		
		// For example, 4500 hundredths with 2 lost items and a penalty of 3 for the current
		// tractor gives 4500 + 2 * 3 * 100 = 5100.
		CurrentFullLapTime = CurrentLapTime + PlayerLostCargoCount * penaltyScore[PlayerBoughtTractorNum] * 100;
		
		//Save best time if any
		if (PlayerCurLevelBestTime > CurrentFullLapTime || PlayerCurLevelBestTime <= 0)
		{
			// A best time of 0 or less counts as none yet, so the first finish always records.
			// After that, only a lower full time replaces it.
			this.mGameData.CurrentLevelData.BestLevelTime = CurrentFullLapTime;
			this.PlayerCurLevelBestTime = CurrentFullLapTime;
		}
		
		//Set stars and bonus coin-s, user earns
		PlayerCurLevelStarCount = 0;
        PlayerLevelBonusCoinCount = 0;
        // Each threshold is tested on its own: every one passed adds a star, and the bonus is
        // overwritten by the last one passed in ONE, TWO, THREE order. The one-star limit gets 500
        // extra. With limits 6000, 5000 and 4000 and a full time of 5200, only 5200 < 6500 holds:
        // 1 star and the ONE bonus. A time of 0 earns nothing.
        if (CurrentFullLapTime < mGameData.CurrentLevelData.LevelTime[(int)LEVEL_STARS.ONE] + 500 && 
			//Prevent minus score when zero
			CurrentFullLapTime > 0)
        {
			PlayerCurLevelStarCount ++;
			PlayerLevelBonusCoinCount = mGameData.CurrentLevelData.LevelTimeCoins[(int)LEVEL_STARS.ONE];
        }
        if (CurrentFullLapTime < mGameData.CurrentLevelData.LevelTime[(int)LEVEL_STARS.TWO] &&
			//Prevent minus score when zero
			CurrentFullLapTime > 0)
        {
			PlayerCurLevelStarCount ++;
			PlayerLevelBonusCoinCount = mGameData.CurrentLevelData.LevelTimeCoins[(int)LEVEL_STARS.TWO];
        }
        if (CurrentFullLapTime < mGameData.CurrentLevelData.LevelTime[(int)LEVEL_STARS.THREE] &&
			//Prevent minus score when zero
			CurrentFullLapTime > 0)
        {
			PlayerCurLevelStarCount ++;
			PlayerLevelBonusCoinCount = mGameData.CurrentLevelData.LevelTimeCoins[(int)LEVEL_STARS.THREE];
        }
		
		// Invoked after stars and bonus are set but before PlayerCoins and the star record change,
		// so handlers see the new bonus but the old coin total.
		if (this.mRaceFinished != null)
		{
			this.mRaceFinished();
		}

		// Both the time bonus and the coins picked up during the race are added to the saved
		// total.
		PlayerCoins += PlayerLevelBonusCoinCount 
			+ PlayerCollectedCoinInGame;//Adding collected coins, when user has them
		
		// Only raises the stored record, so a weaker rerun never lowers it.
		if(CurLevelComplettedStarCount < PlayerCurLevelStarCount)
		{
			CurLevelComplettedStarCount = PlayerCurLevelStarCount;
		}
		
		//Unlock next level, if any
		if (mGameData.CurrentLevelDataList.Count > this.mGameData.SelectedLevelNr + 1 &&
			mGameData.CurrentLevelDataList[this.mGameData.SelectedLevelNr + 1].IsLocked == true &&
			CurLevelComplettedStarCount > 0)
		{
			// Unlocks only when a following level exists, it is still locked and the level has at
			// least one recorded star. For example, finishing level 2 of 8 unlocks index 3, while
			// finishing index 7 changes nothing.
			IsNextLevelAvailable = true;
			mGameData.CurrentLevelDataList[this.mGameData.SelectedLevelNr + 1].IsLocked = false;
		}
		
		GameNavigation.SetGameState(GAME_STATE.RACE_FINISH);
		
		// Completion analytics cover only the normal track direction; levels 1 and 2 also report a
		// TapJoy action.
		if (this.IsReverseTrackSelected == false)
		{
			FLURRY_EVENTS flurryEvents = FLURRY_EVENTS.FLURRY_LAP_COMPLETED_LEVEL_1;
			switch(SelectedLevelNr) {
			case 0: 
			{
				flurryEvents = FLURRY_EVENTS.FLURRY_LAP_COMPLETED_LEVEL_1;
				break;
			}
			case 1: 
			{
				flurryEvents = FLURRY_EVENTS.FLURRY_LAP_COMPLETED_LEVEL_2;
				Debug.Log("Tapjoy ActionComplete TapJoyLevel2");	
				mTapJoy.ActionComplete(MessageManager.GetMessage("TapJoyLevel2"));
				break;
			}
			case 2: 
			{
				flurryEvents = FLURRY_EVENTS.FLURRY_LAP_COMPLETED_LEVEL_3;
				Debug.Log("Tapjoy ActionComplete TapJoyLevel3");
				mTapJoy.ActionComplete(MessageManager.GetMessage("TapJoyLevel3"));
				break;
			}
			case 3: 
			{
				flurryEvents = FLURRY_EVENTS.FLURRY_LAP_COMPLETED_LEVEL_4;
				break;
			}
			case 4: 
			{
				flurryEvents = FLURRY_EVENTS.FLURRY_LAP_COMPLETED_LEVEL_5;
				break;
			}
			case 5: 
			{
				flurryEvents = FLURRY_EVENTS.FLURRY_LAP_COMPLETED_LEVEL_6;
				break;
			}
			case 6: 
			{
				flurryEvents = FLURRY_EVENTS.FLURRY_LAP_COMPLETED_LEVEL_7;
				break;
			}
			case 7: 
			{
				flurryEvents = FLURRY_EVENTS.FLURRY_LAP_COMPLETED_LEVEL_8;
				break;
			}
			}
			// Level 0 reports the tractor and stars combined as finish_code instead of TractorNr:
			// tractor index 1 with 2 stars gives "22".
			if (SelectedLevelNr > 0)
			{
				string eventName = flurryEvents.ToString();
				Dictionary<string, string> eventParams = new Dictionary<string, string>();
				eventParams.Add("TractorNr", ("tractor_" + this.PlayerBoughtTractorNum));
				eventParams.Add("StarCount", CurLevelComplettedStarCount.ToString());
				eventParams.Add("control_mode", bUseTiltSteering?"tilt":"normal");
				eventParams.Add("camera_view", (mCurrentPlayCameraMode == CAMERA_MODE.TOP_BACK)?"3rdp":"fixed");
				FlurryAndroid.logEvent(eventName, eventParams);
			}
			else
			{
				string eventName = flurryEvents.ToString();
				Dictionary<string, string> eventParams = new Dictionary<string, string>();
				eventParams.Add("StarCount", CurLevelComplettedStarCount.ToString());
				eventParams.Add("control_mode", bUseTiltSteering?"tilt":"normal");
				eventParams.Add("camera_view", (mCurrentPlayCameraMode == CAMERA_MODE.TOP_BACK)?"3rdp":"fixed");
				eventParams.Add("finish_code", string.Format("{0}{1}",(PlayerBoughtTractorNum + 1), CurLevelComplettedStarCount));
				FlurryAndroid.logEvent(eventName, eventParams);
			}
		}
	}
	
	/// <summary>
	/// Does nothing once the player has paid or the adapter has full-screen display off. Otherwise
	/// it prefers a cached Chartboost interstitial: if one is already visible it only turns display
	/// off; if not, it shows one, caches the next and turns display off. Without a cached one it
	/// falls back to a ready AdMob interstitial; if neither is ready, it caches one for the next
	/// call.
	/// </summary>
	public void ShowFullScreenAdMob(string placement)
	{
		Debug.Log("GlobalMain.ShowFullScreenAdMob   placement: " + placement);
		//Show Admob Interstitial
		if (!this.IsPlayerPayedAtOnce && this.mAdMobAdapter.IsEnabledFullScreenAdDisplay())
		{
			if( CBBinding.hasCachedInterstitial("Default") ) {
				if( CBBinding.isImpressionVisible() ) {
					mAdMobAdapter.DisableFullScreenAdDisplay();
				} else {
					CBBinding.showInterstitial("Default");
					CBBinding.cacheInterstitial("Default");
					mAdMobAdapter.DisableFullScreenAdDisplay();
				}
			}
			else if(mAdMobAdapter.IsInterstialReady()) {
				mAdMobAdapter.DisplayInterstital();
			}
			else {
				CBBinding.cacheInterstitial("Default");	 
			}
		}
	}
	
	/// <summary>
	/// Runs every frame from Update but changes the banner only when the state differs from the
	/// last handled one: it shows the banner outside INGAME and removes it in INGAME.
	/// mLastBannerState is updated only for unpaid, non-IsCydiaOS players, so for other players the
	/// comparison stays true while the inner check blocks any change.
	/// </summary>
	void OnGUIBanner()
	{
		if (mLastBannerState != GameNavigation.CurrentState)
		{
			if (!mGameData.IsPlayerPayedAtOnce && !mGameData.IsCydiaOS)
			{
				//Show Admob Banner 
				if(mAdMobAdapter != null && !mAdMobAdapter.IsBannerEnabled 
					&& GameNavigation.CurrentState != GAME_STATE.INGAME)
				{
					Logger.DEBUG("GLOBAL_MAIN", "Enabling banner in GameNavigation");
					mAdMobAdapter.EnableBanner(GameNavigation.CurrentState.ToString());
				}
				else if(mAdMobAdapter != null && mAdMobAdapter.IsBannerEnabled && GameNavigation.CurrentState == GAME_STATE.INGAME)
				{
					Logger.DEBUG("GLOBAL_MAIN","Remove and disable Banner");
					mAdMobAdapter.DisableBanner(GameNavigation.CurrentState.ToString());
				}
				mLastBannerState = GameNavigation.CurrentState;
			}
		}
		
		if (mAdMobAdapter != null)
		{
			// Once the player has paid, any banner still enabled is removed, whatever the state.
			if (mAdMobAdapter.IsBannerEnabled && mGameData.IsPlayerPayedAtOnce && !mGameData.IsCydiaOS)
			{
				Logger.DEBUG("GLOBAL_MAIN","Remove and disable Banner");
				mAdMobAdapter.DisableBanner(GameNavigation.CurrentState.ToString());
			}
		}
	}
	
	/// <summary>
	/// Maps menu commands to actions. Each purchase case sets IsPayInAppStarted before asking
	/// GoogleIAB to buy, because InAppProductPurchase ignores results while that flag is false, and
	/// logs a Flurry event naming the product id. Unknown ids do nothing.
	/// </summary>
	public void HandleCommand( int commandID, object[] args = null )
	{
		Dictionary<string, string> eventParams = null;
		switch(commandID)
		{
		case (int)InAppCommand.BuyCoins1:
			Logger.DEBUG("GLOBAL_MAIN", "purchaseProduct:" + MessageManager.GetMessage("smartrace_coinpack_1"));
			IsPayInAppStarted = true;
			eventParams = new Dictionary<string, string>();
			eventParams.Add("CoinPack", MessageManager.GetMessage("smartrace_coinpack_1"));
			FlurryAndroid.logEvent(FLURRY_EVENTS.PAYING_FOR_COINS.ToString(), eventParams);
			GoogleIAB.purchaseProduct(MessageManager.GetMessage("smartrace_coinpack_1"));
			break;
		case (int)InAppCommand.BuyCoins2:
			Logger.DEBUG("GLOBAL_MAIN", "purchaseProduct:" + MessageManager.GetMessage("smartrace_coinpack_2"));
			IsPayInAppStarted = true;
			eventParams = new Dictionary<string, string>();
			eventParams.Add("CoinPack", MessageManager.GetMessage("smartrace_coinpack_2"));
			FlurryAndroid.logEvent(FLURRY_EVENTS.PAYING_FOR_COINS.ToString(), eventParams);
			GoogleIAB.purchaseProduct(MessageManager.GetMessage("smartrace_coinpack_2"));
			break;
		case (int)InAppCommand.BuyCoins3:
			Logger.DEBUG("GLOBAL_MAIN", "purchaseProduct:" + MessageManager.GetMessage("smartrace_coinpack_3"));
			IsPayInAppStarted = true;		
			eventParams = new Dictionary<string, string>();
			eventParams.Add("CoinPack", MessageManager.GetMessage("smartrace_coinpack_3"));
			FlurryAndroid.logEvent(FLURRY_EVENTS.PAYING_FOR_COINS.ToString(), eventParams);
			GoogleIAB.purchaseProduct(MessageManager.GetMessage("smartrace_coinpack_3"));
			break;
		case (int)InAppCommand.BuyCoins4:
			Logger.DEBUG("GLOBAL_MAIN", "purchaseProduct:" + MessageManager.GetMessage("smartrace_coinpack_4"));
			IsPayInAppStarted = true;
			eventParams = new Dictionary<string, string>();
			eventParams.Add("CoinPack", MessageManager.GetMessage("smartrace_coinpack_4"));
			FlurryAndroid.logEvent(FLURRY_EVENTS.PAYING_FOR_COINS.ToString(), eventParams);
			GoogleIAB.purchaseProduct(MessageManager.GetMessage("smartrace_coinpack_4"));
			break;
		case (int)InAppCommand.BuyCoins5:
			Logger.DEBUG("GLOBAL_MAIN", "purchaseProduct:" + MessageManager.GetMessage("smartrace_coinpack_5"));
			IsPayInAppStarted = true;
			eventParams = new Dictionary<string, string>();
			eventParams.Add("CoinPack", MessageManager.GetMessage("smartrace_coinpack_5"));
			FlurryAndroid.logEvent(FLURRY_EVENTS.PAYING_FOR_COINS.ToString(), eventParams);
			GoogleIAB.purchaseProduct(MessageManager.GetMessage("smartrace_coinpack_5"));
			break;
		case (int)InAppCommand.BuyCoins6:
			Logger.DEBUG("GLOBAL_MAIN", "purchaseProduct:" + MessageManager.GetMessage("smartrace_coinpack_6"));
			IsPayInAppStarted = true;
			eventParams = new Dictionary<string, string>();
			eventParams.Add("CoinPack", MessageManager.GetMessage("smartrace_coinpack_6"));
			FlurryAndroid.logEvent(FLURRY_EVENTS.PAYING_FOR_COINS.ToString(), eventParams);
			GoogleIAB.purchaseProduct(MessageManager.GetMessage("smartrace_coinpack_6"));
			break;
		case (int) InAppCommand.CallTapJoyOffers:
			if (mTapJoy != null)
			{
				mTapJoy.ShowOffers();
			}
			break;
		// Only logged; no other action is taken.
		case (int)InAppCommand.CallTopDrivers:
			Logger.DEBUG("GLOBAL_MAIN", "TOP Drivers called");
			break;
		case (int)InAppCommand.UnlimitedFuel:
			Logger.DEBUG("GLOBAL_MAIN", "purchaseProduct:" + MessageManager.GetMessage("smartrace_unlimited_fuel"));
			IsPayInAppStarted = true;
			eventParams = new Dictionary<string, string>();
			eventParams.Add("UnlimitedFuel", MessageManager.GetMessage("smartrace_unlimited_fuel"));
			FlurryAndroid.logEvent(FLURRY_EVENTS.PAYING_FOR_UNLIMITED_FUEL.ToString(), eventParams);
			GoogleIAB.purchaseProduct(MessageManager.GetMessage("smartrace_unlimited_fuel"));
			break;
		}
	}
	
	/// <summary>
	/// Device sleep timeout captured in Start before it is overridden, and restored in
	/// OnApplicationQuit.
	/// </summary>
	private static int mSleepTimeOut = 0;
	
	/// <summary>
	/// Latch set on an Escape press and cleared only when no key is held, so a held key or repeated
	/// OnGUI calls act once.
	/// </summary>
	bool mMenuPressed = false;
	/// <summary>
	/// Outside game mode, Escape returns to GameNavigation.PervState, or quits the application when
	/// there is no previous state. Inside game mode the press is latched but ignored.
	/// </summary>
	private void HandleDeviceEvent()  
	{
		if(Input.GetKeyDown(KeyCode.Escape) && !mMenuPressed)
		{
			mMenuPressed = true;
			
			if(mMenuPressed && !GameNavigation.IsInGameMode()) 
			{
				if (GameNavigation.PervState == GAME_STATE.NONE) 
				{
					Application.Quit();
				}
				else
				{
					GameNavigation.SetGameState(GameNavigation.PervState);
				}
			}
		}
		
		if(!Input.anyKey)
		{
			mMenuPressed = false;
		}
	}
	
	/// <summary>
	/// Keeps the screen awake whenever the component is enabled again.
	/// </summary>
	public void OnEnable()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	/// <summary>
	/// Turns the banner back on for the current state if the adapter exists and the banner is off.
	/// </summary>
	public void ReEnableBanner() 
	{
		if(mAdMobAdapter != null && !mAdMobAdapter.IsBannerEnabled)
		{
			mAdMobAdapter.EnableBanner(GameNavigation.CurrentState.ToString());
		}
	}
	
	// Callbacks
	public bool IsInapBillingSupported = false;
	
	/// <summary>
	/// True between starting a purchase and its result. The purchase and refund handlers change
	/// coins only while it is set, and the cancel and failure callbacks clear it.
	/// </summary>
	public bool IsPayInAppStarted = false;
	
	/// <summary>
	/// With true, clears IsPayInAppStarted and queries inventory for the six coin pack ids and the
	/// unlimited fuel id read from MessageManager. With false, it only stores the flag.
	/// </summary>
	public void InAppBillingSupportEent(bool isSupported)
	{
		Logger.DEBUG("GLOBAL_MAIN", "billingSupportedEvent: " + (isSupported ? "TRUE" : "FALSE"));
		
		IsInapBillingSupported = isSupported;
		
		if (IsInapBillingSupported) 
		{
			Logger.DEBUG("GLOBAL_MAIN", "query Google Pay Inventory");
			List<string> skus = new List<string>();
			skus.Add(MessageManager.GetMessage("smartrace_coinpack_1"));
			skus.Add(MessageManager.GetMessage("smartrace_coinpack_2"));
			skus.Add(MessageManager.GetMessage("smartrace_coinpack_3"));
			skus.Add(MessageManager.GetMessage("smartrace_coinpack_4"));
			skus.Add(MessageManager.GetMessage("smartrace_coinpack_5"));
			skus.Add(MessageManager.GetMessage("smartrace_coinpack_6"));
			skus.Add(MessageManager.GetMessage("smartrace_unlimited_fuel"));
			
			IsPayInAppStarted = false;
			
			GoogleIAB.queryInventory(skus.ToArray());
		}
	}
	
	public void InAppProductCancelled()
	{
		Logger.DEBUG("GLOBAL_MAIN", "InAppProductCancelled");
		IsPayInAppStarted = false;
	}
	
	public void InAppQueryInventoryFailedEvent()
	{
		Logger.DEBUG("GLOBAL_MAIN", "InAppQueryInventoryFailedEvent");
		IsPayInAppStarted = false;
	}
	
	public void InAppPurchaseFailedEvent()
	{
		Logger.DEBUG("GLOBAL_MAIN", "InAppPurchaseFailedEvent");
		IsPayInAppStarted = false;
	}
	
	/// <summary>
	/// Subtracts a refunded pack's coins from both the bought and current totals, then derives
	/// IsPlayerPayedAtOnce from any bought coins left. For example, 500 bought minus a 500 refund
	/// leaves 0, so the player counts as unpaid again. Without a started flow it returns false and
	/// changes nothing.
	/// </summary>
	public bool InAppProductRefund(string productId, string recipe)
	{
		bool result = false;
		int coins;
		
		Logger.DEBUG("GLOBAL_MAIN", "Refund: " + productId);
		
		if (IsPayInAppStarted)
		{
			coins = GetCoinAmount(productId, true);

			if (coins > 0) 
			{
				Logger.DEBUG("GLOBAL_MAIN", "purchase refunded. Coins: " + coins);
				
				this.mGameData.PlayerBoughtCoins -= coins;
				this.mGameData.PlayerCoins -= coins;
				this.mGameData.IsPlayerPayedAtOnce = (this.mGameData.PlayerBoughtCoins <= 0) ? false : true;	
				
				mGameData.SaveGameData();
				
				result = true;
			} 
			else 
			{
				mGameData.SaveGameData();
				result = true;		
			}
			
			IsPayInAppStarted = false;
		}
		
		return result;
	}
	
	/// <summary>
	/// Sets the started flag first, so InAppProductPurchase applies the result even when no
	/// purchase was begun through HandleCommand.
	/// </summary>
	public bool InInitAppProductPurchase(string id, string recipe)
	{
		IsPayInAppStarted = true;
		return InAppProductPurchase(id, recipe);
	}
	
	/// <summary>
	/// Same as the purchase entry above, for refunds.
	/// </summary>
	public bool InInitAppProductRefund(string id, string recipe)
	{
		IsPayInAppStarted = true;
		return InAppProductRefund(id, recipe);
	}
	
	/// <summary>
	/// The unlimited fuel id is handled first and returns without a coin lookup. Other ids with a
	/// positive coin amount add it to both totals and mark the player as paid; ids without one are
	/// only saved. Either path clears IsPayInAppStarted and returns true; with the flag unset,
	/// nothing changes and false is returned.
	/// </summary>
	public bool InAppProductPurchase(string productId, string recipe)
	{
		bool result = false;
		int coins;
		
		Logger.DEBUG("GLOBAL_MAIN", "InAppProductPurchase: " + productId);
		
		if (IsPayInAppStarted)
		{
			if (productId.CompareTo(MessageManager.GetMessage("smartrace_unlimited_fuel")) == 0)
			{
				mGameData.bUnlimitedFuel = true;
				IsPayInAppStarted = false;
				mGameData.SaveGameData();
				Logger.DEBUG("GLOBAL_MAIN", "InAppProductPurchase mGameData.bUnlimitedFuel: " + mGameData.bUnlimitedFuel);
				return true;
			}
			
			coins = GetCoinAmount(productId, false);
			Logger.DEBUG("GLOBAL_MAIN", "purchaseSucceeded. Coins: " + coins);

			if (coins > 0) 
			{
				Logger.DEBUG("GLOBAL_MAIN", "purchaseSucceeded. call tapjoy AwardTapPoints(" + coins + ")");
				
				this.mGameData.PlayerBoughtCoins += coins;
				this.mGameData.PlayerCoins += coins;
				this.mGameData.IsPlayerPayedAtOnce = true;
				
				mGameData.SaveGameData();
				
				result = true;
			} 
			else 
			{
				mGameData.SaveGameData();
				result = true;		
			}
			
			IsPayInAppStarted = false;
		}
		
		return result;
	}
	
	/// <summary>
	/// Compares the id with each pack id in turn and parses that pack's coin count from
	/// MessageManager. It returns -1 when no id matches and 0 when the matched text does not parse,
	/// since TryParse writes 0 on failure. Analytics go out only for positive counts, under the
	/// succeeded event name, with the parameter key switching to refunded for refunds.
	/// </summary>
	private int GetCoinAmount(string productId, bool isRefund)
	{
		int currentCoins = -1;
		if (productId.CompareTo(MessageManager.GetMessage("smartrace_coinpack_1")) == 0) 
		{
			Int32.TryParse(MessageManager.GetMessage("smartrace_coinpack_1_coin"), out currentCoins);
			if (currentCoins > 0)
			{
				string eventName = FLURRY_EVENTS.PAYING_FOR_COINS_SUCCEEDED.ToString();
				Dictionary<string, string> eventParams = new Dictionary<string, string>();
				eventParams.Add(((isRefund == true) ? FLURRY_EVENTS.PAYING_FOR_COINS_REFUNDED : FLURRY_EVENTS.PAYING_FOR_COINS_SUCCEEDED).ToString(), MessageManager.GetMessage("smartrace_coinpack_1"));
				FlurryAndroid.logEvent(eventName, eventParams);
			}
		}
		if (productId.CompareTo(MessageManager.GetMessage("smartrace_coinpack_2")) == 0) 
		{
			Int32.TryParse(MessageManager.GetMessage("smartrace_coinpack_2_coin"), out currentCoins);  
			if (currentCoins > 0)
			{
				string eventName = FLURRY_EVENTS.PAYING_FOR_COINS_SUCCEEDED.ToString();
				Dictionary<string, string> eventParams = new Dictionary<string, string>();
				eventParams.Add(((isRefund == true) ? FLURRY_EVENTS.PAYING_FOR_COINS_REFUNDED : FLURRY_EVENTS.PAYING_FOR_COINS_SUCCEEDED).ToString(), MessageManager.GetMessage("smartrace_coinpack_2"));
				FlurryAndroid.logEvent(eventName, eventParams);
			}
		}
		if (productId.CompareTo(MessageManager.GetMessage("smartrace_coinpack_3")) == 0) 
		{
			Int32.TryParse(MessageManager.GetMessage("smartrace_coinpack_3_coin"), out currentCoins);  
			if (currentCoins > 0)
			{
				string eventName = FLURRY_EVENTS.PAYING_FOR_COINS_SUCCEEDED.ToString();
				Dictionary<string, string> eventParams = new Dictionary<string, string>();
				eventParams.Add(((isRefund == true) ? FLURRY_EVENTS.PAYING_FOR_COINS_REFUNDED : FLURRY_EVENTS.PAYING_FOR_COINS_SUCCEEDED).ToString(), MessageManager.GetMessage("smartrace_coinpack_3"));
				FlurryAndroid.logEvent(eventName, eventParams);
			}
		}
		if (productId.CompareTo(MessageManager.GetMessage("smartrace_coinpack_4")) == 0) 
		{
			Int32.TryParse(MessageManager.GetMessage("smartrace_coinpack_4_coin"), out currentCoins);  
			if (currentCoins > 0)
			{
				string eventName = FLURRY_EVENTS.PAYING_FOR_COINS_SUCCEEDED.ToString();
				Dictionary<string, string> eventParams = new Dictionary<string, string>();
				eventParams.Add(((isRefund == true) ? FLURRY_EVENTS.PAYING_FOR_COINS_REFUNDED : FLURRY_EVENTS.PAYING_FOR_COINS_SUCCEEDED).ToString(), MessageManager.GetMessage("smartrace_coinpack_4"));
				FlurryAndroid.logEvent(eventName, eventParams);
			}
		}
		if (productId.CompareTo(MessageManager.GetMessage("smartrace_coinpack_5")) == 0) 
		{
			Int32.TryParse(MessageManager.GetMessage("smartrace_coinpack_5_coin"), out currentCoins);  
			if (currentCoins > 0)
			{
				string eventName = FLURRY_EVENTS.PAYING_FOR_COINS_SUCCEEDED.ToString();
				Dictionary<string, string> eventParams = new Dictionary<string, string>();
				eventParams.Add(((isRefund == true) ? FLURRY_EVENTS.PAYING_FOR_COINS_REFUNDED : FLURRY_EVENTS.PAYING_FOR_COINS_SUCCEEDED).ToString(), MessageManager.GetMessage("smartrace_coinpack_5"));
				FlurryAndroid.logEvent(eventName, eventParams);
			}
		}
		if (productId.CompareTo(MessageManager.GetMessage("smartrace_coinpack_6")) == 0) 
		{
			Int32.TryParse(MessageManager.GetMessage("smartrace_coinpack_6_coin"), out currentCoins);  
			if (currentCoins > 0)
			{
				string eventName = FLURRY_EVENTS.PAYING_FOR_COINS_SUCCEEDED.ToString();
				Dictionary<string, string> eventParams = new Dictionary<string, string>();
				eventParams.Add(((isRefund == true) ? FLURRY_EVENTS.PAYING_FOR_COINS_REFUNDED : FLURRY_EVENTS.PAYING_FOR_COINS_SUCCEEDED).ToString(), MessageManager.GetMessage("smartrace_coinpack_6"));
				FlurryAndroid.logEvent(eventName, eventParams);
			}
		}
		
		return currentCoins;
	}
}
