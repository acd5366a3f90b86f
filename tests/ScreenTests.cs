/*
 * Each test drives the game with GameTest's Run commands (press, release, click, load, quit,
 * frames) and Frames steps, then checks menus, HUD widgets, the time controller, audio and scene
 * effects through their Main singletons or the first object of a type. Printed captures what a run
 * writes, so sound and music calls are checked by their logged lines, such as those starting with
 * [sound] or [music]. Game.Start restarts the game, which the options tests use to show that saved
 * settings come back. Press wraps one press and release with a frame after each, and the squash
 * test registers an animation event once per process and counts it with SquashWatch.
 */
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// Options, HUD, time, sound and looks, and the rules under them.
public class ScreenTests : GameTest
{
    /// <summary>
    /// Indexing [0] throws IndexOutOfRangeException when none is found, so the type must exist in
    /// the current scene.
    /// </summary>
    static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>()[0];

    static void Press(string button)
    {
        // A frame after the press and another after the release, so each is handled before the
        // next step.
        Run("press " + button, "frames 1", "release " + button, "frames 1");
    }

    // Counts the landing squashes (Unity keeps this event in the squash clip).
    class SquashWatch : MonoBehaviour
    {
        public int count;
        /// <summary>
        /// Called by name through the LandingSquash animation event registered in the squash test.
        /// </summary>
        void squashed() => count++;
    }
    /// <summary>
    /// Static, so RegisterEvent runs only once however many times the test is run in a process.
    /// </summary>
    static bool squashRegistered;

    [Fact]
    public void PauseStopsTheGameAndTheOptionsMenuSetsScreenAndVolumes()
    {
        // Vsync off and 1920 x 1080 fullscreen before the menu opens, so the toggle and the clicks
        // below start from known values.
        QualitySettings.vSyncCount = 0;
        Screen.SetResolution(1920, 1080, true);
        Frames(60);
        Press("Pause");
        Assert.True(Pause.Main.paused && Pause.Main.pauseText.enabled && OptionsGUI.Main.container.activeSelf);
        // Pausing stops game time.
        Assert.Equal(0, Time.timeScale);
        Assert.False(OptionsGUI.Main.vSyncToggle.isOn);
        // The clicks run inside Printed, so the Pop played by the sound slider at 0.5 on the UISFX
        // bus is captured.
        string heard = Printed(() => Run("click sound 0.5", "click vsync", "click resolution 1", "click fullscreen off"));
        Assert.Contains("[sound] Pop volume 0.5 bus UISFX", heard);
        Assert.Equal(1, QualitySettings.vSyncCount);
        // Resolution entry 1 is 1366 x 768 in the list checked by the resolution test.
        Assert.Equal((1366, 768, FullScreenMode.Windowed), (Screen.width, Screen.height, Screen.fullScreenMode));
        Press("Pause");
        // Unpausing restores time at once, but the menu stays up a while and is gone within 20
        // frames.
        Assert.Equal(1, Time.timeScale);
        Assert.True(OptionsGUI.Main.container.activeSelf);
        Frames(20);
        Assert.False(Pause.Main.paused || Pause.Main.pauseText.enabled || OptionsGUI.Main.container.activeSelf);
    }

    [Fact]
    public void OptionsAreSavedOnCloseAndOnQuitAndLoadedAtTheNextStart()
    {
        Run("click sound 0.5", "click music 0.25", "click vsync on", "click fullscreen off", "click close");
        // Changed after the close saved them, so the restart must reload the saved values rather
        // than keep these.
        QualitySettings.vSyncCount = 0;
        Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
        Game.Start(2);
        Assert.Equal((0.5f, 0.25f), (OptionsGUI.Main.soundSlider.value, OptionsGUI.Main.musicSlider.value));
        Assert.Equal((1, FullScreenMode.Windowed), (QualitySettings.vSyncCount, Screen.fullScreenMode));
        // Quitting saves without the menu being closed.
        Run("click sound 0.75", "quit");
        Game.Start(2);
        Assert.Equal(0.75f, OptionsGUI.Main.soundSlider.value);
    }

