/*
 * Drives a run into Track1, mostly through Play.ToRace, and checks the race scene: which tractor,
 * trailer, cargo and scenery are active, how touches, axes and tilt move the wheel colliders and
 * gears, and how triggers on gates and coins drive GlobalMain's timer, stars and coins. It then
 * follows the screens after a race: the counted results, the tractor dealer and its coin shop,
 * pause, and practice fuel with refuelling and bought unlimited fuel. Lap times are in hundredths
 * of a second, and 60 frames count as one second. One test also loads the track on its own through
 * EngineHost, without Play.
 */
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using Xunit;

public class RaceTests
{
    [Fact]
    public void RaceStartsWithTheBoughtTractorItsCameraGatesTrailerAndTutorial()
    {
        using (Play play = new Play())
        {
            // 400 400 opens the track selector and 510 580 starts track 0. Two frames let the
            // level load at the end of a frame and its scripts start. The first race opens with
            // the tutorial.
            play.Run("click 400 400", "click 510 580", "frames 2");
            Assert.Equal(GAME_STATE.INGAME_TUTORIAL, play.State);
            Assert.True(play.Obj("tractor_1").activeInHierarchy);
            Assert.False(play.Obj("tractor_2").activeInHierarchy);
            Assert.True(play.Get<AudioSource>("tractor_1_camera_target").enabled);
            Assert.Equal(play.Obj("tractor_1_camera_target").transform, play.Get<CarSmoothFollow>("MainCamera").target);
            Assert.True(play.Get<CarSmoothFollow>("MainCamera").enabled);
            Assert.False(play.Get<CameraAttacher>("MainCamera").enabled);
            // With plants off, as by default, the grass is hidden and the blob shadow is off; the
            // practice test shows the other case.
            Assert.False(play.Obj("plants_grass_null").activeInHierarchy);
            Assert.False(play.Get<Projector>("blob_shadow").enabled);
            Assert.True(play.Obj("checkpoint_start_Prefab").activeInHierarchy);
            Assert.True(play.Obj("trailer_1").activeInHierarchy);
            // The first race carries only the first cargo of the first trailer.
            Assert.True(play.Obj("cargo_1_1").activeInHierarchy);
            Assert.False(play.Obj("cargo_1_2").activeInHierarchy);
            Assert.Contains(MessageManager.GetMessage("WELCOME_TEXT"), play.Texts);
            // 500 300 closes the tutorial and the race begins.
            play.Run("click 500 300");
            Assert.Equal(GAME_STATE.INGAME, play.State);
        }
        // A saved tractor number past the list starts the first tractor.
        using (Play play = new Play())
        {
            // The number counts from 0: 0 gives tractor_1 and 2 gives tractor_3, as the results
            // test shows, so 3 points past tractor_3.
            play.gM.PlayerBoughtTractorNum = 3;
            play.ToRace();
            Assert.True(play.Obj("tractor_1").activeInHierarchy);
            Assert.Equal(play.Obj("tractor_1_camera_target").transform, play.Get<CarSmoothFollow>("MainCamera").target);
        }
    }

    [Fact]
    public void PracticeModeWithPlantsHasNoGatesAndNextRaceTakesTheNextCargo()
    {
        using (Play play = new Play())
        {
            play.gM.bPlants = true;
            play.ToRace(practice: true);
            // Practice mode leaves out the start gate, so Find sees no active object with that
            // name.
            Assert.Null(GameObject.Find("checkpoint_start_Prefab"));
            // With plants on, the high plants show and the blob shadow is enabled.
            Assert.True(play.Obj("plants_high_null").activeInHierarchy);
            Assert.True(play.Get<Projector>("blob_shadow").enabled);
            // Pausing, then 500 555 and 510 580, start the track again. The second start carries
            // cargo_1_2, and the third brings trailer_2 with cargo_2_3, so the cargo number keeps
            // counting past the first trailer.
            play.Run("click 95 95", "click 500 555", "click 510 580", "frames 2");
            Assert.True(play.Obj("cargo_1_2").activeInHierarchy);
            play.Run("click 500 300", "click 95 95", "click 500 555", "click 510 580", "frames 2");
            Assert.True(play.Obj("trailer_2").activeInHierarchy);
            Assert.True(play.Obj("cargo_2_3").activeInHierarchy);
        }
    }

