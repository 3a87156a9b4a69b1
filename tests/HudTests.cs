/*
 * Exercises the Horror UI and effect components by building each one as a scene would hold it.
 * Objects are usually made inactive, their serialized fields filled through Set or direct
 * assignment, then activated so each component starts fully wired. Time moves only through
 * EngineLoop.Tick and EngineLoop.Run. Checks sample state between steps, so each elapsed time is
 * picked to fall on one side or the other of an expected event. Helpers build activities whose
 * Animator visible bool the checks read as shown state, a minimal player for the HUD drawers, and
 * labels with a TextMeshPro text under a localizer.
 */
using System.Collections.Generic;
using System.Linq;
using Horror;
using Horror.Activities;
using Horror.Actors;
using Horror.Audio;
using Horror.Behaviours;
using Horror.Behaviours.Interactable;
using Horror.Effects;
using Horror.InputManagement;
using Horror.InputManagement.Controls;
using Horror.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Activities and HUD drawers, effects and audio, built as the scenes hold them.
public class HudTests : EngineTest
{
    /// <summary>
    /// Adds the Animator before the activity. When a log is given, the show and hide events append
    /// "show name" and "hide name", so the order of calls across several activities can be checked.
    /// </summary>
    static AnimatableActivity Activity(string name, List<string> log = null)
    {
        var go = new GameObject(name);
        go.AddComponent<Animator>();
        var activity = go.AddComponent<AnimatableActivity>();
        if (log != null)
        {
            activity.OnShowEvent.AddListener(() => log.Add("show " + name));
            activity.OnHideEvent.AddListener(() => log.Add("hide " + name));
        }
        return activity;
    }

    /// <summary>
    /// Reads the Animator's visible bool, which the checks treat as whether the activity is shown.
    /// </summary>
    static bool Visible(ActivityBase activity) => activity.GetComponent<Animator>().GetBool("visible");

    [Fact]
    public void ActivitiesShowAndHideInGroupsSlidersAndTimedPlayers()
    {
        var log = new List<string>();
        var a = Activity("a", log);
        var b = Activity("b", log);
        // b starts inactive, so the group's Show is seen to activate its object as well as set it
        // visible.
        b.gameObject.SetActive(false);
        var group = new GameObject("group").AddComponent<ActivityGroup>();
        Set(group, "m_Activities", new ActivityBase[] { a, b });
        group.Show();
        Assert.True(Visible(a) && Visible(b) && b.gameObject.activeSelf);
        group.Hide();
        Assert.False(Visible(a) || Visible(b));
        // Events run in array order for both Show and Hide.
        Assert.Equal(new[] { "show a", "show b", "hide a", "hide b" }, log);

        var pages = new[] { Activity("p0"), Activity("p1"), Activity("p2") };
        var back = Activity("back");
        var next = Activity("next");
        var slider = new GameObject("slider").AddComponent<ActivitySlider>();
        Set(slider, "m_Activities", pages);
        Set(slider, "m_BackControl", back);
        Set(slider, "m_NextControl", next);
        // One tick lets the slider set its first view: only the first page, no back control at the
        // start, the next control available.
        EngineLoop.Tick();
        Assert.True(Visible(pages[0]) && !Visible(pages[1]) && !Visible(back) && Visible(next));
        // Three ScrollNext calls from 0 stop at the last index, 2. At the end the next control
        // hides and the back control shows.
        slider.ScrollNext();
        slider.ScrollNext();
        slider.ScrollNext();
        Assert.Equal(2, slider.ScrollIndex);
        Assert.True(Visible(pages[2]) && !Visible(pages[1]) && Visible(back) && !Visible(next));
        // Back on the middle page both controls are shown.
        slider.ScrollBack();
        Assert.True(Visible(pages[1]) && Visible(back) && Visible(next));

        var clips = new[] { Activity("c0"), Activity("c1") };
        var player = new GameObject("player");
        // The player object stays inactive until its clips and m_PlayOnStart are set, so playback
        // begins at the later SetActive(true) with its settings complete.
        player.SetActive(false);
        var activityPlayer = player.AddComponent<ActivityPlayer>();
        Set(activityPlayer, "m_Clips", new[] {
            new ActivityPlayer.ClipInfo { activity = clips[0], delay = 0.5f },
            new ActivityPlayer.ClipInfo { activity = clips[1], delay = 1f } });
        Set(activityPlayer, "m_PlayOnStart", true);
        activityPlayer.medianDelay = 0.25f;
        int played = 0;
        activityPlayer.OnPlayed.AddListener(() => played++);
        player.SetActive(true);
        // Read as clip delays with medianDelay gaps between them, the schedule is c0 from 0 to 0.5
        // s, c1 from 0.75 to 1.75 s and OnPlayed at 2 s. The checks at 0.4, 0.9, 1.9 and 2.1 s
        // fall on either side of those points.
        EngineLoop.Run(0.4f);
        Assert.True(Visible(clips[0]) && !Visible(clips[1]) && activityPlayer.IsPlaying);
        EngineLoop.Run(0.5f);
        Assert.True(!Visible(clips[0]) && Visible(clips[1]));
        EngineLoop.Run(1f);
        Assert.True(!Visible(clips[0]) && !Visible(clips[1]));
        Assert.Equal(0, played);
        EngineLoop.Run(0.2f);
        Assert.Equal(1, played);
        Assert.False(activityPlayer.IsPlaying);

        activityPlayer.Play(); // skipped past its last clip: played once, then stopped
        // From the start, one NextClip shows c1. The next two run past the end, yet played rises
        // by exactly one.
        activityPlayer.NextClip();
        Assert.True(Visible(clips[1]));
        activityPlayer.NextClip();
        activityPlayer.NextClip();
        Assert.Equal(2, played);
        Assert.False(activityPlayer.IsPlaying || Visible(clips[1]));
    }

