/*
 * Drives a race through frames and collisions to check track props, an animal, a destructible
 * fence and the camera modes. Each test reads values, advances a fixed number of frames, then
 * compares positions, angles, flags or whether objects still exist, so the frame counts are part
 * of the expectations.
 */
using AssemblyCSharp;
using UnityEngine;
using Xunit;

public class WorldTests
{
    [Fact]
    public void TrackPropsSpinBobFadeBurstAndGoAway()
    {
        using (Play play = new Play())
        {
            play.ToRace();
            // The starting angles are read first, so the checks measure only the change over the
            // 60 frames.
            float propeller = play.Obj("windpropeller_head").transform.eulerAngles.z, coin = play.Obj("coin5").transform.eulerAngles.y;
            play.Run("frames 60");
            Assert.Equal(new Vector3(0, -0.5f, 0), play.Get<Rigidbody>("trailer_1").centerOfMass);
            // 30 degrees over 60 frames is half a degree per frame; the last argument is the
            // number of decimal places compared.
            Assert.Equal(propeller + 30, play.Obj("windpropeller_head").transform.eulerAngles.z, 1);
            // The coin turns 300 degrees, five per frame, and eulerAngles stays within 0 to 360,
            // hence the modulo.
            Assert.Equal((coin + 300) % 360, play.Obj("coin5").transform.eulerAngles.y, 1);
            // The buzzer bobs on a sine of the game clock around height 2.
            Assert.Equal(2 + Mathf.Sin(Time.time), play.Obj("buzzer").transform.position.y, 3);
            Assert.Equal(5, play.Get<ParticleEmitter>("splash").emitted);
            Assert.Equal(0.9f, play.Get<Renderer>("blood").material.color.a, 1);
            Assert.True(play.Obj("blood").transform.localScale.x > 1.02f);
            // Smoke is gone after 130 frames in all, and blood after 630.
            play.Run("frames 70");
            Assert.Null(play.Obj("smoke"));
            play.Run("frames 500");
            Assert.Null(play.Obj("blood"));
        }
    }

    [Fact]
    public void AnimalWakesFleesFromTheTractorAndDiesWhenHit()
    {
        using (Play play = new Play())
        {
            play.ToRace();
            Transform cow = play.Obj("cow").transform;
            Vector3 tractor = play.Obj("tractor_1_body").transform.position;
            float before = Vector3.Distance(cow.position, tractor);
            play.Run("frames 30");
            Assert.Equal("walk", play.Get<Animation>("cow_model").playing);
            // In 30 frames the cow gets at least 2 units further from where the tractor stood at
            // the start.
            Assert.True(Vector3.Distance(cow.position, tractor) > before + 2);
            // Touching the fence holds the cow in place for the next 10 frames.
            play.Run("collide cow fence_whole");
            Vector3 blocked = cow.position;
            play.Run("frames 10");
            Assert.Equal(blocked, cow.position);
            // A new object tagged Terrain lets the cow move again once it touches it.
            new GameObject("ground").tag = "Terrain";
            play.Run("collide cow ground", "frames 10");
            Assert.NotEqual(blocked, cow.position);
            // A tractor hit removes the cow and leaves an active, unparented carcass in its place.
            play.Run("collide cow tractor_1_body", "frames 1");
            Assert.Null(play.Obj("cow"));
            Assert.True(play.Obj("cow_dead").activeInHierarchy);
            Assert.Null(play.Obj("cow_dead").transform.parent);
        }
    }

    [Fact]
    public void DestructibleSwapsForItsWreckWhosePiecesFreezeThenVanish()
    {
        using (Play play = new Play())
        {
            // A hit from anything other than the tractor leaves the fence whole.
            play.ToRace().Run("collide fence buzzer");
            Assert.True(play.Obj("fence_whole").activeInHierarchy);
            play.Run("collide fence tractor_1_body");
            Assert.False(play.Obj("fence_whole").activeInHierarchy);
            Assert.True(play.Obj("fence_wreck").activeInHierarchy);
            // The pieces freeze and stop colliding by frame 65, and the whole wreck is gone by
            // frame 195.
            play.Run("frames 65");
            Assert.Equal(RigidbodyConstraints.FreezeAll, play.Get<Rigidbody>("fence_piece_2").constraints);
            Assert.False(play.Get<Rigidbody>("fence_piece_2").detectCollisions);
            play.Run("frames 130");
            Assert.Null(play.Obj("fence_wreck"));
        }
    }

    [Fact]
    public void SideCameraFollowsFromTheSideAndPlaysSoundsThirdPersonFromBehind()
    {
        using (Play play = new Play())
        {
            play.ToRace().Run("frames 600");
            Transform camera = play.Obj("MainCamera").transform;
            Vector3 target = play.Obj("tractor_1_camera_target").transform.position;
            // In the first view the camera sits 10 units lower on z than the target and 5 units
            // above it, aligned on x.
            Assert.Equal(target.z - 10, camera.position.z, 2);
            Assert.Equal(target.x, camera.position.x, 2);
            Assert.Equal(target.y + 5, camera.position.y, 1);
            // The click at 90,160 switches view; the camera then sits 10 units further out on x,
            // level on z and 8 units above.
            play.Run("click 90 160", "frames 600");
            Assert.Equal(target.x + 10, camera.position.x, 2);
            Assert.Equal(target.z, camera.position.z, 2);
            Assert.Equal(target.y + 8, camera.position.y, 1);
            CameraAttacher attacher = play.Get<CameraAttacher>("MainCamera");
            Assert.True(attacher.ambientSound.isPlaying);
            // Pausing stops the ambient sound and plays the button sound.
            play.Run("click 95 95", "frames 1");
            Assert.False(attacher.ambientSound.isPlaying);
            Assert.True(attacher.buttonSound.isPlaying);
        }
    }
}