    [Fact]
    public void TouchControlsAxesAndTiltDriveTheWheelsAndGearsFollow()
    {
        using (Play play = new Play())
        {
            play.ToRace();
            CarControll car = play.Get<CarControll>("tractor_1");
            play.Run("touch 900 450 5");
            Assert.True(car.BackLeftWheel.motorTorque > 0);
            // 100 700 steers left, to a negative angle.
            play.Run("touch 100 700 3");
            Assert.True(car.FrontLeftWheel.steerAngle < 0);
            // 900 700 turns the rear wheel's torque negative.
            play.Run("touch 900 700 20");
            Assert.True(car.BackLeftWheel.motorTorque < 0);
            play.Run("axis Horizontal 1", "axis Vertical 1", "frames 2");
            // Steering eases back by 0.1 each frame that no steer button is held.
            Assert.Equal(22.5f, car.FrontRightWheel.steerAngle, 3);
            Assert.True(play.gM.GetComponent<GlobalMain>() != null && play.Get<GameMain>("Player").bGasPressed);
            play.Run("axis Horizontal 0", "axis Vertical 0");
            // With both rear wheels at 1000 rpm, the next frame picks gear 3 and sets the pitch to
            // 2. One frame later the pitch has moved to 1 + 1400/1750, about 1.8.
            car.BackLeftWheel.rpm = car.BackRightWheel.rpm = 1000;
            play.Run("frames 1");
            Assert.Equal(3, car.CurrentGear);
            Assert.Equal(2f, car.audio.pitch);
            play.Run("frames 1");
            Assert.Equal(1 + 1400 / 1750f, car.audio.pitch, 3);
            play.gM.bUseTiltSteering = true;
            // With tilt steering on, an x tilt of 0.2 held for two frames gives a steer angle of
            // 12.5.
            play.Run("tilt 0.2 0 0", "frames 2");
            Assert.Equal(12.5f, car.FrontLeftWheel.steerAngle, 3);
            // 90 160 switches the camera to LEFT: the attacher takes over from the smooth follow.
            play.Run("click 90 160");
            Assert.Equal(CAMERA_MODE.LEFT, play.gM.mCurrentPlayCameraMode);
            Assert.True(play.Get<CameraAttacher>("MainCamera").enabled);
            Assert.False(play.Get<CarSmoothFollow>("MainCamera").enabled);
        }
        // A track started on its own, without GlobalMain, still drives.
        EngineHost.LoadScene("Track1");
        EngineHost.axes["Vertical"] = 1;
        for (int i = 0; i < 3; i++)
            EngineHost.Frame();
        CarControll alone = EngineHost.Live().First(g => g.name == "tractor_1").GetComponent<CarControll>();
        Assert.True(alone.BackLeftWheel.motorTorque > 0);
        Assert.DoesNotContain(EngineHost.errors, e => e.StartsWith("CarControll"));
        EngineHost.Reset();
    }