    [Fact]
    public void BlackscreenFadesToItsTarget()
    {
        var go = new GameObject("blackscreen");
        var group = go.AddComponent<CanvasGroup>();
        group.alpha = 0;
        var blackscreen = go.AddComponent<BlackscreenUI>();
        // Setting Alpha starts a gradual fade of the CanvasGroup. Half a second in it is only part
        // way, by 3 s it equals the target, and the fade back to 0 also completes within 3 s.
        blackscreen.Alpha = 1;
        EngineLoop.Run(0.5f);
        Assert.InRange(group.alpha, 0.05f, 0.95f);
        EngineLoop.Run(2.5f);
        Assert.Equal(1f, group.alpha);
        blackscreen.Alpha = 0;
        EngineLoop.Run(3f);
        Assert.Equal(0f, group.alpha);
    }

    static ActorMotor BuildPlayer()
    {
        // The input object is made before the player, so it already exists when the player
        // activates.
        Add<StandaloneVirtualInput>("input");
        var go = new GameObject("player");
        // The player stays inactive while ActorComponents, the camera pivot and the motor's input
        // and pose settings are assigned, so all are in place when it activates.
        go.SetActive(false);
        go.AddComponent<CharacterController>();
        var parts = go.AddComponent<ActorComponents>();
        parts.Movement = go.AddComponent<CharacterMovementBehaviour>();
        parts.ClimbController = go.AddComponent<CharacterClimbController>();
        parts.Bag = go.AddComponent<Backpack>();
        parts.CameraPivot = new GameObject("camera").transform;
        parts.CameraPivot.SetParent(go.transform, false);
        var input = go.AddComponent<PlayerInput>();
        var motor = go.AddComponent<ActorMotor>();
        motor.InputHandler = input;
        // Both poses get a camera curve flat at 1, the same value at every point of the
        // transition.
        foreach (var pose in new[] { motor.standPoseSettings = ScriptableObject.CreateInstance<PoseSettings>(), motor.crouchPoseSettings = ScriptableObject.CreateInstance<PoseSettings>() })
            pose.cameraTransition = AnimationCurve.Linear(0, 1, 1, 1);
        go.SetActive(true);
        return motor;
    }

