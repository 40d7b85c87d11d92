/*
 * Draws the main menu, options, credits, level selector and coin shop screens with immediate-mode
 * GUI, choosing one per OnGUI pass from GameNavigation.CurrentState. Start finds the shared
 * GlobalMain object, which holds the volumes, coins, level selection and purchase commands that
 * every screen reads and writes. Update turns touch swipes into a target scroll offset, boffset,
 * for the row of level maps and eases the drawn offset, playModeButtonOffsetx, toward it, and
 * OnGUI draws the row at that eased offset. The unlock-all confirmation is the IsUnlockAllPressed
 * flag: one button sets it, the end of the level selector draws it as an overlay, and while it is
 * set swipe handling and map-button clicks stop.
 */
using System;
using System.Collections.Generic;

using P31;
using P31.Offline;
using UnityEngine;
using AssemblyCSharp;


public class MainMenu : BaseGUIFunctions
{
	public GUITexture	BGText;
	public GUISkin MenuSkin;
	public GUISkin MenuOptionsSkin;

	public GameObject globalObj;
	public GlobalMain gM;
	
	/// <summary>
	/// Vertical shift added to the play, options, credits and lower corner buttons of the main
	/// menu.
	/// </summary>
	static int MenuYOffset = 40;

	/// <summary>
	/// Credit lines from the message table, each expected as "flag|text"; ShowCredits scrolls them.
	/// </summary>
	private String[] intro;
	
	/// <summary>
	/// Current drawn x offset of the level row. Update eases it toward initialplayModeButtonOffsetx
	/// + boffset.
	/// </summary>
	public float playModeButtonOffsetx;
	public float initialplayModeButtonOffsetx;
	/// <summary>
	/// The previous frame's offset, used to detect when easing has stopped.
	/// </summary>
	private float oldplayModeButtonOffsetx;	
	
	Vector2 previousMousePosition;
	/// <summary>
	/// True once the row has stopped moving. While the row is still easing, new swipe steps, map
	/// clicks and the go button are blocked.
	/// </summary>
	bool bEnableScroll = true;
	/// <summary>
	/// Set while the current touch has moved more than 10 pixels horizontally in a frame. It blocks
	/// map clicks so that a drag does not also select a level.
	/// </summary>
	bool bEnableScrollLevelSelector;
	bool bOnMouseDown, bOnMouseUp;

	public int currentLevel = 1;
	
	/// <summary>
	/// Target scroll offset of the level row. It is zero or a negative multiple of
	/// LevelSelectionButtonDist, one step per level.
	/// </summary>
	public float boffset;
	/// <summary>
	/// Credits scroll offset, lowered by speed pixels per second. The large negative start forces a
	/// reset on the first credits frame.
	/// </summary>
	public float mOff = -10000;
	public float speed = 10;
	
	/// <summary>
	/// Allows one level step per touch. It is set when a touch begins and cleared after the first
	/// step.
	/// </summary>
	private bool bStartOffset;
	
	private bool IsMusicSliderSet, IsEffectSliderSet, IsTiltSensitivitySliderSet;
	   
