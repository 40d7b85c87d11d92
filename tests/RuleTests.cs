/*
 * Checks game rules through the Play harness and the static game classes: screen navigation and
 * its back state, time formatting, track data read from the XML file, cargo rotation, message and
 * sprite lookups, star thresholds with their coin rewards and unlocks, and the unlock-all price.
 * Race tests call play.ToRace first and then feed commands such as a finish trigger through
 * play.Run. Each Play is disposed at the end of its using block. The message test rewrites a
 * resource file and puts the original text back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void NavigationTakesOnlyListedOrBackStatesAndRemembersWhereTheCoinShopCameFrom()
    {
        using (Play play = new Play())
        {
            // INGAME is refused from the main menu, so the state stays where Play started it.
            Assert.False(GameNavigation.SetGameState(GAME_STATE.INGAME));
            Assert.Equal(GAME_STATE.MAINMENU, play.State);
            Assert.True(GameNavigation.SetGameState(GAME_STATE.OPTIONS));
            // Opening the coin shop from OPTIONS logs where it came from and stores OPTIONS as
            // LastState.
            Assert.True(GameNavigation.SetGameState(GAME_STATE.COINSHOP));
            Assert.True(play.Logged("Flurry event COIN_SHOP_OPEN From=OPTIONS"));
            Assert.Equal(GAME_STATE.OPTIONS, GameNavigation.LastState);
            // SetGameStateOnly changes the screen without overwriting LastState, unlike
            // SetGameState.
            Assert.True(GameNavigation.SetGameStateOnly(GAME_STATE.CREDITS));
            Assert.Equal(GAME_STATE.OPTIONS, GameNavigation.LastState);
            // At this point the test expects PervState to be MAINMENU, and going there leaves game
            // mode off.
            Assert.True(GameNavigation.SetGameState(GameNavigation.PervState));
            Assert.Equal(GAME_STATE.MAINMENU, play.State);
            Assert.False(GameNavigation.IsInGameMode());
        }
    }

    [Fact]
    public void TimesPrintAsMinutesSecondsAndHundredthsAndTrackDataLoadsFromTheFile()
    {
        // The value counts hundredths of a second: 12345 is 123.45 seconds, which is 2 minutes, 3
        // seconds and 45 hundredths.
        Assert.Equal("02:03:45", LevelData.GetTimeString("{0:00}:{1:00}:{2:00}", 12345));
        // 360007 is 3600.07 seconds, which is 60 whole minutes; the expected 00 shows that minutes
        // wrap at 60 and hours are not printed.
        Assert.Equal("00:00:07", LevelData.GetTimeString("{0:00}:{1:00}:{2:00}", 360007));
        // A negative time prints dashes in place of every field.
        Assert.Equal("--:--:--", LevelData.GetTimeString("{0}:{1}:{2}", -1));
        // Index 2 is the third track; each of its three time thresholds pairs with one of three
        // coin rewards.
        LevelData track = LevelData.LoadLevelDataFromXML(false)[2];
        Assert.Equal(new long[] { 12000, 9000, 6000 }, track.LevelTime);
        Assert.Equal(new[] { 100, 200, 500 }, track.LevelTimeCoins);
        Assert.Equal("track3", track.LevelImage);
        Assert.True(track.IsLocked);
        // Passing true is expected to load no tracks at all.
        Assert.Empty(LevelData.LoadLevelDataFromXML(true));
    }

    [Fact]
    public void RoundCargoOrderRotatesThroughTheAllowedCargoOnly()
    {
        LevelData track = new LevelData();
        // Allowed cargo sits at indices 1, 3 and 6; each call returns the next allowed index and
        // wraps back to 1 after 6.
        track.CargoItems = new[] { false, true, false, true, false, false, true };
        List<int> picked = new List<int>();
        for (int i = 0; i < 4; i++)
            picked.Add(track.GetTractorCargoNr());
        Assert.Equal(new[] { 1, 3, 6, 1 }, picked);
        LevelData random = new LevelData { CargoIteration = "random" };
        // With only one allowed index, random selection can return nothing but 2.
        random.CargoItems = new[] { false, false, true, false, false, false, false };
        Assert.Equal(2, random.GetTractorCargoNr());
    }

    [Fact]
    public void UnknownTextsAndSpritesShowAsBracketsAndAnEmptyRect()
    {
        using (new Play())
        {
            Assert.Equal("[NO_SUCH_TEXT]", MessageManager.GetMessage("NO_SUCH_TEXT"));
            Assert.Equal(new Rect(0, 0, 0, 0), GUIDataManager.GetSrGuiItemRect("no_such_sprite"));
            Assert.Equal(256, GUIDataManager.GetSrGuiItemRect("track8").width);
        }
        // A comment or an entry without a key is skipped and the rest still loads.
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "raw", "Messages.xml");
        string text = File.ReadAllText(file);
        try
        {
            File.WriteAllText(file, text.Replace("<Messages>", "<Messages><!-- note --><message>no key</message>"));
            ((Dictionary<string, string>)typeof(MessageManager).GetField("mMessageList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            Assert.Equal("coinpack_1", MessageManager.GetMessage("smartrace_coinpack_1"));
        }
        finally
        {
            // Writing the original text back keeps later tests reading an unmodified Messages.xml.
            File.WriteAllText(file, text);
        }
    }

    [Fact]
    public void StarsNeedTimesUnderEachThresholdAndOnlyAStarOpensTheNextTrack()
    {
        using (Play play = new Play())
        {
            play.ToRace();
            // A time of 12499 earns one star and 100 coins, while 12500 in the next block earns
            // none, so the time must be strictly under the threshold.
            play.gM.CurrentLapTime = 12499;
            play.Run("trigger checkpoint_finish_Prefab tractor_1_body");
            Assert.Equal(1, play.gM.PlayerCurLevelStarCount);
            Assert.Equal(100, play.gM.PlayerCoins);
            Assert.False(play.gM.mGameData.MapsLevelData[1].IsLocked);
        }
        using (Play play = new Play())
        {
            play.ToRace();
            play.gM.CurrentLapTime = 12500;
            play.Run("trigger checkpoint_finish_Prefab tractor_1_body");
            Assert.Equal(0, play.gM.PlayerCurLevelStarCount);
            Assert.Equal(0, play.gM.PlayerCoins);
            Assert.True(play.gM.mGameData.MapsLevelData[1].IsLocked);
            // Without a star the next track stays locked until UnlockNextLevel is called directly.
            Assert.False(play.gM.IsNextLevelAvailable);
            Assert.Equal(12500, play.gM.mGameData.MapsLevelData[0].BestLevelTime);
            play.gM.mGameData.UnlockNextLevel();
            Assert.False(play.gM.mGameData.MapsLevelData[1].IsLocked);
        }
    }

    [Fact]
    public void BestTimeIsKeptUnlessBeatenAndLastTrackStarsLowerTheUnlockAllPrice()
    {
        using (Play play = new Play())
        {
            // The stored best of 5000 beats the 5500 finish, so it is kept, and the finish still
            // earns all three stars.
            play.gM.mGameData.MapsLevelData[0].BestLevelTime = 5000;
            play.ToRace();
            play.gM.CurrentLapTime = 5500;
            play.Run("trigger checkpoint_finish_Prefab tractor_1_body");
            Assert.Equal(5000, play.gM.PlayerCurLevelBestTime);
            Assert.Equal(3, play.gM.mGameData.MapsLevelData[0].LevelComplettedStars);
        }
        using (Play play = new Play())
        {
            // Two stars on the last track (index 7) make the unlock-all offer cost 10000, which
            // leaves 5000 of the 15000 coins once it is confirmed.
            play.gM.mGameData.MapsLevelData[7].LevelComplettedStars = 2;
            play.gM.PlayerCoins = 15000;
            // The clicks reach the unlock-all offer, and one frame passes before play.Texts is
            // read.
            play.Run("click 400 400", "click 190 575", "frames 1");
            Assert.Contains("Unlock every track for 10000 coins?", play.Texts);
            play.Run("click 420 495");
            Assert.Equal(5000, play.gM.PlayerCoins);
        }
    }
}