    /// <summary>
    /// Makes a drawer on an inactive object with an ActorLinker beside it. The caller fills the
    /// drawer's fields and then activates it.
    /// </summary>
    static T Hud<T>(string name) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        var drawer = go.AddComponent<T>();
        go.AddComponent<ActorLinker>();
        return drawer;
    }

    /// <summary>
    /// The TextMeshProUGUI is added before the localizer, and the localizer's Text later reads that
    /// text.
    /// </summary>
    static TMPLocalizer Label(string name)
    {
        var go = new GameObject(name);
        go.AddComponent<TextMeshProUGUI>();
        return go.AddComponent<TMPLocalizer>();
    }

    [Fact]
    public void PoseAndBackpackDrawersFollowThePlayer()
    {
        var motor = BuildPlayer();
        var pose = Hud<ActorPoseDrawer>("pose");
        pose.icon = new GameObject("icon").AddComponent<Image>();
        var item = Hud<ActorBackpackActiveItemDrawer>("item");
        item.previousItemIcon = new GameObject("previous").AddComponent<Image>();
        item.currentItemIcon = new GameObject("current").AddComponent<Image>();
        item.nameLocalizedField = Label("name");
        pose.gameObject.SetActive(true);
        item.gameObject.SetActive(true);
        // Before any input the pose icon shows the standing sprite, and the empty backpack leaves
        // Contains false.
        EngineLoop.Tick();
        Assert.Equal("standing", pose.icon.sprite.name);
        Assert.False(item.Animator.GetBool("Contains"));

        // Holding LeftControl for 0.1 s switches the pose to crouching. SetTarget(null) then
        // clears the icon rather than leaving the last sprite.
        Input.SetKey(KeyCode.LeftControl, true);
        EngineLoop.Run(0.1f);
        Assert.Equal("crouching", pose.icon.sprite.name);
        Input.SetKey(KeyCode.LeftControl, false);
        EngineLoop.Tick();
        pose.SetTarget(null);
        Assert.Null(pose.icon.sprite);

        // Adding the key item fills the current icon at full alpha, writes the localized name and
        // sets both Contains and Changed. Removing it moves the sprite to the previous icon and
        // hides the current one with alpha 0.
        motor.ActorComponents.Bag.Add(GameItemResourcePackage.Package.GetElementByGuid("item-key"));
        Assert.Equal("key", item.currentItemIcon.sprite.name);
        Assert.Equal(1f, item.currentItemIcon.color.a);
        Assert.Equal("Key", ((TMPLocalizer)item.nameLocalizedField).Text.text);
        Assert.True(item.Animator.GetBool("Contains") && item.Animator.GetBool("Changed"));
        motor.ActorComponents.Bag.RemoveActiveItem();
        Assert.Equal("key", item.previousItemIcon.sprite.name);
        Assert.Null(item.currentItemIcon.sprite);
        Assert.Equal(0f, item.currentItemIcon.color.a);
        Assert.False(item.Animator.GetBool("Contains"));
    }

    [Fact]
    public void ChargeLockerDrawerFollowsItsTimer()
    {
        var timer = Add<ChargeLockerTimer>("locker");
        // Fill shows time left over a 2 s interval: 0.5 s gives 1 - 0.5 / 2 = 0.75. The second
        // spent with the timer object inactive is not counted, so fill stays at 0.75. After
        // reactivation 1 s more gives 0.25, and 0.6 s beyond that ends the run near 0 with one
        // stop event.
        timer.interval = 2;
        var go = new GameObject("charge");
        go.SetActive(false);
        var drawer = go.AddComponent<ChargeLockerUIDrawer>();
        var image = go.AddComponent<Image>();
        Set(drawer, "timer", timer);
        Set(drawer, "m_Image", image);
        go.SetActive(true);
        int stops = 0;
        timer.OnStopEvent.AddListener(_ => stops++);
        timer.StartTimer();
        EngineLoop.Run(0.5f);
        Assert.InRange(image.fillAmount, 0.74f, 0.76f);
        timer.gameObject.SetActive(false);
        EngineLoop.Run(1f);
        Assert.InRange(image.fillAmount, 0.74f, 0.76f);
        timer.gameObject.SetActive(true);
        EngineLoop.Run(1f);
        Assert.InRange(image.fillAmount, 0.24f, 0.26f);
        EngineLoop.Run(0.6f);
        Assert.InRange(image.fillAmount, -0.01f, 0f);
        Assert.Equal(1, stops);
        Assert.False(timer.IsRunning);

        // With a zero interval StartTimer ends on the next tick and raises a second stop.
        timer.interval = 0;
        timer.StartTimer();
        EngineLoop.Tick();
        Assert.Equal(2, stops);
        Assert.False(timer.IsRunning);
    }

    [Fact]
    public void ChargeDischargesToEmptyOnceAndSwitcherStartsSilently()
    {
        var go = new GameObject("lamp");
        go.SetActive(false);
        var charge = go.AddComponent<ChargeBehaviour>();
        // m_StartState true is set while the object is inactive, and the listeners are added after
        // activation, so the start state adds no log entry.
        Set(charge, "m_MaxCharge", 3);
        var switcher = go.AddComponent<Switcher>();
        Set(switcher, "m_StartState", true);
        go.SetActive(true);
        var log = new List<string>();
        charge.OnChargeChangedEvent.AddListener(() => log.Add("changed " + charge.Charge));
        charge.OnDischargeEvent.AddListener(() => log.Add("discharge"));
        charge.OnFullDischargedEvent.AddListener(() => log.Add("empty"));
        switcher.OnChanged.AddListener(state => log.Add("switch " + state));
        EngineLoop.Tick();
        Assert.Equal(3, charge.Charge);
        Assert.True(switcher.State);

        // Trace with max 3: Discharge(2) goes from 3 to 1 (changed, discharge). The next
        // Discharge(2) clamps at 0 and raises empty instead of discharge. Discharge(1) at 0 raises
        // only discharge, and ResetCharge refills to 3. Turn flips true to false, and TurnOff on a
        // switch already off still raises OnChanged.
        charge.Discharge(2);
        charge.Discharge(2);
        charge.Discharge(1);
        charge.ResetCharge();
        switcher.Turn();
        switcher.TurnOff();
        Assert.Equal(new[] { "changed 1", "discharge", "changed 0", "empty", "discharge", "changed 3", "switch False", "switch False" }, log);
    }

    [Fact]
    public void TipsToggleAndQualityActivatorFollowTheSettings()
    {
        // TipsEnabled and GraphicsQuality are shared account settings, so the quality level is
        // recorded and both are set back at the end for later tests.
        var tips = GameVars.UserAccount.TipsEnabled;
        tips.Value = true;
        var hint = Add<TipsActivator>("hint");
        var controller = new GameObject("tips").AddComponent<ModernTipsUIController>();
        var status = Label("status");
        Set(controller, "_statusTextLocalizer", status);

        var quality = GameVars.UserAccount.GameSettings.GraphicsQuality;
        int level = quality.Value;
        var top = Add<QualitySettingsActivator>("top");
        top.target = new GameObject("rain");
        var middle = Add<QualitySettingsActivator>("middle");
        // top keeps the default weight and middle has 0.5. At the highest level both targets are
        // active, one level lower only middle's is, and at level 0 neither is.
        middle.qualityWeight = 0.5f;
        middle.target = new GameObject("fog");
        quality.Value = QualitySettings.names.Length - 1;
        EngineLoop.Tick();
        Assert.Equal("On", status.Text.text);
        Assert.True(hint.gameObject.activeSelf);
        Assert.True(top.target.activeSelf && middle.target.activeSelf);

        // SwitchStatus flips the shared setting, and the status label and the hint follow each
        // flip.
        controller.SwitchStatus();
        Assert.False(tips.Value);
        Assert.Equal("Off", status.Text.text);
        Assert.False(hint.gameObject.activeSelf);
        controller.SwitchStatus();
        Assert.True(tips.Value && hint.gameObject.activeSelf);
        Assert.Equal("On", status.Text.text);

        quality.Value = QualitySettings.names.Length - 2;
        Assert.True(!top.target.activeSelf && middle.target.activeSelf);
        quality.Value = 0;
        Assert.True(!top.target.activeSelf && !middle.target.activeSelf);

        // Once top and the controller are destroyed, setting changes no longer reach them: top's
        // target stays off at the highest quality and the label keeps On while tips are off,
        // whereas middle still reacts.
        Object.Destroy(top.gameObject);
        Object.Destroy(controller.gameObject);
        EngineLoop.Tick();
        quality.Value = QualitySettings.names.Length - 1;
        tips.Value = false;
        Assert.True(!top.target.activeSelf && middle.target.activeSelf);
        Assert.Equal("On", status.Text.text);
        tips.Value = true;
        quality.Value = level;
    }

    [Fact]
    public void FlickerReactsToDistanceAndTheLensFlareFollows()
    {
        var lamp = new GameObject("lamp");
        lamp.SetActive(false);
        // A 4-unit trigger sphere. FlickerReaction counts only colliders in layer 8, the single
        // bit of its mask.
        var zone = lamp.AddComponent<SphereCollider>();
        zone.radius = 4;
        zone.isTrigger = true;
        var flare = lamp.AddComponent<LensFlare>();
        var flicker = lamp.AddComponent<LensFlareFlicker>();
        flicker.template = ScriptableObject.CreateInstance<LensFlareFlickerTemplate>();
        // The brightness curve is flat at 1 and the transparent curve flat at 0, so only intensity
        // moves the flare.
        flicker.template.brightnessCurve = AnimationCurve.Linear(0, 1, 1, 1);
        flicker.template.transparentCurve = AnimationCurve.Linear(0, 0, 1, 0);
        var reaction = lamp.AddComponent<FlickerReaction>();
        reaction.layerMask = 1 << 8;
        lamp.SetActive(true);

        // The stranger is within the radius but in layer 9, so intensity stays 0 and brightness 1.
        var stranger = Add<CharacterController>("stranger", new Vector3(1, 0, 0));
        stranger.gameObject.layer = 9;
        EngineLoop.Run(0.2f);
        Assert.Equal(0f, flicker.Intensity);
        Assert.Equal(1f, flare.brightness);

        var player = Add<CharacterController>("player", new Vector3(0, 0, 3));
        player.gameObject.layer = 8;
        EngineLoop.Run(0.1f);
        // Intensity falls off linearly with distance: 3 of 4 units gives 1 - 3 / 4 = 0.25, 1 unit
        // gives 0.75, and brightness then reads 1 + 0.75 = 1.75.
        Assert.Equal(0.25f, flicker.Intensity, 3);
        player.transform.position = new Vector3(0, 0, 1);
        EngineLoop.Run(0.5f);
        Assert.Equal(0.75f, flicker.Intensity, 3);
        Assert.Equal(1.75f, flare.brightness, 2);

        // Moving out to 10 units drops intensity to 0 and brightness back to 1.
        player.transform.position = new Vector3(0, 0, 10);
        EngineLoop.Run(0.5f);
        Assert.Equal(0f, flicker.Intensity);
        Assert.Equal(1f, flare.brightness, 2);

        player.transform.position = new Vector3(0, 0, 1);
        EngineLoop.Run(0.1f);
        // Destroying the player while it is inside the zone also returns intensity to 0.
        Object.Destroy(player.gameObject);
        EngineLoop.Run(0.1f);
        Assert.Equal(0f, flicker.Intensity);
    }

    [Fact]
    public void AudioManagerSelectsSnapshotsAndSetsMasterVolumeInDecibels()
    {
        var manager = AudioManager.Instance;
        var mixer = manager.AudioMixer;
        var menu = manager.SnapshotBinds[0].Snapshot;
        var game = manager.SnapshotBinds[1].Snapshot;
        // SelectMode gives the chosen mode's snapshot full weight and the other none.
        manager.SelectMode(AudioMode.Game);
        Assert.Equal(1f, mixer.GetSnapshotWeight(game));
        Assert.Equal(0f, mixer.GetSnapshotWeight(menu));
        manager.SelectMode(AudioMode.Menu);
        Assert.Equal(0f, mixer.GetSnapshotWeight(game));
        Assert.Equal(1f, mixer.GetSnapshotWeight(menu));

        // The volume is written in decibels as 20 × log10 of the linear value: 0.5 gives -6.02 dB.
        // 0 would give minus infinity and is written as -80 dB instead.
        manager.SetMasterVolume(0.5f);
        Assert.True(mixer.GetFloat("MasterVolume", out float db));
        Assert.Equal(-6.02f, db, 2);
        manager.SetMasterVolume(0f);
        mixer.GetFloat("MasterVolume", out db);
        Assert.Equal(-80f, db);
    }

    [Fact]
    public void BillboardGifAnimatorAndCameraPitcherFollowTheFrames()
    {
        var camera = Add<Camera>("camera", new Vector3(0, 1, -5));
        camera.tag = "MainCamera";
        camera.transform.rotation = Quaternion.Euler(20, 40, 0);
        // This pitcher's curve is flat at 0.5, so the camera's local y becomes 0.5 in place of its
        // starting 1 and stays there over time.
        camera.gameObject.AddComponent<CameraPitcher>().settings = new PitchSettings { acceleration = 1, pitch = AnimationCurve.Linear(0, 0.5f, 1, 0.5f) };
        var sign = Add<Billboard>("sign", new Vector3(3, 0, 3));
        EngineLoop.Tick();
        // The billboard takes on the camera's own rotation rather than turning toward its
        // position.
        Assert.True(Quaternion.Angle(camera.transform.rotation, sign.transform.rotation) < 0.1f);
        Assert.Equal(0.5f, camera.transform.localPosition.y, 3);
        EngineLoop.Run(0.5f);
        Assert.Equal(0.5f, camera.transform.localPosition.y, 3);
        var pitched = Add<CameraPitcher>("pitched", Vector3.up);
        // With a curve from 0 to 100 that returns its input and acceleration 1, local y equals
        // Time.time after the tick.
        pitched.settings = new PitchSettings { acceleration = 1, pitch = AnimationCurve.Linear(0, 0, 100, 100) };
        EngineLoop.Tick(0.1f);
        Assert.Equal(Time.time, pitched.transform.localPosition.y, 3);

        var gif = Add<GIFAnimator>("gif");
        var texture = new Texture2D(1, 1);
        // Three sprites cut from one 1×1 texture; IndexOf tells them apart by reference.
        gif.sprites = new[] { 0, 1, 2 }.Select(_ => Sprite.Create(texture, new Rect(0, 0, 1, 1), Vector2.zero)).ToArray();
        gif.frequence = 0.1f;
        var shown = new List<int>();
        // Records each change of the shown sprite over 80 ticks. The first reading is -1 because
        // no sprite is set yet, and the cycle then starts at index 1 and repeats 1, 2, 0.
        for (int frame = 0; frame < 80; frame++)
        {
            EngineLoop.Tick();
            int index = System.Array.IndexOf(gif.sprites, gif.SpriteRenderer.sprite);
            if (shown.Count == 0 || shown[shown.Count - 1] != index)
                shown.Add(index);
        }
        Assert.Equal(new[] { -1, 1, 2, 0, 1, 2, 0, 1, 2 }, shown.GetRange(0, 9));
    }

    [Fact]
    public void FpsAndVersionLabelsShowTheirReadings()
    {
        var fpsText = Add<Text>("fps");
        var fps = fpsText.gameObject.AddComponent<DebugFPS>();
        Set(fps, "uiOutput", fpsText);
        var versionText = Add<TextMeshProUGUI>("version");
        Set(versionText.gameObject.AddComponent<AppVersionUIDrawer>(), "_versionText", versionText);
        // With Time.timeScale at 0 the label still reads 16.7 ms, that is 1000 / 60, so the
        // reading does not depend on scaled time.
        Time.timeScale = 0f;
        EngineLoop.Run(5f);
        Assert.Equal("16.7 ms (60 fps)", fpsText.text);
        // The version label puts a smaller V before the application version.
        Assert.Equal("<size=80%>V</size> " + Application.version, versionText.text);
    }
}