    [Fact]
    public void ResolutionListOffersEachSizeAtTheCurrentRateWithoutTheRateInItsLabel()
    {
        ResolutionDropdownList list = OptionsGUI.Main.resolutionDropdown;
        // Labels are trimmed before comparing; each size appears once, with no refresh rate.
        Assert.Equal(new[] { "1280 x 720", "1366 x 768", "1600 x 900", "1920 x 1080" }, list.options.Select(o => o.text.Trim()));
        Assert.Equal(4, OptionsGUI.Main.availableResolutions.Count);
        // The current mode (1920 x 1080 @ 60) is the one shown.
        Assert.Equal(3, list.value);
    }

    [Fact]
    public void HudShowsTicksChargeMetersVersionSaveSymbolAndMessage()
    {
        PlayerStats stats = Find<PlayerStats>();
        // A hit of 1 leaves 4 of 5 health; stamina is set to 2.
        Crumb.Main.takeHit(1, 0, Crumb.Main.transform.position);
        Crumb.Main.stats.stamina.min = 2;
        PlayerController pc = PlayerController.Main;
        // Charges as min / max: 0.5 / 1, 0.25 / 1 and 3 / 6, all read back as fill amounts below.
        pc.rocket.valueRange.Value = new FloatRange(0.5f, 1);
        pc.stoneToss.valueRange.Value = new FloatRange(0.25f, 1);
        pc.burstGun.valueRange.Value = new FloatRange(3, 6);
        // In the air, so landing does not refill the jumps.
        Crumb.Main.transform.position = new Vector3(0, 150);
        // 1 extra jump left out of 3.
        Crumb.Main.extraJumps = new IntRange(1, 3);
        Frames(1);
        ExtraJumpsGUI jumps = Find<ExtraJumpsGUI>();
        // Three ticks for max 3, the fourth hidden.
        Assert.Equal(new[] { true, true, true, false }, jumps.jumpTicks.Take(4).Select(t => t.gameObject.activeSelf));
        // Only the first tick, the one jump left, is yellow.
        Assert.Equal(new[] { true, false }, jumps.jumpTicks.Take(2).Select(t => t.color == Color.yellow));
        Frames(60);
        // 4 red ticks for 4 health.
        Assert.Equal(new[] { true, true, true, true, false }, stats.healthTicks.Take(5).Select(t => t.color == Color.red));
        // 2 white ticks for 2 stamina.
        Assert.Equal(new[] { true, true, false }, stats.staminaTicks.Take(3).Select(t => t.color == Color.white));
        // 0.5 / 1, 0.25 / 1 and 3 / 6 give 0.5, 0.25 and 0.5.
        Assert.Equal((0.5f, 0.25f, 0.5f), (Find<RocketGUI>().chargeImage.fillAmount, Find<StoneTossGUI>().chargeImage.fillAmount, Find<BurstGunGUI>().chargeImage.fillAmount));
        Assert.Equal("v. 1.0.0", Find<VersionGUI>().text.text);

        // Saving spins the symbol full and back to empty in 1 s.
        Image symbol = SaveLoadSymbol.Main.image;
        Run("click close");
        Frames(15);
        // 15 frames is a quarter of the spin, halfway to full.
        Assert.InRange(symbol.fillAmount, 0.4f, 0.6f);
        Frames(60);
        // 75 frames in all: the spin is over and the symbol is empty.
        Assert.Equal(0, symbol.fillAmount);

        // A message fades in over 1 s, stays 1 s and fades out.
        Message.Main.set("Hello", new Vector2(10, 20));
        Frames(30);
        Assert.Equal("Hello", Message.Main.text.text);
        // 30 frames is half the 1 s fade-in.
        Assert.InRange(Message.Main.back.color.a, 0.4f, 0.6f);
        Frames(60);
        // 90 frames in all: fully in.
        Assert.True(Message.Main.back.color.a >= 1);
        Frames(110);
        // 200 frames in all, past the 3 s of fade-in, stay and fade-out.
        Assert.True(Message.Main.text.color.a <= 0);
    }