    [Fact]
    public void StartGateStartsTheTimerAndFinishScoresTheRace()
    {
        using (Play play = new Play())
        {
            // Triggering the start gate with the tractor body starts the timer, plays the gong and
            // logs the first checkpoint.
            play.ToRace().Run("click 90 160", "frames 2", "trigger checkpoint_start_Prefab tractor_1_body");
            Assert.True(play.gM.InGameTimerEnabled);
            Assert.True(play.Get<CameraAttacher>("MainCamera").gongSound.isPlaying);
            Assert.True(play.Logged("Flurry event FLURRY_FIRSTCHECKPOINT_LEVEL_1"));
            play.Run("frames 60");
            // 60 frames add 100 to the lap time, which is kept in hundredths of a second.
            Assert.Equal(100, play.gM.CurrentLapTime);
            play.Run("trigger checkpoint_finish_Prefab tractor_1_body", "frames 1");
            Assert.Equal(GAME_STATE.RACE_FINISH, play.State);
            // A one-second lap earns 3 stars and a 500-coin bonus, paid at once onto 0 coins. The
            // time becomes the track's best time, and track 1 unlocks.
            Assert.Equal(3, play.gM.PlayerCurLevelStarCount);
            Assert.Equal(500, play.gM.PlayerLevelBonusCoinCount);
            Assert.Equal(500, play.gM.PlayerCoins);
            Assert.Equal(play.gM.CurrentFullLapTime, play.gM.mGameData.MapsLevelData[0].BestLevelTime);
            Assert.False(play.gM.mGameData.MapsLevelData[1].IsLocked);
            Assert.True(play.gM.IsNextLevelAvailable);
            Assert.True(play.Get<CameraAttacher>("MainCamera").raceEndSound.isPlaying);
            // After the finish the cheat gate's collider is off until its object is enabled again.
            Assert.False(play.Get<Collider>("cheat_gate").enabled);
            // Enabled again, each checkpoint and the gate are armed again.
            foreach (string gate in new[] { "checkpoint_start_Prefab", "checkpoint_finish_Prefab" })
            {
                play.Obj(gate).SetActive(false);
                play.Obj(gate).SetActive(true);
                Assert.True(play.Get<Collider>(gate).enabled);
            }
            Assert.True(play.Obj("cheat_gate").activeInHierarchy);
            Assert.True(play.Get<Collider>("cheat_gate").enabled);
        }
    }

    [Fact]
    public void CargoThatFellOffAddsThePenaltyAndSlowTimesEarnFewerStars()
    {
        using (Play play = new Play())
        {
            play.ToRace();
            // Moving one piece to z -10 counts it as fallen off. 95 seconds of frames give a lap
            // near 9500 hundredths, and the one lost piece adds 500, five seconds. The slower time
            // earns 1 star and a 100-coin bonus.
            play.Obj("cargo_1_1_piece_2").transform.position = new Vector3(0, 0, -10);
            play.Finish(60 * 95);
            Assert.Equal(1, play.gM.PlayerLostCargoCount);
            Assert.Equal(play.gM.CurrentLapTime + 500, play.gM.CurrentFullLapTime);
            Assert.Equal(1, play.gM.PlayerCurLevelStarCount);
            Assert.Equal(100, play.gM.PlayerLevelBonusCoinCount);
        }
    }

    [Fact]
    public void EachCoinPaysOnceWithItsSound()
    {
        using (Play play = new Play())
        {
            // coin10 pays 100, the total the results test counts up to, so 150 means coin5 paid 50
            // only once; its second trigger pays nothing.
            play.ToRace().Run("click 90 160", "frames 2", "trigger coin5 tractor_1_body", "trigger coin5 tractor_1_body", "trigger coin10 tractor_1_body");
            Assert.Equal(150, play.gM.PlayerCollectedCoinInGame);
            // A taken coin hides its mesh and emits 10 sparks.
            Assert.False(play.Get<MeshRenderer>("coin5").enabled);
            Assert.Equal(10, play.Get<ParticleSystem>("coin5_sparks").emitted);
            Assert.True(play.Get<CameraAttacher>("MainCamera").coinTakenSound.isPlaying);
            play.Run("frames 1");
            // The HUD shows the new count one frame later.
            Assert.Contains("150 .", play.Texts);
        }
    }

