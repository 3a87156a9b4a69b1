// The host's part: boots the game as Unity does (RuntimeInitializeOnLoadMethod, first scene) and runs frames.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Program
{
    static void Main()
    {
        // Collects every static method, public or not, in the game's assembly that carries
        // RuntimeInitializeOnLoadMethod, paired with its attribute, once for both passes below.
        var methods = typeof(Horror.RuntimeInitializer).Assembly.GetTypes()
            .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Select(m => (m, a: m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()))
            .Where(p => p.a != null).ToList();
        // BeforeSceneLoad methods run before the first scene loads and all others run after it,
        // the same order Unity uses. Within a pass, methods run in whatever order reflection
        // returns them.
        foreach (var p in methods.Where(p => p.a.loadType == RuntimeInitializeLoadType.BeforeSceneLoad))
            p.m.Invoke(null, null);
        UnityEngine.SceneManagement.SceneManager.LoadScene("scn_Menu");
        foreach (var p in methods.Where(p => p.a.loadType != RuntimeInitializeLoadType.BeforeSceneLoad))
            p.m.Invoke(null, null);
        // Runs the engine loop; Time.frameCount afterwards shows how many frames ran.
        EngineLoop.Run(3f);
        Debug.Log($"Ran {Time.frameCount} frames");

        // What the start left behind, and a second start that must do nothing.
        var settings = Horror.GameVars.UserAccount.GameSettings;
        // Reads back what the start applied: the volume setting compared with the mixer's
        // MasterVolume in decibels, then the quality, framerate, vSync, language and social
        // platform.
        Horror.Audio.AudioManager.Instance.AudioMixer.GetFloat("MasterVolume", out float db);
        Debug.Log($"Volume {settings.AudioVolume.Value} -> mixer MasterVolume {db} dB; quality {QualitySettings.names[QualitySettings.GetQualityLevel()]}; " +
            $"target framerate {Application.targetFrameRate}; vSyncCount {QualitySettings.vSyncCount}; " +
            $"language {UnityExtensions.Localization.LocalizationManager.CurrentLanguage}; social {UnityEngine.Social.Active?.GetType().Name}");
        // Calling Initialize again and counting GameInitializer objects afterwards shows whether a
        // repeated start created another one.
        Horror.GameInitializer.Initialize();
        EngineLoop.Run(0.1f);
        Debug.Log($"GameInitializer objects: {UnityEngine.Object.FindObjectsOfType<Horror.GameInitializer>().Length}");
    }
}
