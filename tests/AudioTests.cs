/*
 * Tests the level's AudioController sources and the car's engine event by driving a level built
 * through BuildLevel. The engine event is the FMOD event instance that RuntimeManager created most
 * recently, and P reads one of its named parameters. Car resets RuntimeManager and registers the
 * engine event before it builds the car, so Engine is that car's instance. Each test then sets the
 * Rigidbody velocity, calls Move and advances time with PlayerLoop.Run or Frame before it checks
 * the parameters.
 */
using System.Linq;
using System.Reflection;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AudioTests : SceneTest
{
    /// <summary>
    /// One frame at 60 frames per second.
    /// </summary>
    const float F = 1f / 60f;
    /// <summary>
    /// Last() is correct only because Car resets RuntimeManager first, which leaves the car's
    /// instance as the newest one.
    /// </summary>
    static EventInstance Engine { get { return RuntimeManager.Instances.Last(); } }
    static float P(string name) { Engine.parameters[name].getValue(out float v); return v; }

    [Fact]
    public void EachSceneGetsItsSoundtrackAndTheStartStopsTheEffects()
    {
        Level l = BuildLevel();
        AudioSource level = Source(l.audio, "levelSoundtrack"), menu = Source(l.audio, "menuSoundtrack"), go = Source(l.audio, "go");
        AudioClip clip = AudioClip.Create("track", 1, 1, 1, false);
        // Stored under the scene's name, so loading "Track1" plays this clip at a volume of 0.5.
        l.game.tracksByName["Track1"] = new TrackData { musicVolume = 0.5f, soundtrack = clip };
        SceneManager.LoadScene("Menu");
        Assert.True(menu.isPlaying);
        SceneManager.LoadScene("Track1");
        Assert.False(menu.isPlaying);
        Assert.True(level.isPlaying && level.clip == clip && level.volume == 0.5f);
        l.audio.Go();
        Assert.True(go.isPlaying);
        l.level.ChangeLevelState(LevelState.Started);
        Assert.False(go.isPlaying);
        Assert.True(level.isPlaying);
        SceneManager.LoadScene("Menu");
        Assert.False(level.isPlaying);
        Assert.True(menu.isPlaying);
    }

    [Fact]
    public void PlayMethodsFollowClipSettingAndBaseVolume()
    {
        Level l = BuildLevel();
        AudioController a = l.audio;
        GameOptions o = l.game.options;
        AudioSource cp = Source(a, "checkpoint"), ov = Source(a, "overtake"), un = Source(a, "unlock"), menu = Source(a, "menuSoundtrack"), go = Source(a, "go");
        // With no clip set, Go has nothing to play, so the source stays silent.
        go.clip = null;
        a.Go();
        Assert.False(go.isPlaying);
        o.volume = 0.5f;
        // Checkpoint plays its own source, while each Overtaked call adds a one-shot, which is why
        // two calls count 2.
        a.Checkpoint(); a.Checkpoint(); a.Overtaked(); a.Overtaked(); a.MenuSoundtrack();
        Assert.True(cp.isPlaying && menu.isPlaying);
        // A base volume of 0.5 is expected to give 0.4 on the sources, a factor of 0.8.
        Assert.Equal(0.4f, cp.volume, 3);
        Assert.Equal(0.4f, menu.volume, 3);
        Assert.Equal(2, ov.oneShots);
        a.Checkpoint(false);
        Assert.False(cp.isPlaying);
        a.Checkpoint();
        // With sound effects off, checkpoint and overtake stay silent. Unlock, as a UI sound, and
        // the menu music still play.
        o.soundFx = false;
        a.Checkpoint(); a.Overtaked(); a.Unlock(true); a.MenuSoundtrack();
        Assert.False(cp.isPlaying);
        Assert.Equal(2, ov.oneShots);
        Assert.Equal(1, un.oneShots);
        Assert.True(menu.isPlaying);
        o.uiSound = o.music = false;
        a.Unlock(true); a.MenuSoundtrack();
        Assert.Equal(1, un.oneShots);
        Assert.False(menu.isPlaying);
    }

    [Fact]
    public void PauseVolumeTimeUpMuteAndRoundFinishedReachTheSources()
    {
        Level l = BuildLevel();
        AudioController a = l.audio;
        AudioSource level = Source(a, "levelSoundtrack"), menu = Source(a, "menuSoundtrack"), drift = Source(a, "drifting"),
            coin = Source(a, "coin"), fin = Source(a, "finish"), over = Source(a, "gameOver");
        a.LevelSoundtrack(); a.Drifting();
        // StopAll stops drifting but leaves the level soundtrack playing.
        a.StopAll();
        Assert.True(level.isPlaying);
        Assert.False(drift.isPlaying);
        a.Drifting();
        // Pausing mutes the soundtrack and drifting but not the coin source.
        Delegates.OnGamePaused(true);
        Assert.True(level.mute && drift.mute);
        Assert.False(coin.mute);
        Delegates.OnGamePaused(false);
        Assert.False(level.mute || drift.mute);
        Delegates.OnVolumeChanged(0.5f);
        Assert.Equal(0.4f, level.volume, 3);
        Assert.Equal(0.4f, menu.volume, 3);
        a.TimeUp();
        Assert.False(drift.isPlaying);
        Assert.True(over.isPlaying && level.isPlaying);
        // TimeUp drops the soundtrack from 0.4 to 0.16, which is 0.4 of its volume.
        Assert.Equal(0.16f, level.volume, 3);
        a.MuteLevelSoundtrack();
        Assert.True(level.mute);
        a.Drifting(); a.RoundFinished();
        Assert.False(drift.isPlaying || over.isPlaying);
        Assert.True(fin.isPlaying && level.isPlaying);
    }

    [Fact]
    public void ASecondHubDestroysItselfAndTheFirstStays()
    {
        Level l = BuildLevel();
        GameObject second = Go("Audio2");
        Add<AudioController>(second);
        second.SetActive(true);
        // One frame lets the second AudioController start and destroy its own GameObject, which
        // then compares equal to null.
        PlayerLoop.Frame(F);
        Assert.True(second == null);
        Assert.Same(l.audio, AudioController.Instance);
        // Volume changes still reach the surviving hub: 0.5 gives 0.4.
        Delegates.OnVolumeChanged(0.5f);
        Assert.Equal(0.4f, Source(l.audio, "menuSoundtrack").volume, 3);
    }

    GameObject car;
    VehicleController vc;
    Rigidbody body;

    // A car with its engine event; shift points every 0.2 of maxSpeed, the inspector curve keys every 0.1.
    void Car()
    {
        // Clears earlier instances so that Engine refers to this car's event.
        RuntimeManager.Reset();
        RuntimeManager.AddEvent("event:/Engine", "RPM", "TireRolling", "Crash", "MetalScrape", "Load", "Gear");
        car = Go("Car");
        body = Add<Rigidbody>(car);
        // Six gear frames, at 0, 0.2, 0.4, 0.6, 0.8 and 1.0 of maxSpeed.
        vc = Add<VehicleController>(car, "gearFrames", Enumerable.Range(0, 6).Select(i => new Keyframe(i * 0.2f, 0)).ToArray());
        // Ten keys at 0 to 0.9 in steps of 0.1. The key at 0 has the value 0.1, odd keys have 0.9
        // and even keys have 0.5.
        Keyframe[] keys = Enumerable.Range(0, 10).Select(i => new Keyframe(i * 0.1f, i == 0 ? 0.1f : i % 2 == 1 ? 0.9f : 0.5f)).ToArray();
        VehicleAudioController va = Add<VehicleAudioController>(car, "engineSoundPath", "event:/Engine", "engineCurve", new AnimationCurve(keys),
            "crashValues", new[] { 0.5f, 0.7f }, "rpmUpSmooth", 10f, "rpmDownSmooth", 10f);
        // gearValues is non-public, so every gear's start and end are set to 0.1 and 0.9 through
        // reflection.
        foreach (object g in (System.Array)typeof(VehicleAudioController).GetField("gearValues", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(va))
        {
            g.GetType().GetField("start").SetValue(g, 0.1f);
            g.GetType().GetField("end").SetValue(g, 0.9f);
        }
        car.SetActive(true);
    }

    void Drive(float z, float accel, float brake, float seconds)
    {
        // The velocity is set before Move so that the controller reads the new speed during the
        // frames that follow.
        body.velocity = new Vector3(0, 0, z);
        vc.Move(0, accel, brake, 0);
        PlayerLoop.Run(seconds);
    }

    [Fact]
    public void TheEngineIsHeldAtZeroThenFollowsSpeedAlongTheShiftedCurve()
    {
        BuildLevel();
        Car();
        // For the first 1.4 s the engine plays but both RPM and TireRolling stay at zero, even at
        // a speed of 15.
        Drive(15, 1, 0, 1.4f);
        Assert.True(Engine.playing);
        Assert.Equal(0f, P("RPM"));
        Assert.Equal(0f, P("TireRolling"));
        PlayerLoop.Run(1.1f);
        // 0.3 of maxSpeed lies between the keys moved to 0.22 (0.5) and 0.4 (0.9).
        Assert.Equal(0.678f, P("RPM"), 2);
        Assert.Equal(0.278f, P("TireRolling"), 3);
    }

    [Fact]
    public void RpmAndTireRollingFollowBrakingReversingAndDrifting()
    {
        Level l = BuildLevel();
        Car();
        // Runs past the initial hold so that RPM responds at once.
        PlayerLoop.Run(1.6f);
        // Coasting, and braking while moving forward, both give 0.1, the value of the first key.
        Drive(15, 0, 0, 1f);
        Assert.Equal(0.1f, P("RPM"), 3);
        Drive(15, 1, 0, 1f);
        Drive(15, 0, 1, 1f);
        Assert.Equal(0.1f, P("RPM"), 3);
        // Braking while moving backwards is expected to give 0.9. Accelerating in reverse returns
        // RPM to 0.1.
        Drive(-5, 0, 1, 1f);
        Assert.Equal(0.9f, P("RPM"), 3);
        Drive(-5, 1, 0, 1f);
        Assert.Equal(0.1f, P("RPM"), 3);
        // Drifting on its own raises TireRolling into the 0.43 to 0.46 range within a second.
        l.level.isDrifting = true;
        PlayerLoop.Run(1f);
        Assert.InRange(P("TireRolling"), 0.43f, 0.46f);
    }

    [Fact]
    public void AGearUpRampsGearAndTheRoundsEndResetsAndStopsTheEvent()
    {
        Level l = BuildLevel();
        Car();
        l.level.ChangeLevelState(LevelState.Started);
        PlayerLoop.Run(1.6f);
        // A quarter of a second after a gear change, Gear is about halfway between its start of
        // 0.1 and its end of 0.9. Half a second later it reaches 0.9.
        Drive(15, 1, 0, 0.25f);
        Assert.InRange(P("Gear"), 0.45f, 0.55f);
        PlayerLoop.Run(0.5f);
        Assert.Equal(0.9f, P("Gear"), 3);
        l.level.ChangeLevelState(LevelState.Timeout);
        // After a timeout, TryAgain resets Gear to zero within 0.1 s.
        l.level.TryAgain();
        PlayerLoop.Run(0.1f);
        Assert.Equal(0f, P("Gear"));
        PlayerLoop.Run(1.5f);
        Drive(40, 1, 0, 0.25f);
        Assert.InRange(P("Gear"), 0.45f, 0.55f);
        // Finishing the round stops the event and zeroes Gear and RPM. Starting again restarts the
        // event.
        l.level.ChangeLevelState(LevelState.RoundFinished);
        PlayerLoop.Run(0.1f);
        Assert.False(Engine.playing);
        Assert.Equal(0f, P("Gear"));
        Assert.Equal(0f, P("RPM"));
        l.level.ChangeLevelState(LevelState.Started);
        Assert.True(Engine.playing);
        Delegates.OnGamePaused(true);
        Assert.True(Engine.paused);
        Delegates.OnVolumeChanged(0.3f);
        Assert.Equal(0.3f, Engine.volume);
        // After a destroy, the event is released by the end of the next frame.
        Object.Destroy(car);
        PlayerLoop.Frame(F);
        Assert.True(Engine.released);
    }

    /// <summary>
    /// Sends the car a collision with a fresh object on the given layer, at the given relative
    /// speed along x.
    /// </summary>
    void Hit(string message, int layer, float speed)
    {
        GameObject other = Go("Other");
        other.layer = layer;
        car.SendMessage(message, new Collision(other, new Vector3(speed, 0, 0)));
    }

    [Fact]
    public void HardHitsPulseCrashAndScrapingRaisesMetalScrape()
    {
        BuildLevel();
        Car();
        PlayerLoop.Run(1.6f);
        // A car-layer hit at speed 6 pulses Crash to crashValues[0], 0.5. The pulse clears within
        // 0.15 s, and a second hit right after it gives nothing.
        Hit("OnCollisionEnter", Layers.car, 6);
        Assert.Equal(0.5f, P("Crash"));
        PlayerLoop.Run(0.15f);
        Assert.Equal(0f, P("Crash"));
        Hit("OnCollisionEnter", Layers.car, 6);
        Assert.Equal(0f, P("Crash"));
        PlayerLoop.Run(1.3f);
        // A car-layer hit at 4 and a layer-0 hit at 20 stay below the threshold. A layer-0 hit at
        // 40 gives crashValues[1], 0.7.
        Hit("OnCollisionEnter", Layers.car, 4);
        Hit("OnCollisionEnter", 0, 20);
        Assert.Equal(0f, P("Crash"));
        Hit("OnCollisionEnter", 0, 40);
        Assert.Equal(0.7f, P("Crash"));
        PlayerLoop.Run(1.4f);
        Hit("OnCollisionEnter", Layers.offroad, 8);
        // Ninety frames (1.5 s) of steady offroad contact at speed 8 bring MetalScrape close to 1.
        for (int i = 0; i < 90; i++) { Hit("OnCollisionStay", Layers.offroad, 8); PlayerLoop.Frame(F); }
        Assert.InRange(P("MetalScrape"), 0.9f, 1f);
        // While scraping, a car-layer hit at 10 is expected to leave Crash at zero.
        Hit("OnCollisionEnter", Layers.car, 10);
        Assert.Equal(0f, P("Crash"));
        // Leaving the contact zeroes MetalScrape. Later stay messages without a new enter keep it
        // at zero.
        Hit("OnCollisionExit", Layers.offroad, 8);
        Assert.Equal(0f, P("MetalScrape"));
        Hit("OnCollisionStay", Layers.offroad, 8);
        Hit("OnCollisionStay", Layers.offroad, 2);
        Assert.Equal(0f, P("MetalScrape"));
    }
}