    [Fact]
    public void ResultsCountUpThenLeadToTheDealerOrTheTrackSelection()
    {
        using (Play play = new Play())
        {
            play.ToRace().Run("trigger coin10 tractor_1_body").Finish();
            // The collected count is shown counting up: 50 just after the finish, 100 three frames
            // later.
            Assert.Contains("Collected coins: 50", play.Texts);
            play.Run("frames 3");
            Assert.Contains("Collected coins: 100", play.Texts);
            Assert.Contains("Bonus coins: 100", play.Texts);
            play.Run("frames 20");
            Assert.True(play.Get<AudioSource>("coinsRingSound").isPlaying);
            // 700 500 on the results screen goes to the tractor dealer while a next tractor
            // exists.
            play.Run("touch 700 500");
            Assert.Equal(GAME_STATE.RACE_FINISH_OFFERGUY, play.State);
        }
        using (Play play = new Play())
        {
            play.gM.PlayerBoughtTractorNum = 2;
            // With the last tractor bought, 300 500 races the same track again. 700 500 then skips
            // the dealer and returns to the track selector in the Main level.
            play.ToRace().Finish().Run("touch 300 500", "frames 1");
            Assert.Equal(GAME_STATE.INGAME, play.State);
            Assert.Equal("Track1", Application.loadedLevelName);
            Assert.True(play.Obj("tractor_3").activeInHierarchy);
            play.Finish(body: "tractor_3_body").Run("touch 700 500");
            Assert.Equal(GAME_STATE.LEVEL_SELECTOR, play.State);
            Assert.Equal("Main", Application.loadedLevelName);
        }
    }

    [Fact]
    public void ResultsSkipTheCountWithATapAfterThreeSeconds()
    {
        using (Play play = new Play())
        {
            play.ToRace();
            play.gM.PlayerCollectedCoinInGame = 50000;
            // Finish ends with one frame, so 186 frames have passed, over the three seconds (180
            // frames) after which a tap skips the count. Before the tap the count stands at 9300.
            play.Finish().Run("frames 185");
            Assert.Contains("Collected coins: 9300", play.Texts);
            play.Run("click 10 10");
            Assert.Contains("Collected coins: 50000", play.Texts);
        }
    }

    [Fact]
    public void DealerSellsTheNextTractorOrSendsToTheRaceCoinShop()
    {
        using (Play play = new Play())
        {
            // After a first race the player has 500 coins, under the 3000 tractor price, so the
            // dealer's buy button opens the race coin shop.
            play.ToRace().Finish().Run("touch 700 500", "click 260 690");
            Assert.Equal(GAME_STATE.RACE_FINISH_COINSHOP, play.State);
            play.Run("click 330 410");
            Assert.True(play.Logged("GoogleIAB.purchaseProduct coinpack_1"));
            // 190 650 leaves that shop back to the dealer.
            play.Run("click 190 650");
            Assert.Equal(GAME_STATE.RACE_FINISH_OFFERGUY, play.State);
            play.gM.PlayerCoins = 3500;
            // With 3500 coins the purchase leaves 500 and moves to the track selector, on the next
            // track, 1.
            play.Run("click 260 690", "frames 1");
            Assert.Equal(1, play.gM.PlayerBoughtTractorNum);
            Assert.Equal(500, play.gM.PlayerCoins);
            Assert.Equal(GAME_STATE.LEVEL_SELECTOR, play.State);
            Assert.Equal(1, play.gM.SelectedLevelNr);
            // Stepping to track 1 and back to 0, then starting, shows the new tractor_2.
            play.Run("click 970 580", "frames 60", "click 50 580", "frames 60", "click 510 580", "frames 2");
            Assert.True(play.Obj("tractor_2").activeInHierarchy);
        }
        using (Play play = new Play())
        {
            // 450 690 declines the offer and races again, keeping tractor 0 and logging the
            // refusal.
            play.ToRace().Finish().Run("touch 300 500", "click 450 690", "frames 1");
            Assert.Equal(GAME_STATE.INGAME, play.State);
            Assert.Equal(0, play.gM.PlayerBoughtTractorNum);
            Assert.True(play.Logged("Flurry event TractorDealerOffer TractorNr=tractor_0 TrackName=track1 Purchased=FALSE"));
        }
    }

