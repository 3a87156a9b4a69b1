/*
 * Exercises game startup, the in-game settings screen and the language switcher through real
 * engine components. Every test shares the static GameVars account, which the constructor and
 * Dispose reset to defaults. Every Unity log message is collected into a list so assertions can
 * look for expected lines. Boot clears GameInitializer's private static flag by reflection before
 * invoking RuntimeInitializer.ConfigureBefore and running the engine loop, so startup can run
 * again in the same process. The helper methods build sliders and screens under a menu object
 * before that object is activated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Horror;
using Horror.Audio;
using Horror.Behaviours.Interactable;
using Horror.Monsters;
using Horror.NoteSystem;
using Horror.Screens;
using Horror.Settings;
using Horror.UI;
using GooglePlayGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityExtensions.Localization;
using UnityExtensions.Serialization;
using Xunit;

public class StartTests : EngineTest, IDisposable
{
    /// <summary>
    /// Filled from Application.logMessageReceived; the startup test searches it for the IAP restore
    /// and initializer messages.
    /// </summary>
    readonly List<string> log = new List<string>();

    // The game's account is static: these tests start from its defaults and leave them behind.
    public StartTests()
    {
        ResetAccount();
        Application.logMessageReceived += OnLog;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        ResetAccount();
    }

    /// <summary>
    /// Serializes a new Account and deserializes it into the existing GameVars.UserAccount
    /// instance, so that instance's values return to their defaults.
    /// </summary>
    static void ResetAccount() => GameVars.UserAccount.Deserialize(SerializationContainer.Serialize(new Account()));

    /// <summary>
    /// Paired with the unsubscribe in Dispose; without that, handlers from earlier test instances
    /// would keep adding to their own stale lists.
    /// </summary>
    void OnLog(string message, string stackTrace, LogType type) => log.Add(message);

    // As Unity does: RuntimeInitializer.ConfigureBefore, then frames. GameInitializer's static
    // m_Initialized is cleared first, since an earlier test of this process may have booted.
    static void Boot()
    {
        typeof(GameInitializer).GetField("m_Initialized", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        typeof(RuntimeInitializer).GetMethod("ConfigureBefore", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
        EngineLoop.Run(0.1f);
    }

    [Fact]
    public void StartLoadsAccountAppliesSettingsRegistersServicesAndRunsOnce()
    {
        // The account is saved to PersistentStorage before Boot so startup has non-default
        // settings to load. The asserts then check each one was applied; for example, volume 0.5
        // must reach the mixer as 20·log10(0.5) ≈ -6.021 dB.
        var saved = new Account();
        saved.GameSettings.AudioVolume.Value = 0.5f;
        saved.GameSettings.GraphicsQuality.Value = 1;
        saved.GameSettings.Framerate.Value = 45;
        saved.GameSettings.VSync.Value = 0;
        saved.Save(new PersistentStorage());
        Application.systemLanguage = SystemLanguage.Russian;

        Boot();

        Assert.Same(ResourcesBundle.Bundle.Find<MonstersDatabase>().Items[0], GameVars.SelectedMonster);
        Assert.Same(ResourcesBundle.Bundle.Find<GameDifficultySettingsDatabase>().Difficulties[0], GameVars.DifficultySettings);
        Assert.True(AudioManager.Instance.AudioMixer.GetFloat("MasterVolume", out float db));
        Assert.Equal(20f * Mathf.Log10(0.5f), db, 3);
        Assert.Equal((1, 45, 0), (QualitySettings.GetQualityLevel(), Application.targetFrameRate, QualitySettings.vSyncCount));
        Assert.Equal(SystemLanguage.Russian, LocalizationManager.CurrentLanguage);
        foreach (string id in new[] { "ad_disable", "unlock_all", "unlock_monster_2" })
            Assert.Contains($"Product: {id}. Has no receipt", log);
        Assert.Contains("IAP RESTORING COMPLETED", log);
        Assert.IsType<PlayGamesPlatform>(UnityEngine.Social.Active);
        Assert.Contains(GameVars.SocialManager.Achievements, a => a.id == "YOUR_GAME_FINISHED_ACHIEVEMENT_ID_3");

        // Initialize is called again after boot, and the test still expects exactly one
        // GameInitializer object in the scene afterwards.
        GameInitializer.Initialize();
        EngineLoop.Run(0.1f);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GameInitializer>());
        Assert.Contains("Game initializer was initialized", log);
    }

    /// <summary>
    /// Builds one slider under the screen while its object is inactive. This way the Slider, T, the
    /// binding and the drawer are all added, and the drawer's m_Text and template fields are set,
    /// before any of their enable-time code runs. max becomes the Slider's maxValue. The drawer
    /// writes into the TextMeshPro text passed back through text.
    /// </summary>
    static T Slider<T, TBinding, TDrawer>(Transform screen, float max, string template, out TMP_Text text)
        where T : Component where TBinding : Component where TDrawer : SliderValueDrawerBase
    {
        var go = new GameObject(typeof(TBinding).Name);
        go.SetActive(false);
        go.transform.SetParent(screen);
        go.AddComponent<Slider>().maxValue = max;
        var slider = go.AddComponent<T>();
        go.AddComponent<TBinding>();
        var drawer = go.AddComponent<TDrawer>();
        text = new GameObject("value").AddComponent<TextMeshProUGUI>();
        Set(drawer, "m_Text", text);
        Set(drawer, "template", template);
        go.SetActive(true);
        return slider;
    }

    /// <summary>
    /// Parented under the menu object, so the screen is active only while the menu is.
    /// </summary>
    static ScreenActivity Screen(string name, Transform menu)
    {
        var go = new GameObject(name);
        go.transform.SetParent(menu);
        return go.AddComponent<ScreenActivity>();
    }

    [Fact]
    public void SettingsSlidersDriveTheirValuesAndListenersDrawersShowThemAndLeavingSettingsSaves()
    {
        Boot();
        // The menu stays inactive until its two screens, m_Screens and all the sliders exist, so
        // the manager and sliders start together with a complete setup.
        var menuObject = new GameObject("InGameMenu");
        menuObject.SetActive(false);
        var menu = menuObject.AddComponent<InGameMenuManager>();
        var main = Screen("Main", menuObject.transform);
        var screen = Screen("Settings", menuObject.transform);
        Set(menu, "m_Screens", new[] {
            new InGameMenuManager.ScreenData { screenId = InGameMenuScreenId.Main, activity = main },
            new InGameMenuManager.ScreenData { screenId = InGameMenuScreenId.Settings, activity = screen } });
        var volume = Slider<ResponsiveValueSlider, AudioVolumeSliderBinding, PercentageSliderValueDrawer>(screen.transform, 1, "{0}%", out TMP_Text volumeText);
        var quality = Slider<QualitySettingsSlider, GraphicsQualitySliderBinding, QualitySettingsSliderValueDrawer>(screen.transform, 1, "Quality: {0}", out TMP_Text qualityText);
        var vsync = Slider<ResponsiveIntValueSlider, VSyncSliderBinding, VSyncSliderValueDrawer>(screen.transform, 2, "VSync {0}", out TMP_Text vsyncText);
        var framerate = Slider<ResponsiveIntValueSlider, FramerateSliderBinding, SliderValueDrawer>(screen.transform, 120, "{0} FPS", out TMP_Text framerateText);
        var look = Slider<ResponsiveValueSlider, LookSensitivitySliderBinding, SliderValueDrawer>(screen.transform, 1, "{0}", out TMP_Text lookText);
        menuObject.SetActive(true);
        menu.Show(InGameMenuScreenId.Main);
        EngineLoop.Tick();
        // Starting values come from the default account: volume 1 shown as "100%", quality 3 shown
        // as "Quality: High", and vsync 1 shown as "VSync ON 1".
        Assert.Equal((1f, 3f, 1f), (volume.Slider.value, quality.Slider.value, vsync.Slider.value));
        Assert.Equal(("100%", "Quality: High", "VSync ON 1"), (volumeText.text, qualityText.text, vsyncText.text));

        menu.ShowSettingsScreen();
        // Each slider change writes straight through to its account setting and its engine effect,
        // such as target frame rate, mixer volume and quality level. The save file must still be
        // absent afterwards, because saving waits until settings are left.
        volume.Slider.value = 0.5f;
        quality.Slider.value = 1;
        vsync.Slider.value = 0;
        framerate.Slider.value = 90;
        look.Slider.value = 0.75f;
        Assert.Equal((90, 90, 0.75f), (GameVars.UserAccount.GameSettings.Framerate.Value, Application.targetFrameRate, GameVars.UserAccount.GameSettings.LookSensitivity.Value));
        Assert.Equal(("90 FPS", "0.75"), (framerateText.text, lookText.text));
        var settings = GameVars.UserAccount.GameSettings;
        var other = new ResponsiveValue<float>(0.25f);
        // Rebinding the look slider to another ResponsiveValue leaves the account's 0.75 untouched
        // and moves the slider to the new value, 0.25.
        look.ResponsiveValue = other;
        Assert.Equal((0.75f, 0.25f, 0.25f), (settings.LookSensitivity.Value, other.Value, look.Slider.value));
        Assert.Equal((0.5f, 1, 0), (settings.AudioVolume.Value, settings.GraphicsQuality.Value, settings.VSync.Value));
        AudioManager.Instance.AudioMixer.GetFloat("MasterVolume", out float db);
        Assert.Equal(-6.0206f, db, 3);
        Assert.Equal((1, 0), (QualitySettings.GetQualityLevel(), QualitySettings.vSyncCount));
        Assert.Equal(("50%", "Quality: Low", "VSync OFF"), (volumeText.text, qualityText.text, vsyncText.text));
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "account.save")));

        // Leaving settings returns to the Main screen and writes the account. A fresh Account
        // loaded from storage reads back 0.5, 1 and 0.
        menu.RollbackFromSettingsScreen();
        Assert.Same(main, menu.ActiveScreen.activity);
        var loaded = new Account();
        loaded.Load(new PersistentStorage());
        Assert.Equal((0.5f, 1, 0), (loaded.GameSettings.AudioVolume.Value, loaded.GameSettings.GraphicsQuality.Value, loaded.GameSettings.VSync.Value));
    }

    [Fact]
    public void LocalizationSwitcherChangesLocalizedTextsAndItemAndNoteNames()
    {
        // The label is kept inactive while the text component and TMPLocalizer are added and the
        // key is set, so the localizer already has its key when it is enabled.
        var label = new GameObject("label");
        label.SetActive(false);
        label.AddComponent<TextMeshProUGUI>();
        var localizer = label.AddComponent<TMPLocalizer>();
        localizer.localizationKey = "difficulty_hard";
        label.SetActive(true);
        var switcher = Add<LocalizationSwitcher>("languages");
        var key = GameItemResourcePackage.Package.GetElementByGuid("item-key");
        var note = NoteResourcePackage.Package.GetElementByGuid("note-1");
        Assert.Equal(("Hard", "Key", "A torn page"), (localizer.Text.text, key.LocalizedName, note.Title));

        // Switching to Russian updates the already-displayed label and the item and note names
        // read afterwards. Switching back to English restores all three.
        switcher.SetLocalizationLanguageRU();
        Assert.Equal(("Сложно", "Ключ", "Вырванная страница"), (localizer.Text.text, key.LocalizedName, note.Title));
        switcher.SetLocalizationLanguageEN();
        Assert.Equal(("Hard", "Key", "A torn page"), (localizer.Text.text, key.LocalizedName, note.Title));
    }
}