    [Fact]
    public void PlayerStatsTicksFollowMaxAndMinAndFlashOnGain()
    {
        PlayerStats stats = Find<PlayerStats>();
        // Counts the flash effects, which sit under the stats object with names starting with
        // name.
        int effects(string name) => stats.GetComponentsInChildren<Transform>().Count(t => t.name.StartsWith(name));
        Crumb.Main.stats.health = new IntRange(3, 7);
        Crumb.Main.stats.stamina = new IntRange(1, 4);
        Frames(1);
        Assert.Equal(7, stats.healthTicks.Count(t => t.gameObject.activeSelf));
        // 7 slots shown for max 7, 3 of them filled red.
        Assert.Equal(3, stats.healthTicks.Count(t => t.gameObject.activeSelf && t.color == Color.red));
        Assert.Equal(4, stats.staminaTicks.Count(t => t.gameObject.activeSelf));
        // Bar ends: 14 a tick, at least 6 ticks.
        Assert.Equal((-98f, 84f), (stats.healthCrossEnd.localPosition.x, stats.staminaCrossEnd.localPosition.x));
        int health = effects("HealthUp"), stamina = effects("StaminaUp");
        // Filling a shown tick flashes it.
        Crumb.Main.stats.health.min = 4;
        Frames(1);
        Assert.Equal(health + 1, effects("HealthUp"));
        // A new filled slot flashes for stamina only.
        Crumb.Main.stats.health = new IntRange(8, 8);
        Crumb.Main.stats.stamina = new IntRange(5, 5);
        Frames(1);
        Assert.Equal((health + 4, stamina + 4), (effects("HealthUp"), effects("StaminaUp")));
    }

    [Fact]
    public void TimeSlowsFreezesOnHitAndTheRunTimerSkipsPauses()
    {
        float start = TimeController.Main.timeSinceStart;
        Frames(60);
        // 60 frames make one second of run time.
        Assert.Equal(start + 1, TimeController.Main.timeSinceStart, 2);
        Crumb.Main.takeHit(1, 0, Crumb.Main.transform.position);
        // A hit freezes time at once; within 8 frames it runs again.
        Assert.Equal(0, Time.timeScale);
        Frames(8);
        Assert.Equal(1, Time.timeScale);

        // Half speed for a short while; 63 frames later the scale is back to 1.
        TimeController.Main.setTimeScale(0.5f, 1);
        Frames(3);
        Assert.Equal(0.5f, Time.timeScale);
        Frames(60);
        Assert.Equal(1, Time.timeScale);

        // Pausing mid slow motion: its end must not unpause the game, and the timer stands still.
        TimeController.Main.setTimeScale(0.25f, 0.5f);
        Frames(3);
        Press("Pause");
        float paused = TimeController.Main.timeSinceStart;
        Frames(60);
        // The slow motion ends during the pause, yet the scale stays at 0.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(paused, TimeController.Main.timeSinceStart);
        Press("Pause");
        Assert.Equal(1, Time.timeScale);
        // The run time in the status leaves out the paused frames.
        Assert.EndsWith("time 0:01", Game.Status());
    }

    [Fact]
    public void DisplayTimeShowsWholeMinutesAndSeconds()
    {
        // Seconds are cut, not rounded: 59.6 gives 0:59, not 1:00.
        Assert.Equal("0:59", TimeController.DisplayTime(59.6f));
        Assert.Equal("1:59", TimeController.DisplayTime(119.7f));
        // Seconds are padded to two digits.
        Assert.Equal("2:05", TimeController.DisplayTime(125.4f));
    }

