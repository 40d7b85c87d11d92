/*
 * Drives the game from its start through the menu screens with Play, which sends clicks, drags,
 * swipes, keys and frames at fixed layout coordinates. It then reads back the navigation state,
 * GlobalMain's values, audio volumes, the texts and areas drawn, and the service lines logged.
 * Each test starts a new run in a fresh temporary save folder, except the save test, which hands
 * the first run's folder to a second run. Commands in one Run call execute in order, so each click
 * lands on the screen the previous one opened. Tests change static engine state such as the Screen
 * size, so Play's assembly attribute runs them one at a time.
 */
using System.IO;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartLoadsTheGameAndItsServicesThenShowsTheMainMenu()
    {
        using (Play play = new Play())
        {
            Assert.Equal("Main", Application.loadedLevelName);
            Assert.Equal(GAME_STATE.MAINMENU, play.State);
            // The save file is in the fresh folder as soon as the menu shows, before anything is
            // bought or played, so starting the game writes it.
            Assert.True(File.Exists(Path.Combine(play.SaveFolder, "DestructionRace11.dat")));
            Assert.Equal(20000, play.gM.UnlockAllPrice);
            Assert.Equal(3000, play.gM.Tractor1Price);
            Assert.Equal(8, play.gM.mGameData.MapsLevelData.Count);
            // Single fails unless exactly one button is drawn with that corner; its 340 by 80 area
            // at x 342 is centred on the default 1024-wide screen, since 342 + 170 = 512.
            Assert.Equal(new Rect(342, 370, 340, 80), EngineHost.drawn.Single(d => d.kind == "button" && d.area.x == 342 && d.area.y == 370).area);
            // The second argument puts the missing line into the failure message.
            foreach (string line in new[] { "GoogleIAB.queryInventory", "AdMob RequestInterstital", "Tapjoy RequestTapjoyConnect", "Chartboost init", "Flurry event APPLICATION_START" })
                Assert.True(play.Logged(line), line);
        }
    }

    [Fact]
    public void StartReadsTheSaveThatTheLastRunWrote()
    {
        using (Play first = new Play())
        {
            first.gM.PlayerCoins = 700;
            first.gM.mGameData.MapsLevelData[3].IsLocked = false;
            // The quit command writes the save here. The second run gets the first run's folder,
            // so it does not own it and will not delete it. It is also disposed before the first
            // run, which deletes the folder last.
            first.Run("quit");
            using (Play second = new Play(first.SaveFolder))
            {
                Assert.Equal(700, second.gM.PlayerCoins);
                Assert.False(second.gM.mGameData.MapsLevelData[3].IsLocked);
                // Only the level unlocked above changes; its neighbour keeps the locked state it
                // started with.
                Assert.True(second.gM.mGameData.MapsLevelData[4].IsLocked);
            }
        }
    }

    [Fact]
    public void MainMenuButtonsOpenTheirScreensLinksAndTheOfferWall()
    {
        using (Play play = new Play())
        {
            Assert.Contains("0", play.Texts);
            play.Run("click 400 490");
            Assert.Equal(GAME_STATE.OPTIONS, play.State);
            // Escape leads back to the main menu from options and from credits, so each following
            // click starts from there.
            play.Run("key escape", "click 400 570");
            Assert.Equal(GAME_STATE.CREDITS, play.State);
            play.Run("key escape", "click 860 170");
            Assert.Equal(GAME_STATE.COINSHOP, play.State);
            // Back from a coin shop opened at the main menu returns to the main menu, where 400
            // 400 opens the track selector.
            play.Run("click 190 690", "click 400 400");
            Assert.Equal(GAME_STATE.LEVEL_SELECTOR, play.State);
            // The last three clicks open no screen, so the state stays MAINMENU; between them they
            // must log the store link, the web link and the offer wall checked below.
            play.Run("key escape", "click 880 550", "click 180 550", "click 190 180");
            Assert.Equal(GAME_STATE.MAINMENU, play.State);
            Assert.True(play.Logged("Application.OpenURL market://"));
            Assert.True(play.Logged("Application.OpenURL https://facebook.example/"));
            Assert.True(play.Logged("Tapjoy ShowOffers"));
        }
    }

    [Fact]
    public void OptionsSlidersSetVolumesAndTogglesFlipTheirSettings()
    {
        using (Play play = new Play())
        {
            // Opens options, drags the music knob left, clicks the two toggles checked below and
            // drags the tilt sensitivity knob right, all in one Run.
            play.Run("click 400 490", "drag 680 209 575 209", "click 390 340", "click 390 420", "drag 560 504 602 504");
            // The third argument is the number of decimal places both values are rounded to before
            // comparing.
            Assert.Equal(30, play.gM.MusicValue, 1);
            // A music value of 30 gives the music source a volume of 0.3, so the volume is the
            // value divided by 100.
            Assert.Equal(0.3f, play.Get<AudioSource>("MainMusic").volume, 2);
            Assert.True(play.gM.bPlants);
            Assert.True(play.gM.bUseTiltSteering);
            Assert.Equal(70, play.gM.TiltSensitivity, 1);
            // This drag ends far to the left and the value stops at 0, with the button sound
            // silenced along with it.
            play.Run("drag 660 286 470 286");
            Assert.Equal(0, play.gM.SoundFxValue);
            Assert.Equal(0, play.Get<AudioSource>("ButtonSound").volume);
            play.Run("click 190 690");
            Assert.Equal(GAME_STATE.MAINMENU, play.State);
        }
        // On a screen twice the layout the knob follows the pointer in screen pixels.
        Screen.width = 2048;
        Screen.height = 1536;
        // Screen is static, so its size is put back in finally for the tests that follow, even
        // when an assertion fails.
        try
        {
            using (Play play = new Play())
            {
                // Every coordinate is twice the one used above: 400 490 becomes 800 980, and 680
                // to 575 becomes 1360 to 1150. The result is the same value of 30.
                play.Run("click 800 980", "drag 1360 418 1150 418");
                Assert.Equal(30, play.gM.MusicValue, 1);
            }
        }
        finally
        {
            Screen.width = 1024;
            Screen.height = 768;
        }
    }

    [Fact]
    public void CreditsTextScrollsAndBackReturns()
    {
        using (Play play = new Play())
        {
            // One frame after opening, the first drawn "Tractor Racing" gives the starting height;
            // thirty frames later it must differ.
            play.Run("click 400 570", "frames 1");
            float before = EngineHost.drawn.First(d => d.text == "Tractor Racing").rect.y;
            play.Run("frames 30");
            Assert.NotEqual(before, EngineHost.drawn.First(d => d.text == "Tractor Racing").rect.y);
            Assert.True(play.Logged("placement: CreditScreenReq"));
            play.Run("click 190 690");
            Assert.Equal(GAME_STATE.MAINMENU, play.State);
        }
    }

    [Fact]
    public void TrackSelectionMovesBetweenTracksAndUnlocksWithCoins()
    {
        using (Play play = new Play())
        {
            // 970 580 steps to the next track; the 60 frames let the move finish before the
            // selection is read.
            play.Run("click 400 400", "click 970 580", "frames 60");
            Assert.Equal(1, play.gM.SelectedLevelNr);
            // Track 1 starts locked, so its price, 1000 coins, is drawn.
            Assert.Contains("1000 coins", play.Texts);
            // With 0 coins, starting the locked track opens the coin shop instead.
            play.Run("click 510 580");
            Assert.Equal(GAME_STATE.COINSHOP, play.State);
            play.Run("click 190 690");
            play.gM.PlayerCoins = 1500;
            // With 1500 coins the same button buys the track: 1500 - 1000 leaves 500.
            play.Run("click 510 580", "frames 1");
            Assert.False(play.gM.mGameData.MapsLevelData[1].IsLocked);
            Assert.Equal(500, play.gM.PlayerCoins);
            // A right-to-left swipe moves one track on, from 1 to 2. The reverse swipe moves back
            // to 1, and 50 580 moves one more step, to 0.
            play.Run("swipe 800 400 300 400", "frames 60");
            Assert.Equal(2, play.gM.SelectedLevelNr);
            play.Run("swipe 300 400 800 400", "frames 60", "click 50 580", "frames 60");
            Assert.Equal(0, play.gM.SelectedLevelNr);
            // 680 630 clears challenge mode and 680 575 sets it again; ToRace uses 680 630 for
            // practice.
            play.Run("click 680 630");
            Assert.False(play.gM.bChallengeMode);
            play.Run("click 680 575");
            Assert.True(play.gM.bChallengeMode);
        }
    }

    [Fact]
    public void UnlockAllDialogSpendsCoinsOrSendsToTheCoinShop()
    {
        using (Play play = new Play())
        {
            // 190 575 opens the unlock-all dialog. 600 495 closes it and stays in the track
            // selector, while 420 495 with no coins leads to the coin shop.
            play.Run("click 400 400", "click 190 575", "click 600 495");
            Assert.Equal(GAME_STATE.LEVEL_SELECTOR, play.State);
            play.Run("click 190 575", "click 420 495");
            Assert.Equal(GAME_STATE.COINSHOP, play.State);
            play.Run("click 190 690");
            play.gM.PlayerCoins = 25000;
            play.Run("click 190 575", "click 420 495");
            // The price is 20000, as the first menu test checks, so 25000 leaves 5000. All tracks
            // unlock, and the bought tractor number becomes 2.
            Assert.Equal(5000, play.gM.PlayerCoins);
            Assert.All(play.gM.mGameData.MapsLevelData, level => Assert.False(level.IsLocked));
            Assert.Equal(2, play.gM.PlayerBoughtTractorNum);
        }
    }

    [Fact]
    public void TrackSelectionShowsBestTimeGoesToTheTrackAndBack()
    {
        using (Play play = new Play())
        {
            LevelData first = play.gM.mGameData.MapsLevelData[0];
            // Times are in hundredths of a second: 6530 is 65.30 seconds, drawn as 01:05:30 for 1
            // minute, 5 seconds and 30 hundredths.
            first.BestLevelTime = 6530;
            play.Run("click 400 400", "frames 1");
            // A level not yet finished shows zeros whatever its stored best time.
            Assert.Contains("00:00:00", play.Texts);
            first.LevelIsFinished = true;
            play.Run("frames 1");
            Assert.Contains("01:05:30", play.Texts);
            // 190 650 is the track selector's back button.
            play.Run("click 190 650");
            Assert.Equal(GAME_STATE.MAINMENU, play.State);
            // The extra frame is needed because LoadLevel only takes effect at the end of a frame.
            play.Run("click 400 400", "click 510 580", "frames 1");
            Assert.Equal("Track1", Application.loadedLevelName);
        }
    }

    [Fact]
    public void CoinShopPackStartsAPurchaseThatTheUnpaidStoreFailsAndBackReturns()
    {
        using (Play play = new Play())
        {
            // Play clears GoogleIAB.testAnswer, so the store fails the purchase: the pay flag is
            // cleared and the coins stay at 0.
            play.Run("click 400 400", "click 860 170", "click 330 410");
            Assert.True(play.Logged("GoogleIAB.purchaseProduct coinpack_1"));
            Assert.True(play.Logged("InAppPurchaseFailedEvent"));
            Assert.False(play.gM.IsPayInAppStarted);
            Assert.Equal(0, play.gM.PlayerCoins);
            // 680 510 asks for the sixth pack and 890 520 opens the store page.
            play.Run("click 680 510", "click 890 520");
            Assert.True(play.Logged("GoogleIAB.purchaseProduct coinpack_6"));
            Assert.True(play.Logged("Application.OpenURL market://"));
            play.Run("click 190 690");
            // Back returns to the track selector, the screen this shop was opened from, unlike the
            // main-menu case in the earlier test.
            Assert.Equal(GAME_STATE.LEVEL_SELECTOR, play.State);
        }
    }

    [Fact]
    public void BackKeyReturnsThroughTheMenusAndQuitsAtTheTop()
    {
        using (Play play = new Play())
        {
            // Escape in options only goes back; escape quits only when pressed at the main menu.
            play.Run("click 400 490", "key escape");
            Assert.Equal(GAME_STATE.MAINMENU, play.State);
            Assert.False(play.Logged("Application.Quit"));
            play.Run("key escape");
            Assert.True(play.Logged("Application.Quit"));
        }
    }

    [Fact]
    public void AppPauseSavesAndEndsTheSessionResumeRestartsItAndQuitSaves()
    {
        using (Play play = new Play())
        {
            play.gM.PlayerCoins = 40;
            // The pause command stands for the app losing focus: it logs the current screen, ends
            // the Flurry session and saves.
            play.Run("pause");
            Assert.True(play.Logged("Flurry event APPLICATION_PAUSE Location=MAINMENU"));
            Assert.True(play.Logged("Flurry onEndSession"));
            // A fresh GameData reads the save from disk, so it sees 40 only if the pause wrote it.
            GameData saved = new GameData();
            saved.LoadGameData();
            Assert.Equal(40, saved.PlayerCoins);
            play.Run("resume");
            Assert.True(play.Logged("Flurry event APPLICATION_RESUME"));
            Assert.True(play.Logged("Tapjoy GetTapPoints"));
            Assert.True(play.Logged("placement: aplication_resumed"));
            play.gM.PlayerCoins = 41;
            // Quit unbinds the store service and saves again, so the reload now gives 41.
            play.Run("quit");
            Assert.True(play.Logged("GoogleIAB.unbindService"));
            saved.LoadGameData();
            Assert.Equal(41, saved.PlayerCoins);
        }
    }
}
