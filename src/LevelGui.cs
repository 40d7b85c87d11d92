/*
 * Draws the in-race interface through Unity's OnGUI and picks the screen from
 * GameNavigation.CurrentState: the tutorial prompt, the driving HUD, the pause and fuel dialogs,
 * the race summary with animated coin totals, the tractor dealer offer and the coin shop. Driving
 * input goes as SendMessage calls to the first active object tagged CarControlObject. Fuel is
 * drained from the first visible car's CarControll on each repaint. Pause sets Time.timeScale to
 * zero and stores the old value in a static field, and the ways out of the pause screen call
 * Resume to put it back. Shared progress such as coins, tractor count and selected level lives on
 * the GlobalMain component, which Start looks up and later methods read directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp;

/// <summary>
/// Draws with the ShowGUI* helpers, font skins, ScWidth, ScHeight and aspect of BaseGUIFunctions.
/// Every draw and click test runs inside OnGUI, so a button press is handled in the same pass that
/// draws it.
/// </summary>
public class LevelGui : BaseGUIFunctions
{
    public GUISkin MenuSkin;
    public GUISkin MenuOptionsSkin;
    public GameObject globalObj;
    public GlobalMain gM;
    public GameMain gMain;
	/// <summary>
	/// Holds the latest CurrentLapTime, refreshed only while challenge mode is on, for the live
	/// timer text.
	/// </summary>
	private long ElapsedMapTime = 0L;
    private string PlayerCoinFormatText;
    private string CurrentTimeFormatText;
    /// <summary>
    /// Stays empty when the level has no recorded best time, so the challenge HUD shows no record
    /// text in that slot.
    /// </summary>
    private string BestTimeText = string.Empty;
    private string RestartText;
    private string ResumeText;
    private string RaceSelectText;
 	/// <summary>
 	/// Filled once in Start from the CarControlObject tag. The methods below choose entries from it
 	/// either by activeInHierarchy or by an enabled renderer.
 	/// </summary>
 	private GameObject[] CarControlObject = null;
    /// <summary>
    /// Records whether the finish or pause screen chose restart, so the dealer screen, which both
    /// routes lead to, knows to reload the level instead of going to level selection.
    /// </summary>
    private bool IsRestartSelected = false;
    /// <summary>
    /// These are the coin values shown on the finish screen, not the real totals. They climb toward
    /// the totals in GlobalMain by 50 per OnGUI pass to animate the count.
    /// </summary>
    private int mGUICollectedCoinCount = 0;
    private int mGUIBonusCoinCount = 0;
    private int mGUISummaryCoinCount = 0;
    public AudioSource coinRingSound;
    /// <summary>
    /// Set after the ring sound plays, so it plays only once per finish screen.
    /// </summary>
    private bool IsCollectedCoinIsPlayed = false;
	/// <summary>
	/// Needle angle in degrees, handed negated to the rotation helper. It is 120 for an empty tank
	/// and -120 for a full one.
	/// </summary>
	private float FuelNeedleAngle = 0;
    private float RefuelElapsedTime = 0;
    private float RefuelStartTime = 0;
    /// <summary>
    /// Pulse state of the refuel button highlight: its direction, its opacity from 0 to 1, and the
    /// real time of the previous step.
    /// </summary>
    private bool FuelButtonOpacityDir = false;
    private float FuelButtonOpacity = 1;
    private float FuelButtonOpacityTime = 0;
    /// <summary>
    /// Length of the refuel wait in real seconds; scaled time is frozen while it runs.
    /// </summary>
    public float RefuelTime = 15; // Secs
    /// <summary>
    /// Seconds added up while the finish screen count is still climbing. After 3, a tap jumps to
    /// the totals.
    /// </summary>
    private float coinPlayEndDeltaTime = 0;
    /// <summary>
    /// Static, so it survives a scene load. It holds the timeScale that Pause replaced and also
    /// serves as the paused marker: zero means there is nothing to restore.
    /// </summary>
    private static float mSavedTineScale = 0;
    
    /// <summary>
    /// Latch for the escape key; it is cleared only once no key is held.
    /// </summary>
    private bool mMenuPressed = false;
    
	/// <summary>
	/// Looks up the Player and GlobalMain objects, caches the localized texts and the best-time
	/// line, then picks the starting state. gM is read without a null test for the sound volume and
	/// the state choice, so the scene needs a GlobalMain object.
	/// </summary>
	void Start()
	{
		gMain = GameObject.Find("Player").GetComponent<GameMain>();
        globalObj = GameObject.Find("GlobalMain");
        if(globalObj)
        	gM = globalObj.GetComponent<GlobalMain>();

        GameObject coinsRingSoundObj = GameObject.Find("coinsRingSound");
        if(coinsRingSoundObj != null)
        {
	        coinRingSound = coinsRingSoundObj.GetComponent("AudioSource") as AudioSource;
        	// SoundFxValue is treated as a percentage: 80 gives a volume of 0.8.
        	coinRingSound.volume = gM.mGameData.SoundFxValue / 100.0f;
        }

        CalculateScreenScaleAspect();

        long bestTime = 0;
        if(gM != null)
        	bestTime = gM.PlayerCurLevelBestTime;

        // A best time of zero means none is recorded, and then BestTimeText stays empty.
        if(bestTime > 0)
	        BestTimeText = LevelData.GetTimeString(MessageManager.GetMessage("GUI_TOP_RECORD_TEXT"), bestTime);  
 
        PlayerCoinFormatText = MessageManager.GetMessage("COINS_TEXT");
        CurrentTimeFormatText = MessageManager.GetMessage("GUI_CURRENT_TIME_TEXT");
        RestartText = MessageManager.GetMessage("RESTART_TEXT");
        ResumeText = MessageManager.GetMessage("RESUME_TEXT");
        RaceSelectText = MessageManager.GetMessage("SELECT_TRACK1_TEXT");
        
        // The tutorial appears only on level 0, on the forward track, with no best time yet. Level
        // 0 with a best time of 0 starts in INGAME_TUTORIAL; level 0 with any recorded time goes
        // straight to INGAME.
        if((gM.SelectedLevelNr == 0) && (bestTime == 0) && !gM.IsReverseTrackSelected)
	        GameNavigation.SetGameState(GAME_STATE.INGAME_TUTORIAL);
        else
	        GameNavigation.SetGameState(GAME_STATE.INGAME);
        
        CarControlObject = GameObject.FindGameObjectsWithTag("CarControlObject");
        
        // Resets the finish screen animation so each scene's count starts from zero.
        mGUIBonusCoinCount = mGUICollectedCoinCount = mGUISummaryCoinCount = 0;
        IsCollectedCoinIsPlayed = false;
        
        // Switch off sleep                
        Screen.sleepTimeout = SleepTimeout.NeverSleep; 
    }
    
    /// <summary>
    /// Only a race in INGAME is paused when the app is sent to the background. Tutorial, finish and
    /// already paused states are left alone. Returning to the app does nothing, so the pause window
    /// stays until the player acts.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
		if(pause)
		{
			if(GameNavigation.CurrentState == GAME_STATE.INGAME)
			{
				// The car is told to pause before timeScale drops. The pause button and the escape
				// key use the same order.
				SendControlMessageToControlObject("OnPauseGame");
	            Pause();
			}
		}
    }
    
    /// <summary>
    /// Unity calls this once per GUI event, so several times per frame, and counters and state
    /// changes here can run more than once per frame. The chain picks one screen by state; INGAME
    /// and any state not listed fall through to the driving HUD.
    /// </summary>
    void OnGUI()
    {
        if(GameNavigation.CurrentState == GAME_STATE.INGAME_TUTORIAL)
        {
            ShowStartHelpScreen();            
        }
        else if(GameNavigation.CurrentState == GAME_STATE.RACE_FINISH)
        {
            // Collected coins climb first; bonus coins start only once collected has reached its
            // target. Each steps by 50 per pass and is clamped. With 120 collected and 30 bonus,
            // the display shows 50, 100, then 120 after clamping, then bonus 30, for a sum of 150.
            if(mGUISummaryCoinCount < (gM.PlayerCollectedCoinInGame + gM.PlayerLevelBonusCoinCount))
            {
                if(mGUICollectedCoinCount < gM.PlayerCollectedCoinInGame)
                    mGUICollectedCoinCount += 50;
                else
                    if(mGUIBonusCoinCount < gM.PlayerLevelBonusCoinCount)
                        mGUIBonusCoinCount += 50;

                if(mGUICollectedCoinCount > gM.PlayerCollectedCoinInGame)
                    mGUICollectedCoinCount = gM.PlayerCollectedCoinInGame;
	
	            if(mGUIBonusCoinCount > gM.PlayerLevelBonusCoinCount)
	                mGUIBonusCoinCount = gM.PlayerLevelBonusCoinCount;

                mGUISummaryCoinCount = mGUICollectedCoinCount + mGUIBonusCoinCount;
                // Adds Time.deltaTime on every pass while the count is climbing.
                coinPlayEndDeltaTime += Time.deltaTime;
                if(coinPlayEndDeltaTime > 3)
                {
                    // After the 3 second delay, a click or any touch jumps straight to the final
                    // values and restarts the delay.
                    if(Input.GetMouseButtonDown(0) || Input.touches.Length > 0)
                    {
		                mGUICollectedCoinCount = gM.PlayerCollectedCoinInGame;
                        mGUIBonusCoinCount = gM.PlayerLevelBonusCoinCount;
                        mGUISummaryCoinCount = mGUICollectedCoinCount + mGUIBonusCoinCount;
                        coinPlayEndDeltaTime = 0;
                    }
                }
            }
            else if(!IsCollectedCoinIsPlayed)
            {
                coinPlayEndDeltaTime = 0;
                IsCollectedCoinIsPlayed = true;
                coinRingSound.Play();
            }

            ShowLevelFinishedGUI();
        }
        else if(GameNavigation.CurrentState == GAME_STATE.RACE_FINISH_OFFERGUY)
        {
            DisplayTraktorOfferGuy();
        }
        else if(GameNavigation.CurrentState == GAME_STATE.RACE_FINISH_COINSHOP)
        {
            ShowCoinShopMenu();
        }
        else if(GameNavigation.CurrentState == GAME_STATE.PAUSE)
        {
	        // In PAUSE the fuel flags choose the window: the empty tank first, then the refuel
	        // progress, otherwise the normal pause menu.
	        if(gM.bShowFuelEmpty)
		        ShowEmptyFuel();
	        else if(gM.bShowFuelProgress)
		        ShowFuelProgress();
	        else
		        ShowPauseWindow();
        }
        else
        {
            ShowInGameGUI();

        }

        // Runs after whichever screen was drawn, so escape is handled in every state.
        HandleDeviceEvent();
    }

    /// <summary>
    /// Freezes the game by storing the current timeScale and setting it to 0. It also logs the
    /// pause and enters PAUSE. A second call while frozen only logs, so the stored value is never
    /// overwritten with 0.
    /// </summary>
    private void Pause()
    {

        if (Time.timeScale != 0f)
        {
            string fname = FLURRY_EVENTS.PauseGame.ToString();
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("LevelName", gM.SelectedLevelData.ADLevelName);
            FlurryAndroid.logEvent(fname, dictionary);
            GameNavigation.SetGameState(GAME_STATE.PAUSE);
            mSavedTineScale = Time.timeScale;
            Time.timeScale = 0f;
            // The fullscreen ad is requested only for a plain pause. Fuel dialogs set their flag
            // before calling here, which skips the ad.
            if (!gM.bShowFuelEmpty && !gM.bShowFuelProgress)
                gM.ShowFullScreenAdMob("PauseScreenReq");
        }
        else
            Debug.Log("Multi pause... -------------------------------------------");
    }

    /// <summary>
    /// Restores the stored timeScale and clears it. It leaves GameNavigation state alone, so
    /// callers set the next state themselves. A second call in a row only logs.
    /// </summary>
    private void Resume()
    {
        if (mSavedTineScale != 0f)
        {
            Time.timeScale = mSavedTineScale;
            mSavedTineScale = 0f;
        }
        else
            Debug.Log("Multi resume... -------------------------------------------");
    }
    
    /// <summary>
    /// Draws the driving HUD and forwards button presses to the car on every pass. Top row items
    /// share offsetY, while the edge controls are placed from the bottom and right edges and scaled
    /// by aspect.
    /// </summary>
    void ShowInGameGUI()
    {
    	int offsetY = -80;
    	if(gM.IsPlayerPayedAtOnce)
    		offsetY = -80;
    		
    	// The best time and the running timer appear only in challenge mode.
    	if(gM != null && gM.mGameData.bChallengeMode)
		{
		    ShowGUIText(62, 120 + offsetY, 400, 50, BestTimeText, FontSkin_20, SDColors.COLOR_WHITE, TextAnchor.MiddleCenter);
			ElapsedMapTime = gM.CurrentLapTime;
		    ShowGUIText(152, 140 + offsetY, 200, 80, LevelData.GetTimeString(CurrentTimeFormatText, ElapsedMapTime), FontSkin_30, SDColors.COLOR_YELLOR, TextAnchor.MiddleCenter);
		}
       
        // The coin counter shows 0 when GlobalMain is missing.
        ShowGUIText(724, 140 + offsetY, 250, 60, string.Format(PlayerCoinFormatText, (gM != null ? gM.PlayerCollectedCoinInGame : 0)) + " .", FontSkin_40, SDColors.COLOR_YELLOR, TextAnchor.MiddleRight);
        ShowGUILabel("collected_coins", MenuSkin.customStyles[0], 964, 125 + offsetY);

       
        if(ShowGUIButton("pause_button", MenuSkin.customStyles[1], 62, 140 + offsetY))
        {
            gM.PlayButtonClick();
            SendControlMessageToControlObject("OnPauseGame");            
            Pause();
        }

		// The toggle switches between two modes only, LEFT and TOP_BACK. Any other current mode
		// counts as not LEFT, so toggling from it sets LEFT.
		bool bLeftCamera = gM.mCurrentPlayCameraMode == CAMERA_MODE.LEFT;
		
		bool bLeftCameraChosen = ShowSimpleTogleButton(bLeftCamera,MenuSkin.customStyles[7], MenuSkin.customStyles[6],67,220 + offsetY,64,51);

    	if(bLeftCamera != bLeftCameraChosen)
        {
            if(gM.mCurrentPlayCameraMode == CAMERA_MODE.LEFT)
	            gM.mCurrentPlayCameraMode = CAMERA_MODE.TOP_BACK;
            else
	            gM.mCurrentPlayCameraMode = CAMERA_MODE.LEFT;
        }
        
        // SetStatus camera
        CameraAttacher cAttacher = (CameraAttacher) GameObject.FindObjectOfType(typeof(CameraAttacher));
        // Both camera components are looked up on every pass, and one of them is enabled:
        // CameraAttacher for LEFT, CarSmoothFollow for every other mode. Both must exist in the
        // scene.
        CarSmoothFollow cCarSmoothFollow = (CarSmoothFollow) GameObject.FindObjectOfType(typeof(CarSmoothFollow));
        if(gM.mCurrentPlayCameraMode == CAMERA_MODE.LEFT)
        {
            cAttacher.enabled = true;
            cCarSmoothFollow.enabled = false;
        }
        else
        {
            cAttacher.enabled = false;
            cCarSmoothFollow.enabled = true;
        }

        ShowFuelIndicator(offsetY);
        
        // Steersing control buttons
        if(!gM.bUseTiltSteering)
        {
	        // Steering arrows are drawn only without tilt steering. Positions are reference values
	        // times aspect: with aspect 0.5 the left arrow sits 30 pixels from the left edge and
	        // ScHeight minus 62 from the top. A message is sent on each pass in which the helper
	        // reports the button pressed.
	        if(ShowWideGUIActionPressButton("controllarrow_left_normal", MenuSkin.customStyles[1], MenuSkin.customStyles[1], (int)(60 * aspect), ScHeight - (int)(125 * aspect), (int)(130 * aspect), (int)(400 * aspect)))
	        {
	             SendControlMessageToControlObject("OnTurnLeftPressed");
	        }
	        if(ShowWideGUIActionPressButton("controllarrow_right_normal", MenuSkin.customStyles[1], MenuSkin.customStyles[1], (int)(285 * aspect), ScHeight - (int)(125 * aspect), (int)(130 * aspect), (int)(400 * aspect)))
	        {
	             SendControlMessageToControlObject("OnTurnRightPressed");
	        }
	    }
        
        // Gas and Brake
        if(ShowWideGUIActionPressButton("controllarrow_gas_normal", MenuSkin.customStyles[1], MenuSkin.customStyles[1], ScWidth - (int)(175 * aspect), ScHeight - (int)(345 * aspect), (int)(400 * aspect), (int)(130 * aspect)))
        {
             SendControlMessageToControlObject("OnGasPressed");
        }
        // Brake sits in the same right-hand column as gas, 125 scaled units above the bottom
        // instead of 345.
        if(ShowWideGUIActionPressButton("controllarrow_brake_normal", MenuSkin.customStyles[1], MenuSkin.customStyles[1], ScWidth - (int)(175 * aspect), ScHeight - (int)(125 * aspect), (int)(400 * aspect), (int)(130 * aspect)))
        {
             SendControlMessageToControlObject("OnBrakePressed");
        }
    }

    /// <summary>
    /// Shown in PAUSE while bShowFuelEmpty is set. Its button starts the timed refuel.
    /// </summary>
    private void ShowEmptyFuel()
    {
		ShowGUILabel("msg_bg", MenuSkin.customStyles[1], 229, 250, 1.5f);
	
        ShowGUIText(239, 290, 550, 240, MessageManager.GetMessage("OPS_TEXT"), FontSkin_30, SDColors.COLOR_WHITE, TextAnchor.MiddleCenter);
        
		// CoinShop button pulsate
        if(FuelButtonOpacityDir)
		{
		    // Opacity moves by the real seconds since the previous pass, so a full fade from 1 to
		    // 0 takes about one real second before it reverses. realtimeSinceStartup is used
		    // because scaled time is frozen here.
		    FuelButtonOpacity += Time.realtimeSinceStartup - FuelButtonOpacityTime;
		    if(FuelButtonOpacity >= 1)
		    {
		        FuelButtonOpacity = 1;
		        FuelButtonOpacityDir = false;
		    }
		}
		else
		{
		    FuelButtonOpacity -= Time.realtimeSinceStartup - FuelButtonOpacityTime;
		    if(FuelButtonOpacity <= 0)
		    {
		        FuelButtonOpacity = 0;
		        FuelButtonOpacityDir = true;
		    }
		}
		FuelButtonOpacityTime = Time.realtimeSinceStartup;
		ShowGUIOpacityBG(MenuSkin.customStyles[8], 74, 336, FuelButtonOpacity);
		
		// Pressing the fuel icon starts the refuel timer now. The flags switch OnGUI to
		// ShowFuelProgress on the next pass.
		if(ShowGUIButton("btn_fuel_icon", MenuSkin.customStyles[1], 80, 340))
		{
	        // BUY
	        RefuelElapsedTime = 0;
	        RefuelStartTime = Time.realtimeSinceStartup;
	        gM.bShowFuelEmpty = false;
			gM.bShowFuelProgress = true;
	    }
    }
    
    /// <summary>
    /// Draws nothing while an in-app purchase is in progress. The refuel timer keeps counting in
    /// real time during that.
    /// </summary>
    private void ShowFuelProgress()
    {
    	if(gM.IsPayInAppStarted)
    		return;
            
		ShowGUILabel("msg_bg", MenuSkin.customStyles[1], 229, 250, 1.5f);
        
        // Unlimited Fuel Button
        if(!gM.bUnlimitedFuel && ShowTouchTextButton(MessageManager.GetMessage("BUYFUELUNLIMITED_TEXT"), FontSkin_30, SDColors.COLOR_WHITE, SDColors.COLOR_BLACK, MenuSkin.customStyles[1], new Rect(264, 470, 500, 50)))
	        gM.HandleCommand((int)InAppCommand.UnlimitedFuel);
	        
        // Progress
        float deltaTime = Time.realtimeSinceStartup - RefuelStartTime;
        // Share of the wait already done: with RefuelTime 15, 7.5 real seconds gives 50.
        int RefuelPercentage = (int)((deltaTime / RefuelTime) * 100);
        // The wait ends once RefuelTime has passed, or at once when unlimited fuel is owned, for
        // example after buying it with the button above.
        if((deltaTime <= RefuelTime) && !gM.bUnlimitedFuel)
        {
            ShowGUIText(264, 310, 500, 50, string.Format(MessageManager.GetMessage("BUYFUELPROGRESS_TEXT"), RefuelPercentage), FontSkin_30, SDColors.COLOR_YELLOR);
            // An ad request goes out on every pass while the percentage reads 15 or 16. With
            // RefuelTime 15 that is elapsed time from 2.25 to just under 2.55 seconds.
            if(RefuelPercentage >= 15 && RefuelPercentage <= 16 && !gM.IsPayInAppStarted)
            {
                gM.ShowFullScreenAdMob("FuelProgressReq");
            }
        }
        else
        {
	        // Resume
	        gM.bShowFuelEmpty = false;
			gM.bShowFuelProgress = false;
	        // The tank is filled before the state returns to INGAME, and Resume restores timeScale
	        // before the car gets OnResumeGame.
	        SetFuelMax();
	        
	        // Resume
	        GameNavigation.SetGameState(GAME_STATE.INGAME);
                  Resume();
                  SendControlMessageToControlObject("OnResumeGame");     
        }
		// The tank image is drawn after the branch, so it also appears on the pass that resumes.
		ShowGUILabel("fuel_tank", MenuSkin.customStyles[1], 467, 355, 1.3f);
    }
    
    /// <summary>
    /// Fills every car whose renderer is enabled, with no early stop. In challenge mode it does
    /// nothing; the fuel gauge is also skipped there.
    /// </summary>
    void SetFuelMax()
	{
        if(CarControlObject == null || gM.mGameData.bChallengeMode)
            return;
	
		foreach (GameObject obj in CarControlObject)
		{
		    if(obj.renderer.enabled) 	// This is displayed
		    {
                // Relies on each visible tagged object carrying a CarControll component.
                CarControll carControll = obj.GetComponent("CarControll") as CarControll;
                carControll.CurrentFuel = carControll.MaxFuel;
		    }
		}
    }
    
	/// <summary>
	/// Drains fuel and draws the gauge for the first car with an enabled renderer, then stops. It
	/// is skipped in challenge mode, so fuel does not run out there.
	/// </summary>
	void ShowFuelIndicator(int offsetY)
	{
        if(CarControlObject == null || gM.mGameData.bChallengeMode)
            return;
	
		// Find current
		foreach (GameObject obj in CarControlObject)
		{
		    if(obj.renderer.enabled) 	// This is displayed
		    {
                CarControll carControll = obj.GetComponent("CarControll") as CarControll;

                // Fuel progress calculation
                if(!gM.bUnlimitedFuel)
                {
				    // Spreads the fuel over 240 degrees. With MaxFuel 100 each unit is 2.4
				    // degrees, so 100 fuel gives -120, 50 gives 0 and 0 gives 120.
				    float fuelforOneUnit = 240.0f / carControll.MaxFuel;
					FuelNeedleAngle = 120.0f - (carControll.CurrentFuel * fuelforOneUnit);
				    
				    // Use fuel, once a frame: OnGUI also runs for the layout and input events
				    float fuelToUseForOneSec = 1.2f * Time.deltaTime;
				     // Gas raises the drain from 1.2 to 3.9 units per second. At 50 frames per
				     // second that is 0.024 or 0.078 per frame.
				     if(gMain.bGasPressed)
				     	fuelToUseForOneSec = 3.9f * Time.deltaTime;
				    if(Event.current.type == EventType.Repaint)
				        carControll.CurrentFuel -= fuelToUseForOneSec;
				     // At zero the tractor is stopped and the empty dialog raised. The state is
				     // then PAUSE, so OnGUI no longer reaches this code.
				     if(carControll.CurrentFuel <= 0)
				     {
				        carControll.CurrentFuel = 0;
						carControll.StopTractor();
						
				        ShowFuelEmptyMessage();
				     }
				}
				else
				{
				    // Unlimited fuel
				    float fuelforOneUnit = 240.0f / carControll.MaxFuel;
				    // With unlimited fuel the needle is held at full, -120, and the tank is kept
				    // topped up.
				    FuelNeedleAngle = 120.0f - (carControll.MaxFuel * fuelforOneUnit);
					carControll.CurrentFuel = carControll.MaxFuel;
				}
			    
				// GUI
				ShowGUILabel("fuelbar", MenuSkin.customStyles[1], 142, 110 + offsetY);
				// Negated so that more fuel turns the needle the other way.
				ShowGUIRotateBG(MenuSkin.customStyles[11], 228, 145 + offsetY, -FuelNeedleAngle);

		        break;  // choose only one
		    }
		}
	}
		
    /// <summary>
    /// bShowFuelEmpty is set before Pause, so Pause skips its ad and OnGUI shows the empty-fuel
    /// window. The pulse starts fully opaque and fades out from this moment. The tractor is logged
    /// as the bought count plus one, so "Traktor1" when none are bought.
    /// </summary>
    public void ShowFuelEmptyMessage()
    {
        gM.bShowFuelEmpty = true;
        FuelButtonOpacity = 1;
        FuelButtonOpacityDir = false;
        FuelButtonOpacityTime = Time.realtimeSinceStartup;
        SendControlMessageToControlObject("OnPauseGame");
        Pause();

        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        string val = string.Format("Traktor{0}", gM.mGameData.PlayerBoughtTractorNum + 1);
        dictionary.Add("Traktor", val);
        FlurryAndroid.logEvent("fuel_out", dictionary);
    }

  /// <summary>
  /// Sends to the first tagged object active in the hierarchy, then stops. When no tagged objects
  /// were found, nothing is sent.
  /// </summary>
  private void SendControlMessageToControlObject(string message)
  {
    if (this.CarControlObject != null)
    {
      foreach (GameObject controlObject in this.CarControlObject)
      {
        if (controlObject.activeInHierarchy)
        {
          controlObject.SendMessage(message);
          break;
        }
      }
    }
  }
    
    void ShowPauseWindow()
    {
        // Covers the whole screen with an empty box before the menu art is drawn over it.
        GUI.Box(new Rect(0, 0, ScWidth, ScHeight), string.Empty);

        ShowGUIOpacityBG(MenuSkin.customStyles[9], 276, 40, 1.0f);

        // Restart adds the coins from this run to PlayerCoins and clears the in-race count. With
        // fewer than 2 tractors bought, the dealer offer comes first with IsRestartSelected set;
        // otherwise the level reloads at once.
        if(ShowGUIButton("btn_restart", MenuSkin.customStyles[1], 347, 360))
        {
            // Resume runs first so timeScale is restored before the dealer screen or the reloaded
            // scene, since timeScale is global and survives a scene load.
            Resume();
            
            // Add coins collected at this race
			gM.PlayerCoins += gM.PlayerCollectedCoinInGame;
            gM.PlayerCollectedCoinInGame = 0;
			if(gM.PlayerBoughtTractorNum < 2)
			{
	            IsRestartSelected = true;
				GameNavigation.SetGameState(GAME_STATE.RACE_FINISH_OFFERGUY);
	        }
			else
			{
				GameNavigation.SetGameState(GAME_STATE.INGAME);
				RestartLevel();
			}
		}
        if(ShowGUIButton("btn_resume", MenuSkin.customStyles[1], 347, 440))
        {
        	// The state returns to INGAME, then timeScale is restored, then the car is told to
        	// resume.
        	GameNavigation.SetGameState(GAME_STATE.INGAME);
                  Resume();
                  SendControlMessageToControlObject("OnResumeGame");     
        }        
        if(ShowGUIButton("btn_levelselect", MenuSkin.customStyles[1], 347, 520))
        {
            //  flurry event
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("LostCargo", gM.PlayerLostCargoCount.ToString());
            // The lap time is logged as a compact clock string built by LevelData.GetTimeString.
            dictionary.Add("LevelTime", LevelData.GetTimeString("{0:00}{1:00}:{2:00}", gM.CurrentLapTime));
            dictionary.Add("TrackName", gM.SelectedLevelData.ADLevelName);
            string fname = FLURRY_EVENTS.LevelAbondoned.ToString();  
            FlurryAndroid.logEvent(fname, dictionary);  

			Resume();// restore default time scale

			GameNavigation.SetGameState(GAME_STATE.LEVEL_SELECTOR);
		    Application.LoadLevel("Main");
        }
    }
    
    /// <summary>
    /// Every element is placed relative to the endrace_tabla image, centred on reference point
    /// 512,350. A 600 by 400 image puts its top-left corner at 212,150.
    /// </summary>
    void ShowLevelFinishedGUI()
    {
        GUI.Box(new Rect(0, 0, ScWidth, ScHeight), string.Empty);

        Rect bgrect = GUIDataManager.GetSrGuiItemRect("endrace_tabla");
        ShowGUILabel("endrace_tabla", MenuSkin.customStyles[1], 512 - (int)bgrect.width/2 , 350 - (int)bgrect.height/2);
        

        string starImage = "stars_nostars";
        // Star counts 1 to 3 choose an image; 0 or any other value keeps the empty-stars image.
        switch(gM.PlayerCurLevelStarCount)
        {
            case 1:
                starImage = "stars_1star";
                break;
            case 2:
                starImage = "stars_2star";
                break;
            case 3:
                starImage = "stars_3star";
                break;
        }
        
        ShowGUILabel(starImage, MenuSkin.customStyles[1], 512 - (int)bgrect.width/2 + 40, 350 - (int)bgrect.height/2 + 145);
        ShowGUILabel("coinpack", MenuSkin.customStyles[0], 512 - (int)bgrect.width/2 + 40, 350 - (int)bgrect.height/2 + 240);
        
        
        //Back to level selector
        if(ShowTouchTextButton(MessageManager.GetMessage("SELECT_TRACK1_TEXT"), FontSkin_30, SDColors.COLOR_GREEN, SDColors.COLOR_YELLOR, MenuSkin.customStyles[1], new Rect(512 - (int)bgrect.width/2 + 330, 350 - (int)bgrect.height/2 + 375, 350, 50)))
        {
	    	// Show AD
	    	gM.ShowFullScreenAdMob("select_track_button");
	    	
	        // Clearing the flag makes the dealer, if shown, go on to level selection rather than a
	        // restart.
	        IsRestartSelected = false;
            //  flurry event
            Dictionary<string, string> dictionary1 = new Dictionary<string, string>();
            dictionary1.Add("LostCargo", gM.PlayerLostCargoCount.ToString());
            dictionary1.Add("LevelTime", LevelData.GetTimeString("{0:00}{1:00}:{2:00}", gM.CurrentLapTime));
            dictionary1.Add("TrackName", gM.SelectedLevelData.ADLevelName);
            string fname = FLURRY_EVENTS.SelectTrackClick.ToString();  
            FlurryAndroid.logEvent(fname, dictionary1);  
            
			// With fewer than 2 tractors bought the dealer offer comes first; otherwise the Main
			// scene loads straight into level selection.
			if(gM.PlayerBoughtTractorNum < 2)	// tractors limitted count
			{
				if(gM.PlayerBoughtTractorNum < 2)	// can buy
				{
					GameNavigation.SetGameState(GAME_STATE.RACE_FINISH_OFFERGUY);
				}
				else
				{
					if(gM.IsNextLevelAvailable)
					{
						gM.SelectedLevelNr += 1;
						gM.LevelSelectionButtonOffset -= gM.LevelSelectionButtonDist;
					}
					GameNavigation.SetGameState(GAME_STATE.LEVEL_SELECTOR);
					Application.LoadLevel("Main");
				}
			}
			else
			{
				GameNavigation.SetGameState(GAME_STATE.LEVEL_SELECTOR);
				Application.LoadLevel("Main");
			}
			
        }
        
        //Restart Level
        if(ShowTouchTextButton(MessageManager.GetMessage("RESTART_TEXT"), FontSkin_30, SDColors.COLOR_GREEN, SDColors.COLOR_YELLOR, MenuSkin.customStyles[1], new Rect(512 - (int)bgrect.width/2,  350 - (int)bgrect.height/2 + 375, 350, 50)))
        {
	    	// Show AD
	    	gM.ShowFullScreenAdMob("restart_button");
	    	
	        // Setting the flag makes the dealer reload this level after its offer.
	        IsRestartSelected = true;
            //  flurry event
            Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
            dictionary2.Add("LostCargo", gM.PlayerLostCargoCount.ToString());
            dictionary2.Add("LevelTime", LevelData.GetTimeString("{0:00}{1:00}:{2:00}", gM.CurrentLapTime));
            dictionary2.Add("TrackName", gM.SelectedLevelData.ADLevelName);
            string fname = FLURRY_EVENTS.LevelFinished.ToString();  
            FlurryAndroid.logEvent(fname, dictionary2);  
            
			// With fewer than 2 tractors bought the dealer offer comes first; otherwise the level
			// reloads at once.
			if(gM.PlayerBoughtTractorNum < 2)	// tractors limitted count
			{
				if(gM.PlayerBoughtTractorNum < 2)	// can buy
				{
					GameNavigation.SetGameState(GAME_STATE.RACE_FINISH_OFFERGUY);
				}
				else
				{
					GameNavigation.SetGameState(GAME_STATE.INGAME);
					RestartLevel();
				}
			}
			else
			{
				GameNavigation.SetGameState(GAME_STATE.INGAME);
				RestartLevel();
			}
        }
        
        // Inside the group, ShowGUITextNoGrp coordinates are relative to the background image.
        // Text anchored at width minus 340 stays aligned for any image width.
        GUI.BeginGroup(CalcGuiRect(512 - (int)bgrect.width/2, 350 - (int)bgrect.height/2, (int)bgrect.width, (int)bgrect.height));
        ShowGUITextNoGrp((int)bgrect.width - 350 + 10, 130, 300, 80, LevelData.GetTimeString(CurrentTimeFormatText, gM.CurrentFullLapTime), FontSkin_40, SDColors.COLOR_BLACK, TextAnchor.MiddleRight);
        ShowGUITextNoGrp((int)bgrect.width - 350 + 10, 215, 300, 30, LevelData.GetTimeString(MessageManager.GetMessage("PLAYTIME_TEXT"), gM.CurrentLapTime), FontSkin_20, SDColors.COLOR_BLACK, TextAnchor.MiddleRight);
        ShowGUITextNoGrp((int)bgrect.width - 350 + 10, 285, 300, 30, string.Format(MessageManager.GetMessage("TRACK_TEXT"), gM.SelectedLevelNr + 1), FontSkin_20, SDColors.COLOR_BLACK, TextAnchor.MiddleRight);
        ShowGUITextNoGrp((int)bgrect.width - 350 + 10, 325, 300, 30, LevelData.GetTimeString(MessageManager.GetMessage("ALLTIME_BEST_TEXT"), gM.PlayerCurLevelBestTime), FontSkin_30, SDColors.COLOR_BLACK, TextAnchor.MiddleRight);
        // Shows the animated values, not the GlobalMain totals, so these lines count up along with
        // the logic in OnGUI.
        ShowGUITextNoGrp(140, 225, 350, 30, string.Format(MessageManager.GetMessage("COLLECTED_COINS"), mGUICollectedCoinCount), FontSkin_20, SDColors.COLOR_GOLD, TextAnchor.MiddleLeft);
        ShowGUITextNoGrp(140, 250, 350, 30, string.Format(MessageManager.GetMessage("BONUS_COINS"), mGUIBonusCoinCount), FontSkin_20, SDColors.COLOR_GOLD, TextAnchor.MiddleLeft);
        // The custom format groups thousands, so 1234 prints as 1,234 where the culture uses a
        // comma separator.
        ShowGUITextNoGrp(140, 280, 350, 40, string.Format("{0:###,###}", mGUISummaryCoinCount), FontSkin_40, SDColors.COLOR_GOLD, TextAnchor.MiddleLeft);
        
        if(gM.IsNextLevelAvailable)
        {
          ShowGUITextNoGrp((int)bgrect.width / 2 - 150, 190, 300, 30, MessageManager.GetMessage("NEXT_TRACK_IS_AVAILABLE"), FontSkin_20, SDColors.COLOR_BLACK, TextAnchor.MiddleCenter);
        }
        GUI.EndGroup();
    }
    
    /// <summary>
    /// Logs the restart settings, requests an ad, lets GlobalMain reset the selected level, then
    /// loads that level's scene by name.
    /// </summary>
    void RestartLevel()
    {
      //  flurry event
      Dictionary<string, string> dictionary = new Dictionary<string, string>();
      dictionary.Add("trackNr", !gM.IsReverseTrackSelected ? gM.SelectedLevelNr.ToString() : (gM.SelectedLevelNr + 8).ToString());
      dictionary.Add("control_mode", !gM.bUseTiltSteering ? "normal" : "tilt");
      // Any camera mode other than TOP_BACK is logged as "fixed".
      dictionary.Add("camera_view", gM.mCurrentPlayCameraMode != CAMERA_MODE.TOP_BACK ? "fixed" : "3rdp");
      string fname = FLURRY_EVENTS.RestartLevel.ToString();
      FlurryAndroid.logEvent(fname, dictionary);

      //  AdMob
      gM.ShowFullScreenAdMob("RestartScreenReq");
      gM.SetOrResetSelectedLevel();
      Application.LoadLevel(gM.SelectedLevelData.LevelName);
    }
    
    /// <summary>
    /// Tutorial prompt over the whole screen. Releasing the primary mouse button anywhere starts
    /// the race.
    /// </summary>
    void ShowStartHelpScreen()
    {
        GUI.BeginGroup(new Rect(0, 0, ScWidth, ScHeight));
            
        //start dude
        if(Input.GetMouseButtonUp(0))
        {
            gM.PlayButtonClick();
            GameNavigation.SetGameState(GAME_STATE.INGAME);
        }
        
        ShowGUILabel("dude_startguy", MenuSkin.customStyles[2], 0, 147);
        ShowGUITextLabel("bubble_speachwindow_startguy", MenuSkin.customStyles[2], 329, 180, MessageManager.GetMessage("WELCOME_TEXT"), FontSkin_10, SDColors.COLOR_BLACK, 260);
        
        GUI.EndGroup();
    }
    
    /// <summary>
    /// The price is Tractor1Price for the first purchase and Tractor2Price after that. The image
    /// index is the bought count plus one, so with none bought it shows tractor_1.
    /// </summary>
    void DisplayTraktorOfferGuy()
    {
        GUI.BeginGroup(new Rect(0, 0, ScWidth, ScHeight));
            
        ShowGUILabel("dude_dealer", MenuSkin.customStyles[2], 674, 204);
        // Uses the no-time text when the recorded completion time is zero or less.
        if(gM.PlayerComplettedLevelTime > 0)
        	ShowGUITextLabel("bubble_speachwindow_dealer", MenuSkin.customStyles[2], 329, 120, LevelData.GetTimeString(MessageManager.GetMessage("DEALER_TEXT"), gM.PlayerComplettedLevelTime), FontSkin_20, SDColors.COLOR_BLACK, 260);
        else
        	ShowGUITextLabel("bubble_speachwindow_dealer", MenuSkin.customStyles[2], 329, 120, LevelData.GetTimeString(MessageManager.GetMessage("DEALER_TEXT_NOTIME"), gM.PlayerComplettedLevelTime), FontSkin_20, SDColors.COLOR_BLACK, 260);
        ShowGUILabel("bubble_element_connect", MenuSkin.customStyles[2], 309, 370);
        ShowGUILabel("bubble_element_dealwindow", MenuSkin.customStyles[2], 162, 460);
        // Coin shop button with the coin total in end-race placement, so pressing it goes to
        // RACE_FINISH_COINSHOP.
        ShowCoinShopButton(true, true);

		string CurTractorSrc = string.Format("tractor_{0}", gM.PlayerBoughtTractorNum + 1);
		int CurTractorPrice = gM.Tractor1Price;
		if(gM.PlayerBoughtTractorNum > 0)
			CurTractorPrice = gM.Tractor2Price;
			
        ShowGUILabel(CurTractorSrc, MenuSkin.customStyles[2], 262, 505, 0.7f);
        ShowGUIText(242, 620, 207, 50, string.Format(MessageManager.GetMessage("PRICE_FORMAT_TEXT"), CurTractorPrice), FontSkin_30, SDColors.COLOR_GREEN);
      
        //btn_buy_traktor_now
        if(ShowGUIButton("bubblebutton_yes_base", MenuSkin.customStyles[2], 187, 656))
        {
            gM.PlayButtonClick();
            
            // With too few coins the player is sent to the coin shop instead, and no purchase or
            // navigation happens.
            if(gM.PlayerCoins < CurTractorPrice)// Not enought coins
            {
                GameNavigation.SetGameState(GAME_STATE.RACE_FINISH_COINSHOP);
            }
            else
            {
            //  flurry event
            Dictionary<string, string> dictionary1 = new Dictionary<string, string>();
            dictionary1.Add("TractorNr", "tractor_" + gM.PlayerBoughtTractorNum.ToString());
            dictionary1.Add("TrackName", gM.SelectedLevelData.ADLevelName);
            dictionary1.Add("Purchased", "TRUE");
            string fname = FLURRY_EVENTS.TractorDealerOffer.ToString();  
            FlurryAndroid.logEvent(fname, dictionary1);  

            // Purchased
            string code = (gM.PlayerBoughtTractorNum >= 2) ? FLURRY_EVENTS.BackToTrackClickPAY.ToString() : FLURRY_EVENTS.NextLevelClickPAY.ToString();  
            Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
            dictionary2.Add("TrackName", gM.SelectedLevelData.ADLevelName);
            FlurryAndroid.logEvent(code, dictionary2);
            
			// The count rises, the price is deducted and the game data is saved, all before the
			// scene changes.
			gM.PlayerBoughtTractorNum += 1;

			gM.PlayerCoins -= CurTractorPrice;
			gM.mGameData.SaveGameData();
			
            // next level
            if(IsRestartSelected)
            {
		        // A restart chosen earlier reloads the level. Otherwise the next level is
		        // preselected if available and the selector list is shifted by one button distance
		        // before Main loads.
		        GameNavigation.SetGameState(GAME_STATE.INGAME);
                RestartLevel();
            }
            else
            {
	            if(gM.IsNextLevelAvailable)
	            {
	                gM.SelectedLevelNr += 1;
	                gM.LevelSelectionButtonOffset -= gM.LevelSelectionButtonDist;
	            }
		        GameNavigation.SetGameState(GAME_STATE.LEVEL_SELECTOR);
		        Application.LoadLevel("Main");
		    }
            }
        }

        //btn_buy_traktor_later
        if(ShowGUIButton("bubblebutton_later_base", MenuSkin.customStyles[2], 381, 656))
        {
            // Declining leads to the same navigation as buying, without a purchase, and is logged
            // with Purchased FALSE.
            gM.PlayButtonClick();
            
            //  flurry event
            Dictionary<string, string> dictionary1 = new Dictionary<string, string>();
            dictionary1.Add("TractorNr", "tractor_" + gM.PlayerBoughtTractorNum.ToString());
            dictionary1.Add("TrackName", gM.SelectedLevelData.ADLevelName);
            dictionary1.Add("Purchased", "FALSE");
            string fname = FLURRY_EVENTS.TractorDealerOffer.ToString();  
            FlurryAndroid.logEvent(fname, dictionary1);  

            // next level
            if(IsRestartSelected)
            {
		        GameNavigation.SetGameState(GAME_STATE.INGAME);
                RestartLevel();
            }
            else
            {
	            if(gM.IsNextLevelAvailable)
	            {
	                gM.SelectedLevelNr += 1;
	                gM.LevelSelectionButtonOffset -= gM.LevelSelectionButtonDist;
	            }
		        GameNavigation.SetGameState(GAME_STATE.LEVEL_SELECTOR);
		        Application.LoadLevel("Main");
		    }
        }
        
        GUI.EndGroup();
    }
    
    /// <summary>
    /// The shorter overloads pass false for the flags they omit.
    /// </summary>
    void ShowMainMenuHeader(bool gameCenter)
    {
        ShowMainMenuHeader(gameCenter, false, false);
    }
    
    void ShowMainMenuHeader(bool gameCenter, bool coinShop)
    {
        ShowMainMenuHeader(gameCenter, coinShop, false);
    }

    /// <summary>
    /// Draws the top bar. The optional free coins button logs a click and sends the GameCenter
    /// command; the optional coin shop button can show the coin total.
    /// </summary>
    void ShowMainMenuHeader(bool gameCenter, bool coinShop, bool coinCount)
    {
        // Top bar background
        ShowGUIOpacityBG(MenuSkin.customStyles[9], 276, 40, 1.0f);

        // GameCeter
        if(gameCenter)
        {
            if(ShowGUIButton("freecoins", MenuSkin.customStyles[0], 132, 130))
            {
                gM.PlayButtonClick();
                
                //  flurry event
                FlurryAndroid.logEvent(FLURRY_EVENTS.EarnCoinsClick.ToString());
                gM.HandleCommand((int)ExecuteCommandCode.GameCenter);
            }
        }

        //CoinShop
        if(coinShop)
        {
            ShowCoinShopButton(coinCount, false);
        }
    }
    
    /// <summary>
    /// endRace moves the button 100 right and 20 up and leads to RACE_FINISH_COINSHOP instead of
    /// COINSHOP. Pressing it while already in either coin shop state only plays the click.
    /// </summary>
    void ShowCoinShopButton(bool coinCount, bool endRace)
    {
        int xOffset = 0;
        int yOffset = 0;
        if(endRace)
        {
            xOffset = 100;
            yOffset = -20;
        }
            
        if(ShowGUIButton("coinshop", MenuSkin.customStyles[0], 812 + xOffset, 110 + yOffset))
        {
            gM.PlayButtonClick();
		    if((GameNavigation.CurrentState != GAME_STATE.COINSHOP) && (GameNavigation.CurrentState != GAME_STATE.RACE_FINISH_COINSHOP))
            {
                if(endRace)
                {
                    GameNavigation.SetGameState(GAME_STATE.RACE_FINISH_COINSHOP);
                }
                else
                {
                    GameNavigation.SetGameState(GAME_STATE.COINSHOP);
                }
            }
        }
        
        if(coinCount)
        {
            // The format keeps the last digit, so 0 shows as 0 and 1234567 as 1,234,567 with comma
            // grouping.
            ShowGUITextLabel("coins_container", MenuSkin.customStyles[1], 807 + xOffset, 251 + yOffset, string.Format("{0:###,###,##0}", gM.PlayerCoins), FontSkin_20, SDColors.COLOR_YELLOR);
        }
    }
    
    /// <summary>
    /// Back returns to whatever GameNavigation.LastState holds, after a click sound and a log
    /// event.
    /// </summary>
    void ShowBackButton()
    {
		// Back Button
	    if(ShowGUIButton("btn_back", MenuSkin.customStyles[0], 132, 610))
	    {
	        gM.PlayButtonClick();
	        
	        //  flurry event
	        FlurryAndroid.logEvent(FLURRY_EVENTS.BackToMainMenu.ToString());
			
			GameNavigation.SetGameState(GameNavigation.LastState);
	    }
    }
    
    /// <summary>
    /// Six coin packs sit in two rows of three. Each label is drawn twice, black and shifted by
    /// shadowOffset first, then in colour on top, because later GUI calls draw over earlier ones.
    /// </summary>
    void ShowCoinShopMenu()
    {
        ShowGUIBGLabel("background", MenuSkin.customStyles[3], 0, 0);

		ShowMainMenuHeader(true, true, true);

		ShowBackButton();
		
		int shadowOffset = 3;
		// #0
        ShowGUIText(258 + shadowOffset, 340 + shadowOffset, 156, 30, MessageManager.GetMessage("COINSHOP_COINS1"), FontSkin_20, SDColors.COLOR_BLACK);
        ShowGUIText(258, 340, 156, 30, MessageManager.GetMessage("COINSHOP_COINS1"), FontSkin_20, SDColors.COLOR_WHITE);
        // Each pack button sends its in-app purchase command to GlobalMain, then plays the click.
        // The caption is empty, so only the art shows.
        if(ShowGUIButtonLabel("coinshop_1_base",MenuSkin.customStyles[1], 258, 365, string.Empty, 55, 43, 100, 30, FontSkin_20, SDColors.COLOR_WHITE))
        {
        	gM.HandleCommand((int)ExecuteCommandCode.IAP_OKEY_CHERRY);
        	gM.PlayButtonClick();
        }

		// #1
        ShowGUIText(434 + shadowOffset, 340 + shadowOffset, 156, 30, MessageManager.GetMessage("COINSHOP_COINS2"), FontSkin_20, SDColors.COLOR_BLACK);
        ShowGUIText(434, 340, 156, 30, MessageManager.GetMessage("COINSHOP_COINS2"), FontSkin_20, SDColors.COLOR_WHITE);
        if(ShowGUIButtonLabel("coinshop_2_base", MenuSkin.customStyles[1], 434, 365, string.Empty, 55, 43, 100, 30, FontSkin_20, SDColors.COLOR_WHITE))
        {
        	gM.HandleCommand((int)ExecuteCommandCode.IAP_OKEY_MOUNTAIN);
        	gM.PlayButtonClick();
        }

		// #2
        ShowGUIText(610 + shadowOffset, 340 + shadowOffset, 156, 30, MessageManager.GetMessage("COINSHOP_COINS3"), FontSkin_20, SDColors.COLOR_BLACK);
        ShowGUIText(610, 340, 156, 30, MessageManager.GetMessage("COINSHOP_COINS3"), FontSkin_20, SDColors.COLOR_WHITE);
        if(ShowGUIButtonLabel("coinshop_3_base", MenuSkin.customStyles[1], 610, 365, string.Empty, 55, 43, 100, 30, FontSkin_20, SDColors.COLOR_WHITE))
        {
        	gM.HandleCommand((int)ExecuteCommandCode.IAP_OKEY_CRYSTAL);
        	gM.PlayButtonClick();
        }

		// #3
        ShowGUIText(258 + shadowOffset, 445 + shadowOffset, 156, 30, MessageManager.GetMessage("COINSHOP_COINS4"), FontSkin_20, SDColors.COLOR_BLACK);
        ShowGUIText(258, 445, 156, 30, MessageManager.GetMessage("COINSHOP_COINS4"), FontSkin_20, SDColors.COLOR_WHITE);
        if(ShowGUIButtonLabel("coinshop_4_base", MenuSkin.customStyles[1], 258, 470, string.Empty, 55, 43, 100, 30, FontSkin_20, SDColors.COLOR_WHITE))
        {
        	gM.HandleCommand((int)ExecuteCommandCode.IAP_OKEY_TRADEGOLD);
        	gM.PlayButtonClick();
        }

		// #4
        ShowGUIText(434 + shadowOffset, 445 + shadowOffset, 156, 30, MessageManager.GetMessage("COINSHOP_COINS5"), FontSkin_20, SDColors.COLOR_BLACK);
        ShowGUIText(434, 445, 156, 30, MessageManager.GetMessage("COINSHOP_COINS5"), FontSkin_20, SDColors.COLOR_WHITE);
        if(ShowGUIButtonLabel("coinshop_5_base", MenuSkin.customStyles[1], 434, 470, string.Empty, 55, 43, 100, 30, FontSkin_20, SDColors.COLOR_WHITE))
        {
        	gM.HandleCommand((int)ExecuteCommandCode.IAP_OKEY_TREASURE);
        	gM.PlayButtonClick();
        }

		// #5
        ShowGUIText(610 + shadowOffset, 445 + shadowOffset, 156, 30, MessageManager.GetMessage("COINSHOP_COINS6"), FontSkin_20, SDColors.COLOR_BLACK);
        ShowGUIText(610, 445, 156, 30, MessageManager.GetMessage("COINSHOP_COINS6"), FontSkin_20, SDColors.COLOR_WHITE);
        if(ShowGUIButtonLabel("coinshop_6_base", MenuSkin.customStyles[1], 610, 470, string.Empty, 55, 43, 100, 30, FontSkin_20, SDColors.COLOR_WHITE))
        {
        	gM.HandleCommand((int)ExecuteCommandCode.IAP_OKEY_IL_DORADO);
        	gM.PlayButtonClick();
        }
        
        ShowGUIText(252 + shadowOffset, 550 + shadowOffset, 520, 50, MessageManager.GetMessage("SELECT_COINPACK_PURCHASE"), FontSkin_30, SDColors.COLOR_BLACK);
        ShowGUIText(252, 550, 520, 50, MessageManager.GetMessage("SELECT_COINPACK_PURCHASE"), FontSkin_30, SDColors.COLOR_YELLOR);

        if(ShowGUIButton("moregames", MenuSkin.customStyles[0], 832, 460))
        {
            //  flurry event
            FlurryAndroid.logEvent(FLURRY_EVENTS.MoreGames.ToString());
            
            // The store link is taken from the message table, so it can differ by language.
            Application.OpenURL(MessageManager.GetMessage("AppStoreMoreGames")); 
        }
    }
    
    /// <summary>
    /// Escape, which is also the Android back key, pauses a running race. From PAUSE it restores
    /// timeScale and leaves for level selection. Other states ignore it.
    /// </summary>
    void HandleDeviceEvent()
	{
        // ESC pressed
		if (Input.GetKeyDown("escape"))
        {
		   // GetKeyDown stays true for the whole frame while OnGUI runs several times, so the
		   // latch makes one press act only once.
		   if(!mMenuPressed)
		   {
		       mMenuPressed = true;
		       
		       if(GameNavigation.CurrentState != GAME_STATE.PAUSE)
		       {
	               if(GameNavigation.CurrentState == GAME_STATE.INGAME)
	               {
	                    SendControlMessageToControlObject("OnPauseGame"); 
	                   Pause();
	               }
			    }
			    else
			    {
                    Resume();
			    	GameNavigation.SetGameState(GAME_STATE.LEVEL_SELECTOR);
		            Application.LoadLevel("Main");			    	
   			    }
   			}
		}
        // The latch is released only when no key at all is held, so holding escape does not repeat
        // the action.
        if (!Input.anyKey)
        {
        	mMenuPressed = false;
        }
	}
}