    [Fact]
    public void SoundFadesInPlaysMusicSwitchesListenerAndPausesEffects()
    {
        // The restart starts the Music playlist and both volumes begin near half.
        Assert.Contains("[music] playlist Music", Printed(() => Game.Start(32)));
        Assert.InRange(MasterAudio.MasterVolumeLevel, 0.4f, 0.6f);
        Assert.InRange(MasterAudio.PlaylistMasterVolume, 0.4f, 0.6f);
        Frames(30);
        // 30 frames bring both volumes up to 1.
        Assert.Equal((1f, 1f), (MasterAudio.MasterVolumeLevel, MasterAudio.PlaylistMasterVolume));

        AudioListener camera = Find<CameraAudio>().audioListener;
        // Only one listener is on: the player's, so the camera's is off.
        Assert.False(camera.enabled);
        Crumb.Main.audioListener.enabled = false;
        Frames(1);
        // With the player's listener off, the camera's takes over on the next frame.
        Assert.True(camera.enabled);
        Crumb.Main.audioListener.enabled = true;

        // Paused: effects (SFX bus) and the enemies' flapping stop, menu sounds (UISFX) play.
        Press("Pause");
        string heard = Printed(() => { Crumb.Main.takeHit(1, 0, Crumb.Main.transform.position); Run("click sound 1"); });
        // Paused, the hit's PlayerHit on the SFX bus is not heard, while the slider's Pop is.
        Assert.DoesNotContain("PlayerHit", heard);
        Assert.Contains("Pop", heard);
        Press("Pause");
        // 70 frames wait out the invulnerability from the hit taken during the pause, so the next
        // hit lands and plays.
        Frames(70);
        Assert.Contains("PlayerHit", Printed(() => Crumb.Main.takeHit(1, 0, Crumb.Main.transform.position)));
        Run("load Level1", "frames 40");
        AudioSource flap = Find<Enemy>().flapAS;
        Assert.True(flap.isPlaying);
        Press("Pause");
        // Pausing stops the enemy's flapping sound, and unpausing plays it again.
        Assert.False(flap.isPlaying);
        Press("Pause");
        Assert.True(flap.isPlaying);
    }

    [Fact]
    public void ANewRunFromHomeStartsTheMusicButAFallHomeKeepsWhatPlays()
    {
        Frames(1);
        MasterAudio.StartPlaylist("Victory");
        LoopController.Main.falling = true;
        // Falling home with Victory playing: no music call at all.
        Assert.DoesNotContain("[music]", Printed(() => Run("load Home", "frames 1")));
        // The first load cleared falling, so this is a new run and Music starts.
        Assert.Contains("[music] playlist Music", Printed(() => Run("load Home", "frames 1")));
    }

    [Fact]
    public void HomeLooksGlintFlickerMirrorAndSpin()
    {
        _2dxFX_Shiny_Reflect glint = Find<BackgroundGlint>().shinyReflect;
        FireplaceLight fire = Find<FireplaceLight>();
        Frames(1);
        float light = glint.Light, alpha = fire.lights.color.a;
        Frames(30);
        // The glint's Light rises by 0.5 over 30 frames.
        Assert.Equal(light + 0.5f, glint.Light, 3);
        // Shadows follow the lights' alpha exactly.
        Assert.Equal(fire.lights.color.a, fire.shadows.color.a);
        Assert.InRange(fire.lights.color.a, 0.5f, 1);
        Assert.NotEqual(alpha, fire.lights.color.a);

        Sprite pose = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        Crumb.Main.sR.sprite = pose;
        Frames(1);
        // The reflection shows the very sprite the player has, a frame later.
        Assert.Same(pose, Find<Reflection>().sR.sprite);

        // Up arrow spins the wheel past Unity's default 7 rad/s cap.
        Rigidbody wheel = Find<ExampleWheelController>().GetComponent<Rigidbody>();
        Input.SetKey(KeyCode.UpArrow, true);
        Frames(60);
        Input.SetKey(KeyCode.UpArrow, false);
        Assert.True(wheel.angularVelocity.x < -7);
        // The wheel has turned as well as spun.
        Assert.NotEqual(Quaternion.identity, wheel.transform.rotation);
    }