    [Fact]
    public void PauseFromTheButtonBackKeyOrFocusLossThenResumeRestartOrLeave()
    {
        using (Play play = new Play())
        {
            // 95 95 pauses: time stops and the tractor's body goes kinematic; 500 475 resumes and
            // undoes both.
            play.ToRace().Run("click 95 95");
            Assert.Equal(GAME_STATE.PAUSE, play.State);
            Assert.Equal(0, Time.timeScale);
            Assert.True(play.Get<Rigidbody>("tractor_1").isKinematic);
            Assert.True(play.Logged("placement: PauseScreenReq"));
            play.Run("click 500 475");
            Assert.Equal(GAME_STATE.INGAME, play.State);
            Assert.Equal(1, Time.timeScale);
            Assert.False(play.Get<Rigidbody>("tractor_1").isKinematic);
            // The pause command, standing for focus loss, opens the pause screen too, and so does
            // escape during the race.
            play.Run("pause");
            Assert.Equal(GAME_STATE.PAUSE, play.State);
            play.Run("click 500 475", "key escape");
            Assert.Equal(GAME_STATE.PAUSE, play.State);
            play.gM.PlayerCollectedCoinInGame = 50;
            // 500 395 leaves the race for the dealer and banks the 50 collected coins.
            play.Run("click 500 395");
            Assert.Equal(GAME_STATE.RACE_FINISH_OFFERGUY, play.State);
            Assert.Equal(50, play.gM.PlayerCoins);
            // From the dealer, 450 690 restarts the race and logs RestartScreenReq.
            play.Run("click 450 690", "frames 1");
            Assert.Equal(GAME_STATE.INGAME, play.State);
            Assert.True(play.Logged("placement: RestartScreenReq"));
            // The first escape pauses and the second leaves for the track selector, setting the
            // time scale back to 1.
            play.Run("key escape", "key escape");
            Assert.Equal(GAME_STATE.LEVEL_SELECTOR, play.State);
            Assert.Equal("Main", Application.loadedLevelName);
            Assert.Equal(1, Time.timeScale);
        }
    }

    [Fact]
    public void PracticeFuelDrainsEmptiesRefuelsAndUnlimitedFuelCanBeBought()
    {
        using (Play play = new Play())
        {
            play.ToRace(practice: true);
            CarControll car = play.Get<CarControll>("tractor_1");
            // Idling for 60 frames burns 1.2 fuel, and holding the gas for 60 frames burns another
            // 3.9; touch gas for 59 frames burns about the same, within one decimal.
            play.Run("frames 60");
            Assert.Equal(100 - 1.2f, car.CurrentFuel, 1);
            play.Run("axis Vertical 1", "frames 60", "axis Vertical 0");
            Assert.Equal(100 - 1.2f - 3.9f, car.CurrentFuel, 1);
            play.Run("touch 900 470 59");
            Assert.Equal(100 - 1.2f - 3.9f - 3.9f, car.CurrentFuel, 1);
            // Nearly empty fuel runs out on the next frame, pausing the race with the empty-fuel
            // flag set; the message is drawn one frame later.
            car.CurrentFuel = 0.01f;
            play.Run("frames 1");
            Assert.Equal(GAME_STATE.PAUSE, play.State);
            Assert.True(play.gM.bShowFuelEmpty);
            play.Run("frames 1");
            Assert.Contains(MessageManager.GetMessage("OPS_TEXT"), play.Texts);
            // 130 390 starts refuelling, at 6% after 60 frames; 900 more frames fill the tank and
            // return to the race.
            play.Run("click 130 390", "frames 60");
            Assert.Contains("Refuelling 6%", play.Texts);
            play.Run("frames 900");
            Assert.Equal(GAME_STATE.INGAME, play.State);
            Assert.True(car.CurrentFuel > 98);
            car.CurrentFuel = 0.01f;
            // With the store set to answer Purchased, 500 495 buys unlimited fuel, and the tank
            // then stays at 100.
            GoogleIAB.testAnswer = P31.GooglePurchaseState.Purchased;
            play.Run("frames 1", "click 130 390", "touch 500 495", "frames 1");
            Assert.True(play.gM.bUnlimitedFuel);
            Assert.Equal(GAME_STATE.INGAME, play.State);
            play.Run("frames 60");
            Assert.Equal(100, car.CurrentFuel);
        }
    }
}