   	void Start() 
    {
		// Get the Global Main object from scene
		globalObj = GameObject.Find ("GlobalMain");
		// gM stays null if the scene has no GlobalMain, and the sound setters and
		// CalculateLevelSelectionOffset below dereference it.
		if (globalObj) 
		{
			// Get the reference for the Global Main script
			gM = globalObj.GetComponent<GlobalMain> ();
		}

		// Initialize helper variable and functions
		CalculateScreenScaleAspect();
		
		// Starting from the base offset while boffset points at the selected level makes Update
		// slide the row into place on the first frames.
		playModeButtonOffsetx = initialplayModeButtonOffsetx;
		
		setSoundValue();
		setSoundFxValue();
		
		BuildCretitsText();
		
		// Must run after gM is found, because it reads the stored level and offset from
		// GlobalMain.
		CalculateLevelSelectionOffset();
		
		// Keep the screen awake.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
	
	private void BuildCretitsText()
	{
		String credits = MessageManager.GetMessage("CREDITS_DATA");
		// One credit line per newline. Lines without a '|' are skipped when drawn, but they still
		// use a slot.
		intro = credits.Split('\n');
	}
	
	private void Update()
	{
		// The first frame with a touch starts a new gesture. It records the start position and
		// re-arms the single step for this touch.
		if (!bOnMouseDown && (Input.touches.Length > 0))
		{
			bOnMouseDown = true;
			bOnMouseUp = false;
			bStartOffset = true;
			previousMousePosition = Input.touches[0].position;
		}
		
		// When the touch ends, the gesture is closed, so the next touch can step again.
		if (bOnMouseDown && (Input.touches.Length == 0) )
		{
			bOnMouseUp = true; 
			bOnMouseDown = false;
		}
		
		// Swipes are ignored while the unlock-all dialog is open.
		if (GameNavigation.CurrentState == GAME_STATE.LEVEL_SELECTOR && !IsUnlockAllPressed) 
		{
			Vector2 mouseMoveVector = new Vector2(0,0);
			if (Input.touches.Length > 0)
			{
				// This is movement since the last frame, not since the touch began, so a slow drag
				// may never pass the threshold.
				mouseMoveVector = Input.touches[0].position - previousMousePosition;
				previousMousePosition = Input.touches[0].position;
			}

			// Should we enable the movement between levels?
			if (bOnMouseDown)
			{
				// More than 10 pixels of horizontal movement in one frame marks the touch as a
				// drag.
				if (Mathf.Abs(mouseMoveVector.x) > 10)
				{
					bEnableScrollLevelSelector = true;
					previousMousePosition = Input.touches[0].position;
				}

			}
			else
			{
				bEnableScrollLevelSelector = false;
			}
			
			// Should we start the level transition.
			if (bEnableScrollLevelSelector && bEnableScroll && bStartOffset) 
			{
				// A leftward swipe moves the target one level to the right by making boffset more
				// negative. Near the right end of the row the step is undone. With a distance of
				// 300 the limit is -1600.
				if (mouseMoveVector.x < 0) 
				{
					boffset = boffset - gM.LevelSelectionButtonDist;
					if (playModeButtonOffsetx <= -(1900 - gM.LevelSelectionButtonDist) ) 
					{
						boffset = boffset + gM.LevelSelectionButtonDist;
					}
				}
				else if (mouseMoveVector.x > 0) 
				{
					// A rightward swipe steps back one level. Once the drawn offset is at or past
					// zero, the target is clamped to 0, the first level.
					boffset = boffset + gM.LevelSelectionButtonDist;
					if (playModeButtonOffsetx >= 0) 
					{
						boffset = 0;
					}
				}
				
				// The down flag stays set until the touch ends, so this swipe steps once and the
				// next step needs a new touch.
				bStartOffset = false;
			}

			oldplayModeButtonOffsetx = playModeButtonOffsetx;
			// Each frame closes a fraction of the gap equal to 10 × deltaTime. At 60 fps that is
			// about 17%, so the motion slows as it nears the target.
			playModeButtonOffsetx = Mathf.Lerp(
				playModeButtonOffsetx, 
				initialplayModeButtonOffsetx + boffset, 
				10 * Time.deltaTime);

			// Check if we have finished the animation between levels.
			if ( (int)oldplayModeButtonOffsetx == (int)playModeButtonOffsetx ) {
				bEnableScroll = true;
			}
			else {
				bEnableScroll = false;
			}
		}
	}
	
	public void setSoundValue()
	{
		// Set the value of the music volume
		GameObject musicObject = GameObject.Find("MainMusic");
		if (musicObject) 
		{
			// The stored value is divided by 100 to get the audio volume, so a value of 75 gives
			// 0.75.
			musicObject.audio.volume = gM.MusicValue / 100; 
		}
	}
	
	public void setSoundFxValue()
	{
		// Set the value of the button sounds
		GameObject buttonSoundObject = GameObject.Find("ButtonSound");
		if (buttonSoundObject) 
		{ 
			// The same 0–100 to 0–1 scaling as the music volume, applied to the button sound
			// object.
			buttonSoundObject.audio.volume = gM.SoundFxValue / 100;
		}
	}
	
	private void DrawMenuBackGround()
	{
		// Screens narrower than 1024 pixels use a different background style.
		if (ScWidth < 1024)
		{
			ShowGUIBGLabel("background", MenuSkin.customStyles[5], 0, 0);
		}
		else
		{
			ShowGUIBGLabel("background", MenuSkin.customStyles[3], 0, 0);
		}
	}
	
	void OnGUI() 
	{
		// The background is drawn on every pass. States without a case below show only the
		// background.
		DrawMenuBackGround();
		
		switch (GameNavigation.CurrentState)
		{
			case GAME_STATE.MAINMENU:
			{
				ShowMainMenu();
				break;
			}
			
			case GAME_STATE.OPTIONS:
			{
				ShowOptionsMenu();
				break;
			}
			
			case GAME_STATE.CREDITS:
			{
				ShowCredits();
				break;
			}
			
			case GAME_STATE.LEVEL_SELECTOR:
			{
				ShowLevelSelector(gM.IsReverseTrackSelected);
				break;
			}
		
			case GAME_STATE.COINSHOP:
			{
				ShowCoinShopMenu();
				break;
			}
		}
    }
	
	/// <summary>
	/// The shorter overloads default the missing flags to false.
	/// </summary>
	private void ShowMainMenuHeader(bool gameCenter)
	{
		ShowMainMenuHeader(gameCenter, false, false);
	}
	
	private void ShowMainMenuHeader(bool gameCenter, bool coinShop)
	{
		ShowMainMenuHeader(gameCenter, coinShop, false);
	}
	
	private void ShowMainMenuHeader(bool gameCenter, bool coinShop, bool coinCount)
	{
		// The header strip is drawn at full opacity before its buttons.
		ShowGUIOpacityBG(MenuSkin.customStyles[9], 276, 40, 1);
		
		// Draw button for adding coins
		if (gameCenter)
		{
			if (ShowGUIButton("freecoins", MenuSkin.customStyles[0], 132, 130, IsUnlockAllPressed))
			{
				// Button presses in the header are ignored while bShowNewOptionsMessage is set, as
				// on the main menu.
				if (!gM.bShowNewOptionsMessage)
				{	
					FlurryAndroid.logEvent(FLURRY_EVENTS.FreeCoins.ToString());
					gM.HandleCommand((int)InAppCommand.CallTapJoyOffers);
				}
			}
		}
		
		// Draw button for coinshop
		if (coinShop)
		{
			if (ShowGUIButton("coinshop", MenuSkin.customStyles[0], 812, 110, IsUnlockAllPressed)) 
			{
				// Pressing the coin shop button while already in the coin shop does nothing, so
				// the previous state is not overwritten.
				if (!gM.bShowNewOptionsMessage && GameNavigation.CurrentState != GAME_STATE.COINSHOP) 
				{
					GameNavigation.SetGameState(GAME_STATE.COINSHOP);
				}
			}
		}
		
		// The coin count appears only when both coinShop and coinCount are true, and it is hidden
		// while the unlock-all dialog is open.
		if (coinShop)
		{
			// Draw number of coins
			if (coinCount)
			{
				if (!IsUnlockAllPressed)
				{
					// The format groups digits in thousands, so 1234567 becomes "1,234,567" (the
					// separator depends on culture).
					ShowGUITextLabel("coins_container", MenuSkin.customStyles[1], 807, 251, String.Format("{0:###,###,##0}", gM.PlayerCoins), FontSkin_20, SDColors.COLOR_YELLOR);
				}
			}
		}
	}
	
	private void DisplayNewOptionsMessage()
	{
	}
	
	/**
	 * Main menu screen
	 **/
	private void ShowMainMenu()
	{
		// -- display header
		ShowMainMenuHeader(true, true, true);
		
		// -- display main menu options
		if (ShowGUIButton("btn_play", MenuSkin.customStyles[0], 342, 330 + MenuYOffset))
		{
			// Each main menu action is ignored while bShowNewOptionsMessage is set.
			if (!gM.bShowNewOptionsMessage) 
			{
				FlurryAndroid.logEvent(FLURRY_EVENTS.PlayButton.ToString());
				GameNavigation.SetGameState(GAME_STATE.LEVEL_SELECTOR);
			}
		}
		
		if (ShowGUIButton("btn_options", MenuSkin.customStyles[0], 342, 415 + MenuYOffset)) 
		{
			if (!gM.bShowNewOptionsMessage) 
			{ 
				GameNavigation.SetGameState(GAME_STATE.OPTIONS);
			}
		}
		if (ShowGUIButton("btn_credits", MenuSkin.customStyles[0], 342, 495 + MenuYOffset))
		{
			if (!gM.bShowNewOptionsMessage) 
			{
				GameNavigation.SetGameState(GAME_STATE.CREDITS);
				// The credits screen also requests a full-screen ad when it opens.
				gM.ShowFullScreenAdMob("CreditScreenReq");
			}
		}
		
		if (ShowGUIButton("moregames", MenuSkin.customStyles[0], 832, 460 + MenuYOffset))
		{	
			if (!gM.bShowNewOptionsMessage) 
			{	
				FlurryAndroid.logEvent(FLURRY_EVENTS.MoreGames.ToString());
				Application.OpenURL(MessageManager.GetMessage("AppStoreMoreGames"));
			}
		}
		
		if (ShowGUIButton("button_facebook_base", MenuSkin.customStyles[0], 122, 460 + MenuYOffset))
		{
			if (!gM.bShowNewOptionsMessage) 
			{
				FlurryAndroid.logEvent(FLURRY_EVENTS.FacebookFans.ToString());
				Application.OpenURL(MessageManager.GetMessage("FaceBookLink"));
			}
		}
		
		if (gM.bShowNewOptionsMessage)
		{
			DisplayNewOptionsMessage();
		}
	}
	
	private void ShowOptionsMenu()
	{	 
		ShowBackButton();
		
		ShowSimpleGUILabel("optionswood",MenuSkin.customStyles[10], 322, 140, 419, 433);
		
		// -- Display music slider and text
		float newSoundValue = ShowGUISlider(
			gM.MusicValue,
			ref IsMusicSliderSet, 
		    "options_bar", 
			"options_bar_slider", 
			MenuOptionsSkin.customStyles[0], 494, 209);

		
		// A slider change is written to GlobalMain and applied to the audio source in the same
		// frame.
		if (newSoundValue != gM.MusicValue) 
		{
			gM.MusicValue = newSoundValue;
			setSoundValue();
		}
		
		// -- Display soundfx slider and text
		newSoundValue = ShowGUISlider(
			gM.SoundFxValue,
			ref IsEffectSliderSet,  
		    "options_bar", 
			"options_bar_slider", 
			MenuOptionsSkin.customStyles[0], 
			494, 286);
		
		if (newSoundValue != gM.SoundFxValue) 
		{
			gM.SoundFxValue = newSoundValue;
			setSoundFxValue();
		}
		
		// Display use shared plants
        gM.bPlants = ShowTogleButton( 
									 gM.bPlants, 
									 "greenpipa",  
									 "rectx", 
									 MenuSkin.customStyles[0], 
									 372, 
									 320, 
									 180, 30, string.Empty, 
									 FontSkin_20, 
									 SDColors.COLOR_YELLOR, 
									 60);
		
		// Display tilt steering
        gM.bUseTiltSteering = ShowTogleButton( 
													gM.bUseTiltSteering, 
													"greenpipa", 
													"rectx", 
													MenuSkin.customStyles[0], 
													372, 
													400, 
													180, 30, string.Empty, 
													FontSkin_20, 
													SDColors.COLOR_YELLOR, 
													60);
		
		// Display tilt sensitivity slider
		newSoundValue = ShowGUISlider(
			gM.TiltSensitivity, 
		    ref IsTiltSensitivitySliderSet,
		    "options_bar", 
			"options_bar_slider", 
			MenuOptionsSkin.customStyles[0], 435, 504);
		
		// Tilt sensitivity is only stored here, with no immediate effect on this screen.
		if (newSoundValue != gM.TiltSensitivity) 
		{
			gM.TiltSensitivity = newSoundValue;
		}	
	}
	
	private void ShowBackButton()
	{
		// If the back button was pressed then activate the back state.
		if (ShowGUIButton("btn_back", MenuSkin.customStyles[0], 132, 650))
		{
			// Backing out of the coin shop returns to LastState. Every other screen returns to
			// PervState.
			if (GameNavigation.CurrentState == GAME_STATE.COINSHOP)
			{
				FlurryAndroid.logEvent(FLURRY_EVENTS.CoinShopEntryBack.ToString());
				GameNavigation.SetGameState(GameNavigation.LastState);
			}
			else
			{
				GameNavigation.SetGameState(GameNavigation.PervState);
			}
		}
	}
	
	private void ShowBackAndUnlockAllButton()
	{
		// If the back button was pressed then activate the back state.
		if (ShowGUIButton("btn_back", MenuSkin.customStyles[0], 132, 610, IsUnlockAllPressed) )
		{
			if (GameNavigation.CurrentState == GAME_STATE.COINSHOP)
			{
				FlurryAndroid.logEvent(FLURRY_EVENTS.CoinShopEntryBack.ToString());
				GameNavigation.SetGameState(GameNavigation.LastState);
			}
			else
			{
				GameNavigation.SetGameState(GameNavigation.PervState);
			}
		}
		
		// The unlock-all button appears only on normal tracks, and only while some unlock is still
		// missing. Pressing it opens the confirmation drawn by ShowLevelSelector.
		if (!gM.IsReverseTrackSelected)
		{
			if ( !gM.IsAllMapUnlocked || !gM.IsNormalMapsLastLevelUnlocked ) 
			{
				if (ShowGUIButton("unlockall", MenuSkin.customStyles[0], 132, 550, IsUnlockAllPressed)) 
				{
					IsUnlockAllPressed = true;
				}
			}
		}
	}
	
	private void ShowCredits()
	{	 
		ShowMainMenuHeader(true, true, true);
		
		ShowGUILabel("basepanel", MenuSkin.customStyles[1], 328, 330);

		ShowBackButton();
		
		// The label style of this skin is changed below, and the change stays on that style after
		// this method returns.
		GUI.skin = FontSkin_20;
		
		Rect basePanelRect = GUIDataManager.GetSrGuiItemRect("basepanel");
		Rect rect = CalcGuiRect(new Rect(328, 335, basePanelRect.width, basePanelRect.height - 20));
		
		//Begin Scroll view
		GUI.BeginGroup(rect);
		
		// With speed 10 the lines move up 10 pixels per second, scaled by frame time.
		mOff -= Time.deltaTime * speed;
		for(int i = 0; i < intro.Length; i++)
		{
			float yy = rect.height + ( intro.Length * -30 * aspect) + (i * 30 * aspect + mOff);
			// The alpha follows a half sine over the panel height. It is 0 at the top and bottom
			// edges and 1 at the middle. With height 200, yy 50 gives sin 45° ≈ 0.71, and values
			// outside the panel go negative.
			float alpha = Mathf.Sin (yy / rect.height * 180 * Mathf.Deg2Rad);
			
			// Split into color flag|text
			String[] parts = intro[i].Split('|');
			
			// Invalid length;
			if (parts.Length < 2)
			{
				continue;
			}
		
			// Get label target skin
			GUIStyle labelSkin = GUI.skin.GetStyle("Label");
			labelSkin.alignment = TextAnchor.MiddleCenter;
			
			// Setup color for current item
			Color targetColor = parts[0] == "1"? SDColors.COLOR_WHITE : SDColors.COLOR_YELLOR;
			labelSkin.normal.textColor = new Color(targetColor.r, targetColor.g, targetColor.b, alpha);
			

			GUI.Label (new Rect(-5, yy, rect.width, 30 * aspect), parts[1]);
		}
			
		GUI.EndGroup();
		//end scroll view
		
		if (mOff < -rect.y )
		{
			mOff = intro.Length * (30 * aspect);
		}
	}
	
	private void CalculateLevelSelectionOffset()
	{
		// Get the last level offset for the level selection from GlobalMain
		boffset = gM.LevelSelectionButtonOffset;
				
		// Check if the previous offset is up to date with the current level value.
		if (boffset != (gM.SelectedLevelNr * gM.LevelSelectionButtonDist)) 
		{
			boffset = gM.LevelSelectionButtonOffset = -1 * gM.SelectedLevelNr * gM.LevelSelectionButtonDist;
		}
	}
	
	private void ShowMapSelectionButton(string imageName, int offset, float alpha, bool isLocked, int starCount, bool IsReverse)
	{		
		// Let's group this in it's own rect
		Rect myRect = new Rect(offset * aspect, 80 * aspect, 256 * aspect, 128 * aspect);
		GUI.BeginGroup(myRect);

		// Draw map image
		Rect srRect = GUIDataManager.GetSrGuiItemRect(imageName);
		Rect targetRect = CalcMapRect((int)srRect.x, (int)srRect.y);
		
		GUI.color = new Color(1, 1, 1, alpha); 
		
		// While the unlock-all dialog is open, the map is drawn as an unclickable box.
		if (IsUnlockAllPressed)
		{
			GUI.Box(targetRect, string.Empty, MenuSkin.customStyles[0]);
		}
		// If selected, load the level.
		else if (GUI.Button(targetRect, string.Empty, MenuSkin.customStyles[0]) && !bEnableScrollLevelSelector && bEnableScroll) 
		{
			// Only the centred map is drawn with alpha 1 (ShowLevelSelector passes 0.6 for the
			// others), so alpha ≥ 0.9 identifies it. Saving boffset before loading lets the menu
			// return to the same position.
			if (alpha >= 0.9f)
			{
				if (!isLocked) 
				{
					ButtonSound.Play();
					gM.LevelSelectionButtonOffset = boffset;
					gM.SetOrResetSelectedLevel();
					Application.LoadLevel (gM.SelectedLevelData.LevelName);
				}
			}
			else 
			{  
				// Get the image width that was drawn in the previous step
				float imageWidthInPX = Mathf.Abs(CalcMapRect(512, 0).x);
				// Are we on the left or on the right of the image ?
				if (imageWidthInPX > myRect.x)
				{
					--gM.SelectedLevelNr;
				}
				else
				{
					++gM.SelectedLevelNr;
				}

				// Adjust levelselection position 
				CalculateLevelSelectionOffset();
				ButtonSound.Play();
			}
		}
		GUI.EndGroup();
		
		// Let's group current widget
		myRect = new Rect((offset + 48) * aspect, 20 * aspect, 150 * aspect, 64 * aspect);
		GUI.BeginGroup(myRect);
		
		string barImage = "stars_nostars";
		// A zero star count uses the "stars_nostars" image. A count of 3 selects "stars_3star".
		if (starCount > 0)
		{
			barImage = string.Format("stars_{0}star", starCount);
		}
		
		// Draw star image
		srRect = GUIDataManager.GetSrGuiItemRect(barImage);
		targetRect = CalcMapRect((int)srRect.x, (int)srRect.y);
		
		GUI.Label(targetRect, string.Empty, MenuSkin.customStyles[1]); 
		GUI.EndGroup();

		// If the track is not unlocked then show the lock image
		if (isLocked)
		{
			// Let's group current widget
			myRect = new Rect((offset + 84) * aspect, 100 * aspect, 95 * aspect, 100 * aspect);
			GUI.BeginGroup(myRect);	

			srRect = GUIDataManager.GetSrGuiItemRect("lock");
			targetRect = CalcMapRect((int)srRect.x, (int)srRect.y);

			GUI.Label(targetRect, string.Empty, MenuSkin.customStyles[0]);
			
			GUI.EndGroup();
		}
	}
	
	/// <summary>
	/// True while the unlock-all confirmation is open.
	/// </summary>
	bool IsUnlockAllPressed { get; set; }
	
	private void ShowLevelSelector(bool isReverse)
	{	
		// Draw header
		ShowMainMenuHeader(true, true, true);
		
		// Get current level selection value
		gM.SelectedLevelNr = currentLevel = (int)(Mathf.Abs(boffset) / gM.LevelSelectionButtonDist);
		
		ShowBackAndUnlockAllButton();

		// level selection arrows on the left and right
		if (gM.SelectedLevelNr > 0 && ShowGUIButton("btn_left_level_arrow", MenuSkin.customStyles[0], -1, 533, IsUnlockAllPressed) )
		{
			gM.SelectedLevelNr -= 1;
			CalculateLevelSelectionOffset();
		}
		
		// The right arrow is shown only for indices below 7.
		if (gM.SelectedLevelNr < 7 && ShowGUIButton("btn_right_level_arrow", MenuSkin.customStyles[0], 922, 533, IsUnlockAllPressed) )
		{
			gM.SelectedLevelNr += 1;
			CalculateLevelSelectionOffset();
		}
		
		bool bChallengeModeOn = ShowTogleButton( gM.bChallengeMode, "btn_challenge_on", "btn_challenge_off", MenuSkin.customStyles[0], 612, 550 );
		bool bPracticeModeOn  = ShowTogleButton(!gM.bChallengeMode, "btn_practice_on", "btn_practice_off", MenuSkin.customStyles[0], 612, 610 );

		// The two toggles show opposite states of one flag. If the challenge toggle's result
		// differs from bChallengeMode, it wins. Otherwise the practice toggle's result, inverted,
		// sets the flag.
		if (bChallengeModeOn != gM.bChallengeMode) 
		{
			gM.bChallengeMode = bChallengeModeOn;
		}
		else
		{ 
			if((!bPracticeModeOn != gM.bChallengeMode))
			{
				gM.bChallengeMode = !bPracticeModeOn;
			}
		}
		
		// Let's group ourselves
		Rect myRect = CalcGuiRect(0, 280, 1024, 250);
		GUI.BeginGroup(myRect);
			
		List<LevelData> mlevelDataList = gM.mGameData.CurrentLevelDataList;

		// Draw level items
		for (int count = 0; count < mlevelDataList.Count; count++)
		{   
			// Maps are spaced one distance apart from the eased offset. With offset -600, distance
			// 300 and count 2, startX is 20.
			int startX = 20 + ((int)(this.playModeButtonOffsetx + count * gM.LevelSelectionButtonDist)); 

			// Top element
		    if(currentLevel == count) 
			{ 
				ShowMapSelectionButton(
					   mlevelDataList[count].LevelImage, 
					   startX, 
					   1, 
					   mlevelDataList[count].IsLocked, 
					   mlevelDataList[count].LevelComplettedStars, 
					   isReverse);
			}
			// Not top element
			else  
			{
				ShowMapSelectionButton(
					mlevelDataList[count].LevelImage, 
					startX, 
					0.6f, 
					mlevelDataList[count].IsLocked, 
					mlevelDataList[count].LevelComplettedStars, 
					isReverse);
			}
		}
		
		// The map buttons leave GUI.color at their alpha, so it is reset to opaque before the
		// track text.
		GUI.color = new Color(1, 1, 1, 1);
		// The black copy is drawn 3 pixels down and right before the yellow copy, which gives a
		// shadow. The track number shown is one-based.
		ShowGUITextNoGrp(415, 213, 200, 50, string.Format(MessageManager.GetMessage("TRACK_TEXT"), currentLevel + 1), FontSkin_30, SDColors.COLOR_BLACK);
		ShowGUITextNoGrp(412, 210, 200, 50, string.Format(MessageManager.GetMessage("TRACK_TEXT"), currentLevel + 1), FontSkin_30, SDColors.COLOR_YELLOR);
		
		GUI.EndGroup();
		
		// If is not the reverse track draw price and unlock button
		if (!gM.IsReverseTrackSelected) 
		{
			// If track is locked (and is not reverse track) then draw the unlock button
			if (mlevelDataList[currentLevel].IsLocked) 
			{
				// Unlock track
				if (ShowGUIButton("button_unlock_base", MenuSkin.customStyles[0], 428, 530)) 
				{
					// Check if the player has enough coins to unlock this level.
					if (gM.PlayerCoins >= gM.SelectedLevelData.UnlockPrice) 
					{
						// If the player has enough coins, the price is deducted and the level
						// unlocked. Otherwise the player is sent to the coin shop.
						gM.PlayerCoins -= gM.SelectedLevelData.UnlockPrice;
						if (isReverse)
						{
							gM.SelectedLevelData.IsLocked = false;
						}
						else
						{
							gM.SelectedLevelData.IsLocked = false;
						}
					}
					else
					{
						GameNavigation.SetGameState(GAME_STATE.COINSHOP);
					}
				}
				ShowGUIText(432, 718, 160, 30, String.Format(MessageManager.GetMessage("PRICE_FORMAT_TEXT"), gM.SelectedLevelData.UnlockPrice), FontSkin_20, SDColors.COLOR_YELLOR); 
			}
			// Not locked, draw the "go" button.
			else
			{
				// Show go button
				if(ShowGUIButton("go", MenuSkin.customStyles[0], 428, 530, IsUnlockAllPressed || (bEnableScrollLevelSelector || !bEnableScroll) )) 
				{
					gM.LevelSelectionButtonOffset = boffset;
					gM.SetOrResetSelectedLevel();
					Application.LoadLevel (gM.SelectedLevelData.LevelName);
				}

				// Show track timer
				ShowGUILabel("timerpanel", MenuSkin.customStyles[0], 387, 681);
		
				string bestTimeString = LevelData.GetTimeString("{0:00}:{1:00}:{2:00}", mlevelDataList[currentLevel].BestLevelTime);
				// A level that has never been finished shows zeros instead of its stored best
				// time.
				if (!mlevelDataList[currentLevel].LevelIsFinished)
				{
					bestTimeString = "00:00:00";
				}
								
				ShowGUIText(382, 698, 160, 30, bestTimeString, FontSkin_20,  SDColors.COLOR_YELLOR); 
			}
		}
		
		if(IsUnlockAllPressed) 
		{
			int unlockPrice = gM.UnlockAllPrice;
			// Once the last normal map has two or more stars, the confirmation uses
			// ReverseUnlockPrice instead of UnlockAllPrice.
			if( gM.mGameData.NormalMapsLastLevelStarCount >= 2 )
			{
				unlockPrice = gM.ReverseUnlockPrice;
			}
			
			// -- Draw semi transparent overlay on top of everything
			GUI.Box(new Rect(0, 0, ScWidth , ScHeight), string.Empty);
			
			// -- Draw panel
			ShowGUILabel("basepanel", MenuSkin.customStyles[1], 323, 310);

			// Let's group the text
			// -- Draw text in appropriate position
			GUI.BeginGroup( CalcGuiRect(323, 270, 379, 229) );
	
			ShowGUITextNoGrp(10, 10, 350, 200, string.Format(MessageManager.GetMessage("UNLOCK_ALL_TEXT"), unlockPrice), FontSkin_30, SDColors.COLOR_WHITE);
		
			GUI.EndGroup();
			
			if (ShowTextButton(MessageManager.GetMessage("YES_TEXT"), FontSkin_30, SDColors.COLOR_WHITE, SDColors.COLOR_YELLOR, MenuSkin.customStyles[1], new Rect(373, 470, 100, 50)))
			{
				// The dialog closes before the coin check. With too few coins the player goes to
				// the coin shop. Otherwise coins are deducted, every map in the current list is
				// unlocked, PlayerBoughtTractorNum is set to 2, and the game data is saved.
				IsUnlockAllPressed = false;
				if (gM.PlayerCoins < unlockPrice ) 
				{
					GameNavigation.SetGameState(GAME_STATE.COINSHOP);
				}
				else
				{	
					gM.PlayerCoins -= unlockPrice;
					gM.IsAllMapUnlocked = true;
					gM.PlayerBoughtTractorNum = 2;
					UnlockAllMaps();
					gM.mGameData.SaveGameData();
				}
			}
			
			if (ShowTextButton(MessageManager.GetMessage("NO_TEXT"), FontSkin_30, SDColors.COLOR_WHITE, SDColors.COLOR_YELLOR, MenuSkin.customStyles[1], new Rect(553, 470, 100, 50)))
			{
				ButtonSound.PlayOneShot( ButtonSound.clip );
				IsUnlockAllPressed = false;
			}
		}
	}
	
	private void UnlockAllMaps()
	{
		// Only the entries of the current level list are unlocked.
		foreach( LevelData track in gM.mGameData.CurrentLevelDataList)
		{
			track.IsLocked = false;
		}
	}
	
	private void ShowCoinShopMenu()
	{		
		// Draw top header
		ShowMainMenuHeader(true, true, true);
		ShowBackButton();	

		// Packs are laid out in two rows of three at x 258, 434 and 610, with rows at y 340 and
		// 465. Each label is drawn twice, 3 pixels apart, for a shadow.
		int starty = 340;
		int offset = 3;
		
		// Draw coins text with shadow
		ShowGUIText(258 + offset, starty + offset, 156, 30, MessageManager.GetMessage("COINSHOP_COINS1"), FontSkin_20,  SDColors.COLOR_BLACK);
		ShowGUIText(258, starty, 156, 30, MessageManager.GetMessage("COINSHOP_COINS1"), FontSkin_20, SDColors.COLOR_WHITE);

        // Draw first coin pack
        if(ShowGUIButtonLabel(
							  "coinshop_1_base", 
							  MenuSkin.customStyles[1], 
							  258, 
							  (starty + 25), 
							  string.Empty, 
							  39, 
							  44, 
							  100, 
							  30, 
							  FontSkin_10, 
							  SDColors.COLOR_WHITE,  
							  TextAnchor.MiddleCenter
			))
		{
			// The coin pack buttons pass BuyCoins1 to BuyCoins6 to HandleCommand, in the order they
			// appear on screen.
			gM.HandleCommand((int)InAppCommand.BuyCoins1);
		}
		
		ShowGUIText(434 + offset, starty + offset, 156, 30, MessageManager.GetMessage("COINSHOP_COINS2"), FontSkin_20,  SDColors.COLOR_BLACK);
		ShowGUIText(434, starty, 156, 30, MessageManager.GetMessage("COINSHOP_COINS2"), FontSkin_20,  SDColors.COLOR_WHITE);

		if(ShowGUIButtonLabel(
							  "coinshop_2_base", 
							  MenuSkin.customStyles[1], 
							  434, 
							  (starty + 25), 
							  string.Empty, 
							  39, 
							  44, 
							  100, 
							  30, 
							  FontSkin_10, 
							  SDColors.COLOR_WHITE,  
							  TextAnchor.MiddleCenter
			))
		{
			gM.HandleCommand((int)InAppCommand.BuyCoins2);
		}
		
		ShowGUIText(610 + offset, starty + offset, 156, 30, MessageManager.GetMessage("COINSHOP_COINS3"), FontSkin_20,  SDColors.COLOR_BLACK);
		ShowGUIText(610, starty, 156, 30, MessageManager.GetMessage("COINSHOP_COINS3"), FontSkin_20,  SDColors.COLOR_WHITE);

		if(ShowGUIButtonLabel(
							  "coinshop_3_base", 
							  MenuSkin.customStyles[1], 
							  610, 
							  (starty + 25), 
							  string.Empty, 
							  39, 
							  44, 
							  100, 
							  30, 
							  FontSkin_10, 
							  SDColors.COLOR_WHITE,  
							  TextAnchor.MiddleCenter
			))
		{
			gM.HandleCommand((int)InAppCommand.BuyCoins3);
		}
		
		starty = 465;
		
		// Draw Text
		ShowGUIText(258 + offset, starty + offset, 156, 30, MessageManager.GetMessage("COINSHOP_COINS4"), FontSkin_20,  SDColors.COLOR_BLACK);
		ShowGUIText(258, starty, 156, 30, MessageManager.GetMessage("COINSHOP_COINS4"), FontSkin_20,  SDColors.COLOR_WHITE);

        // Draw 4th coin in a grid like pack
		if(ShowGUIButtonLabel(
							  "coinshop_4_base", 
							  MenuSkin.customStyles[1], 
							  258, 
							  (starty + 25), 
							  string.Empty, 
							  33, 
							  44, 
							  100, 
							  30, 
							  FontSkin_10, 
							  SDColors.COLOR_WHITE,  
							  TextAnchor.MiddleCenter
			))
		{
			gM.HandleCommand((int)InAppCommand.BuyCoins4);
		}
		
		// Text
		ShowGUIText(434 + offset, starty + offset, 156, 30, MessageManager.GetMessage("COINSHOP_COINS5"), FontSkin_20,  SDColors.COLOR_BLACK);
		ShowGUIText(434, starty, 156, 30, MessageManager.GetMessage("COINSHOP_COINS5"), FontSkin_20,  SDColors.COLOR_WHITE);

        // Draw 5th coin pack in a grid like pack
		if(ShowGUIButtonLabel(
							  "coinshop_5_base", 
							  MenuSkin.customStyles[1], 
							  434, 
							  (starty + 25), 
							  string.Empty, 
							  33, 
							  44, 
							  100, 
							  30, 
							  FontSkin_10, 
							  SDColors.COLOR_WHITE,  
							  TextAnchor.MiddleCenter
			))
		{
			gM.HandleCommand((int)InAppCommand.BuyCoins5);
		}
		
		// Text
		ShowGUIText(610 + offset, starty + offset, 156, 30, MessageManager.GetMessage("COINSHOP_COINS6"), FontSkin_20,  SDColors.COLOR_BLACK);
		ShowGUIText(610, starty, 156, 30, MessageManager.GetMessage("COINSHOP_COINS6"), FontSkin_20,  SDColors.COLOR_WHITE);

        // Draw 6th coin pack in a grid like pack
		if(ShowGUIButtonLabel(
							  "coinshop_6_base", 
							  MenuSkin.customStyles[1], 
							  610, 
							  (starty + 25), 
							  string.Empty, 
							  33, 
							  44, 
							  100, 
							  30, 
							  FontSkin_10, 
							  SDColors.COLOR_WHITE,  
							  TextAnchor.MiddleCenter
			))
		{
			gM.HandleCommand((int)InAppCommand.BuyCoins6);
		}
		
		// Draw select coin pack text
		starty = 580;
		ShowGUIText(252 + offset, starty + offset, 520, 50, MessageManager.GetMessage("SELECT_COINPACK_PURCHASE"), FontSkin_30, SDColors.COLOR_BLACK);
		ShowGUIText(252, starty, 520, 50, MessageManager.GetMessage("SELECT_COINPACK_PURCHASE"), FontSkin_30,  SDColors.COLOR_YELLOR);
		
		// Unlike the main menu version, this button is not gated by bShowNewOptionsMessage.
		if (ShowGUIButton("moregames", MenuSkin.customStyles[0], 832, 470))
		{	
			FlurryAndroid.logEvent(FLURRY_EVENTS.MoreGames.ToString());
			Application.OpenURL(MessageManager.GetMessage("AppStoreMoreGames"));
		}
	}
}