    [Fact]
    public void LevelLooksWallSidesSunbeamCometFireSquashAndDeath()
    {
        if (!squashRegistered)
            Animator.RegisterEvent("LandingSquash", 0, "squashed");
        squashRegistered = true;
        // Added to the squash object, so the LandingSquash event reaches SquashWatch.
        SquashWatch squash = Crumb.Main.playerStretchAndSquash.gameObject.AddComponent<SquashWatch>();
        Crumb crumb = Crumb.Main;
        FireplaceLight fire = Find<FireplaceLight>();
        // Loading Level1 destroys Home's objects except the kept ones.
        Run("load Level1", "frames 40");
        // No hits (their freezes would stall the fades).
        Crumb.Main.stats.invincible = true;
        // Kept objects outlive the scene, the scene's own do not.
        Assert.True(crumb && Crumb.Main == crumb);
        // Home's fire was destroyed, and Unity's bool conversion gives false for a destroyed
        // object.
        Assert.False(fire);

        WallSides wall = Find<WallSides>();
        SpriteRenderer side = wall.sides[0];
        // Hidden until setDisplay(true).
        Assert.False(side.enabled);
        wall.setDisplay(true);
        // The side is moved 100 below the wall before the frame that shows it.
        side.transform.position = wall.transform.position + new Vector3(0, -100);
        Frames(1);
        Assert.True(side.enabled);
        Assert.Equal(ColorPrefabs.Main.badWallSide, side.color);

        Sunbeam beam = Find<Sunbeam>();
        Assert.Equal(new Color(1, 1, 1, 0.5f), beam.beams[0].color);
        // High in the beam, so the fall stays inside it.
        Crumb.Main.transform.position = beam.transform.position + new Vector3(0, 450);
        Crumb.Main.rB.velocity = Vector2.zero;
        Frames(65);
        // 65 frames in the beam turn it yellowish.
        Assert.Equal(new Color(1, 1, 0.75f, 0.5f), beam.beams[0].color);
        squash.count = 0;
        // Out of the beam, back to the ground.
        Crumb.Main.transform.position = new Vector3(-128, 64);
        Frames(70);
        // 70 frames away turn the beam back to white.
        Assert.Equal(new Color(1, 1, 1, 0.5f), beam.beams[0].color);
        // The fall back to the ground ended in a squash.
        Assert.NotEqual(0, squash.count);

        // Two seconds of fast falling make a chunk dangerous, at full fire (out past the walls,
        // where nothing stops it).
        Chunk chunk = PoolController.SpawnRandom("FastChunk", new Vector2(-800, 3000)).GetComponent<Chunk>();
        chunk.setDangerous(true);
        chunk.maxMagnitude = 400;
        chunk.rB.drag = 0;
        chunk.rB.velocity = new Vector2(0, -200);
        Frames(60);
        // After 60 frames (1 s) the inner fire is partway up and the outer one is still off.
        Assert.InRange(chunk.cometFire.innerPS.emission.rateOverTime.constant, 100, 156);
        Assert.Equal(0, chunk.cometFire.outerPS.emission.rateOverTime.constant);
        Frames(65);
        // After 125 frames (over 2 s), both are at full rate and the trails are on.
        Assert.Equal(256, chunk.cometFire.innerPS.emission.rateOverTime.constant);
        Assert.Equal(512, chunk.cometFire.outerPS.emission.rateOverTime.constant);
        Assert.True(chunk.cometFire.innerPS.trails.enabled);

        // A killed enemy is removed at the end of its death animation.
        Enemy enemy = Find<Enemy>();
        enemy.die();
        Frames(20);
        // 20 frames in, the enemy still exists and its animator still runs.
        Assert.True(enemy && enemy.anim.enabled);
        Frames(20);
        // 40 frames in, it is gone.
        Assert.False(enemy);
    }
}
