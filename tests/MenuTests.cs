/*
 * Drives the menu, pause, loading and end-of-game flows through scene loads and shared game state.
 * After each step it checks screens, audio snapshots, the saved account and the active scene.
 * Every test instance hooks Application.logMessageReceived in its constructor and unhooks it in
 * Dispose, so logs and errors hold only that test's messages, and most tests end by asserting that
 * no error was logged. Helpers build screen managers, prefabs held under an inactive parent,
 * monster activators and the pause menu. EngineLoop.Run lets each scene change finish before
 * ActiveScene is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Horror;
using Horror.Activities;
using Horror.AI;
using Horror.Actors;
using Horror.Audio;
using Horror.Billing;
using Horror.Monsters;
using Horror.Monsters.UI;
using Horror.SceneMangement;
using Horror.Screens;
using Horror.Settings;
using Horror.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityExtensions.Serialization;
using Xunit;
using Scenes = UnityEngine.SceneManagement.SceneManager;

public class MenuTests : EngineTest, IDisposable
{
    /// <summary>
    /// logs keeps every message for text checks such as the failed purchase; errors keeps only
    /// Error and Exception entries.
    /// </summary>
    readonly List<string> logs = new List<string>(), errors = new List<string>();

    /// <summary>
    /// xUnit makes a new instance per test and calls Dispose after it, so this subscription lasts
    /// exactly one test.
    /// </summary>
    public MenuTests() => Application.logMessageReceived += OnLog;

    public void Dispose() => Application.logMessageReceived -= OnLog;

    void OnLog(string text, string trace, LogType type)
    {
        logs.Add(text);
        if (type == LogType.Error || type == LogType.Exception) errors.Add(text);
    }

    static string ActiveScene => Scenes.GetActiveScene().name;

    static bool Visible(Component c) => c.GetComponent<Animator>().GetBool("visible");

    static AudioMode Mode()
    {
        var audio = AudioManager.Instance;
        // Single throws unless exactly one snapshot has weight 1, so a blended or unset mixer
        // fails the test instead of yielding a mode.
        return audio.SnapshotBinds.Single(b => audio.AudioMixer.GetSnapshotWeight(b.Snapshot) == 1f).Mode;
    }

    /// <summary>
    /// Sends a left-button pointer click, which runs the button's onClick handlers when it is
    /// active and interactable.
    /// </summary>
    static void Click(Button button) =>
        button.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });

    static T Part<T>(Transform parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        // A TMPLocalizer gets a TextMeshProUGUI on its object first, as the other UI parts here
        // expect.
        if (typeof(T) == typeof(TMPLocalizer)) go.AddComponent<TextMeshProUGUI>();
        return go.AddComponent<T>();
    }

    // A prefab as a scene references it: an active object held outside the live hierarchy.
    static T Prefab<T>(Action<T, Transform> fill) where T : Component
    {
        var holder = new GameObject("prefabs");
        holder.SetActive(false);
        var item = Part<T>(holder.transform, typeof(T).Name);
        // fill runs before anything copies the prefab, so every copy carries the wired children.
        fill(item, item.transform);
        return item;
    }

    static RectTransform Content() => new GameObject("content").AddComponent<RectTransform>();

    MenuScreenHandler BuildMenu(out ScreenActivity[] screens)
    {
        // One ScreenActivity per MenuScreenId, named after its id so AssertShown can match screens
        // to ids by name.
        var ids = (MenuScreenId[])Enum.GetValues(typeof(MenuScreenId));
        screens = ids.Select(id => Add<ScreenActivity>(id.ToString())).ToArray();
        var go = new GameObject("menu");
        go.SetActive(false);
        var manager = go.AddComponent<MenuScreenManager>();
        // An out parameter cannot be used inside a lambda, so a local copy is captured instead.
        var list = screens;
        Set(manager, "m_Screens", ids.Select((id, i) => new MenuScreenManager.ScreenData { screenId = id, activity = list[i] }).ToArray());
        var handler = go.AddComponent<MenuScreenHandler>();
        handler.screenManager = manager;
        // Manager and handler are wired while inactive. The tick after activation lets the menu
        // show its first screen.
        go.SetActive(true);
        EngineLoop.Tick();
        return handler;
    }

    static void AssertShown(ScreenActivity[] screens, MenuScreenId id) =>
        Assert.Equal(screens.Select(s => s.name == id.ToString()), screens.Select(Visible));

    [Fact]
    public void MenuShowsOneScreenAndStartLoadsTutorialFirstThenGame()
    {
        // With the tutorial unseen, StartGame marks it viewed and saves the account, which a fresh
        // Account loaded from disk sees. It then loads the tutorial while audio stays in menu
        // mode, and a second start goes to the house scene with game audio.
        GameVars.UserAccount.TutorialViewed.Value = false;
        var handler = BuildMenu(out var screens);
        AssertShown(screens, MenuScreenId.Main);
        Assert.Equal(AudioMode.Menu, Mode());
        handler.SelectOptionsScreen();
        AssertShown(screens, MenuScreenId.Options);
        handler.SelectCreditsScreen();
        AssertShown(screens, MenuScreenId.Credits);
        handler.SelectMainScreen();
        AssertShown(screens, MenuScreenId.Main);

        handler.StartGame();
        var saved = new Account();
        saved.Load();
        Assert.True(saved.TutorialViewed.Value);
        EngineLoop.Run(0.2f);
        Assert.Equal("scn_Tutorial", ActiveScene);
        Assert.Equal(AudioMode.Menu, Mode());

        BuildMenu(out _).StartGame();
        EngineLoop.Run(0.2f);
        Assert.Equal("scn_House", ActiveScene);
        Assert.Equal(AudioMode.Game, Mode());
        Assert.Empty(errors);
    }

    static MonsterActivator MonsterActivator(MonsterVariationInfo variation)
    {
        var go = new GameObject("activator");
        go.SetActive(false);
        var activator = go.AddComponent<MonsterActivator>();
        activator.variation = variation;
        activator.monsters = new GameObject("monster");
        activator.monsters.transform.SetParent(go.transform);
        activator.monsters.SetActive(false);
        go.SetActive(true);
        return activator;
    }

    [Fact]
    public void MonsterSelectorListsDatabaseLocksUntilUnlockedAndChoiceOpensDifficultyAndActivatesMonster()
    {
        var monsters = ResourcesBundle.Bundle.Find<MonstersDatabase>().Items;
        // The first entry locked by default and its product id. The other entry is later taken as
        // 1 - locked, which holds only when locked is 0 or 1.
        var locked = Array.FindIndex(monsters, m => m.locker.lockedByDefault);
        var id = monsters[locked].locker.unlockerIAPProductId;
        // An empty unlocked_characters list clears any unlock left in the shared account. The
        // product's callback unlocks the character once a purchase succeeds.
        var noUnlocks = new SerializationContainer();
        noUnlocks["unlocked_characters"] = new List<string>();
        GameVars.UserAccount.Deserialize(noUnlocks);
        IAPManager.AddProduct(new BillingProduct(id, ProductType.NonConsumable, () => GameVars.UserAccount.UnlockCharacter(id)));
        IAPManager.Initialize();

        BuildMenu(out var screens);
        var selector = Add<MonsterSelectorUI>("selector");
        selector.content = Content();
        Set(selector, "itemPrefab", Prefab<MonsterSelectorItem>((item, t) =>
        {
            item.title = Part<TMPLocalizer>(t, "title");
            item.description = Part<TMPLocalizer>(t, "description");
            item.backgroundImage = Part<Image>(t, "background");
            item.avatarImage = Part<Image>(t, "avatar");
            item.startButton = Part<Button>(t, "start");
            item.unlockButton = Part<Button>(t, "unlock");
            item.lockerTransform = Part<RectTransform>(t, "locker");
        }));
        EngineLoop.Tick();
        var items = selector.content.GetComponentsInChildren<MonsterSelectorItem>();
        Assert.Equal(monsters.Length, items.Length);
        // Only the locked monster's item shows its locker.
        Assert.Equal(monsters.Select((m, i) => i == locked), items.Select(i => i.lockerTransform.gameObject.activeSelf));
        Assert.Equal("monster_1_title", items[0].title.localizationKey);

        // The purchase is declined, so the failure is logged and the locker stays. Unlocking
        // through the account directly hides it without another tick.
        Click(items[locked].unlockButton);
        Assert.Contains($"IAP: purchase of '{id}' failed: PaymentDeclined", logs);
        Assert.True(items[locked].lockerTransform.gameObject.activeSelf);
        GameVars.UserAccount.UnlockCharacter(id);
        Assert.False(items[locked].lockerTransform.gameObject.activeSelf);

        // Start records the selected monster and switches the menu to the difficulty screen.
        Click(items[locked].startButton);
        Assert.Same(monsters[locked], GameVars.SelectedMonster);
        AssertShown(screens, MenuScreenId.DifficultySelection);

        var kept = MonsterActivator(monsters[locked]);
        var other = MonsterActivator(monsters[1 - locked]);
        // On the tick after activation the selected monster's activator keeps its monsters active.
        // The other activator is destroyed, which Unity's == reports as null.
        EngineLoop.Tick();
        Assert.True(kept.monsters.activeInHierarchy);
        Assert.True(other == null);
        Assert.Empty(errors);
    }

    [Fact]
    public void DifficultyItemsSetDifficultyAndLoadGameWhereMonsterTakesItsSpeedsAndTimes()
    {
        GameVars.UserAccount.TutorialViewed.Value = true;
        var difficulties = ResourcesBundle.Bundle.Find<GameDifficultySettingsDatabase>().Difficulties;
        var ui = Add<DifficultyUI>("difficulty");
        ui.content = Content();
        Set(ui, "itemPrefab", Prefab<DifficultyUIItem>((item, t) =>
        {
            item.labelLocalizer = Part<TMPLocalizer>(t, "label");
            item.icon = Part<Image>(t, "icon");
            item.buttonImage = Part<Image>(t, "background");
            item.button = item.buttonImage.gameObject.AddComponent<Button>();
        }));
        // 0.05 s lets the UI build one item per difficulty, in database order, each with that
        // difficulty's button colour.
        EngineLoop.Run(0.05f);
        var items = ui.content.GetComponentsInChildren<DifficultyUIItem>();
        Assert.Equal(difficulties, items.Select(i => i.Target));
        Assert.Equal(difficulties.Select(d => d.buttonColor), items.Select(i => i.buttonImage.color));

        // With the tutorial already viewed, choosing a difficulty stores it and loads the house
        // scene directly.
        Click(items[2].button);
        Assert.Same(difficulties[2], GameVars.DifficultySettings);
        EngineLoop.Run(0.2f);
        Assert.Equal("scn_House", ActiveScene);

        var monster = new GameObject("monster");
        // The monster is filled in while inactive so MonsterDifficultyActivator applies the chosen
        // difficulty when it activates.
        monster.SetActive(false);
        var ai = monster.AddComponent<MonsterAI>();
        ai.Motor.teleportEnterDirector = Part<PlayableDirector>(monster.transform, "teleport");
        ai.Motor.monsterAnimator = monster.AddComponent<Animator>();
        monster.AddComponent<MonsterDifficultyActivator>();
        monster.SetActive(true);
        var settings = difficulties[2].monsterSettings;
        Assert.Equal((settings.sleepTime, settings.chaseDuration), (ai.SleepTime, ai.ChaseDuration));
        // Select is deferred: MovementType is set for each type only while Assert.Equal
        // enumerates, in order Walk, Run, SpeedRun, matched to the patrol, chase and scout speeds.
        var speeds = new[] { MonsterMovementType.Walk, MonsterMovementType.Run, MonsterMovementType.SpeedRun }
            .Select(type => { ai.Motor.MovementType = type; return ai.Motor.Agent.speed; });
        Assert.Equal(new[] { settings.patrolSpeed, settings.chaseSpeed, settings.scoutSpeed }, speeds);
        Assert.Empty(errors);
    }

    [Fact]
    public void LoadingScreenFollowsProgressAndHidesWhenTheNewSceneReplacesTheOld()
    {
        var old = new GameObject("old scene object");
        var kept = new GameObject("kept");
        // kept survives the load through DontDestroyOnLoad. old belongs to the previous scene and
        // is destroyed, which Unity's == reports as null.
        UnityEngine.Object.DontDestroyOnLoad(kept);
        Horror.SceneManager.LoadGameScene();
        var loading = LoadingScreen.Instance;
        var slider = loading.GetComponentInChildren<Slider>();
        var progress = new List<float>();
        // Ticks until the house scene is active, at most 10 times, and records the slider each
        // tick. The screen must be visible on every tick before the switch.
        while (ActiveScene != "scn_House" && progress.Count < 10)
        {
            Assert.True(Visible(loading));
            EngineLoop.Tick();
            progress.Add(slider.value);
        }
        Assert.Equal("scn_House", ActiveScene);
        // Progress never goes down and passes through at least one value strictly between 0 and 1.
        // The screen hides once the house scene is active, and the screen object itself survives.
        Assert.Equal(progress.OrderBy(p => p), progress);
        Assert.Contains(progress, p => p > 0f && p < 1f);
        Assert.False(Visible(loading));
        Assert.True(old == null);
        Assert.True(kept != null && loading != null);
        Assert.Empty(errors);
    }

    // The pause menu as the house scene holds it; closing it asks the player whether it is frozen.
    static InGameMenuManager PauseMenu(out ScreenActivity main, out ScreenActivity settings)
    {
        Add<ActorMotor>("player").enabled = false;
        main = Add<ScreenActivity>("pause main");
        settings = Add<ScreenActivity>("pause settings");
        var go = new GameObject("pause menu");
        // Both screens are assigned while the menu is inactive, so it starts with both entries.
        go.SetActive(false);
        var menu = go.AddComponent<InGameMenuManager>();
        Set(menu, "m_Screens", new[]
        {
            new InGameMenuManager.ScreenData { screenId = InGameMenuScreenId.Main, activity = main },
            new InGameMenuManager.ScreenData { screenId = InGameMenuScreenId.Settings, activity = settings },
        });
        go.SetActive(true);
        return menu;
    }

    [Fact]
    public void PauseMenuPausesShowsSettingsAndBackSavesAndHideResumesAndExitLoadsMenu()
    {
        var menu = PauseMenu(out var main, out var settings);
        // The cursor starts hidden so Show is seen to make it visible.
        Cursor.visible = false;

        menu.Show();
        // Showing pauses time, shows the cursor and switches to menu audio; Hide reverses all
        // three.
        Assert.Equal((0f, true, AudioMode.Menu), (Time.timeScale, Cursor.visible, Mode()));
        Assert.Equal((true, true, false), (Visible(menu), Visible(main), Visible(settings)));
        menu.ShowSettingsScreen();
        Assert.Equal((false, true), (Visible(main), Visible(settings)));
        // The account file is absent until settings are left: RollbackFromSettingsScreen both
        // returns to main and writes account.save.
        var save = Path.Combine(Application.persistentDataPath, "account.save");
        Assert.False(File.Exists(save));
        menu.RollbackFromSettingsScreen();
        Assert.Equal((true, false), (Visible(main), Visible(settings)));
        Assert.True(File.Exists(save));

        menu.Hide();
        Assert.Equal((1f, false, AudioMode.Game), (Time.timeScale, Cursor.visible, Mode()));
        Assert.Equal((false, false), (Visible(menu), Visible(main)));
        menu.Show();
        // ExitToMainMenu puts timeScale back to 1 at once, before the scene load it starts
        // completes.
        menu.ExitToMainMenu();
        Assert.Equal(1f, Time.timeScale);
        EngineLoop.Run(0.2f);
        Assert.Equal(("scn_Menu", AudioMode.Menu), (ActiveScene, Mode()));
        Assert.Empty(errors);
    }

    [Fact]
    public void EndSceneRaisesGameFinishedTitlesScrollToTheirEndAndContinueReturnsToMenuAfterDelay()
    {
        int finished = 0;
        UnityEngine.Events.UnityAction onFinished = () => finished++;
        // The listener is removed right after the call, so finished counts only this
        // LoadGameEndScene and later tests add nothing to it.
        GameVars.OnGameFinished.AddListener(onFinished);
        Add<SceneManagerCommnads>("exit").LoadGameEndScene();
        GameVars.OnGameFinished.RemoveListener(onFinished);
        EngineLoop.Run(0.2f);
        Assert.Equal((1, "scn_GameEnded"), (finished, ActiveScene));

        var canvas = Content();
        // An 800×600 area with titles 1000 units tall scrolling at 1000 per second. After 1 s they
        // have moved about 1000 units and are still going, and by 2 s the end is reached exactly
        // once.
        canvas.sizeDelta = new Vector2(800, 600);
        var titles = Part<TitlesController>(canvas, "titles");
        ((RectTransform)titles.transform).sizeDelta = new Vector2(800, 1000);
        titles.scrollSpeed = 1000;
        var end = Add<GameEndUI>("end");
        int ended = 0;
        // Continue(2) is called from OnScrollEnded, so the menu comes 2 s after the scroll ends:
        // the end scene is still active at 3.5 s and the menu by 4.5 s.
        titles.OnScrollEnded.AddListener(() => { ended++; end.Continue(2f); });
        EngineLoop.Run(1f);
        var y = ((RectTransform)titles.transform).anchoredPosition.y;
        Assert.Equal((0, false), (ended, titles.IsEnded));
        Assert.InRange(y, 800f, 1200f);
        EngineLoop.Run(1f);
        Assert.Equal((1, true), (ended, titles.IsEnded));
        EngineLoop.Run(1.5f);
        Assert.Equal((1, "scn_GameEnded"), (ended, ActiveScene));
        EngineLoop.Run(1f);
        Assert.Equal("scn_Menu", ActiveScene);
        Assert.Empty(errors);
    }

    [Fact]
    public void PauseMenuBackSavesOnlyFromSettingsAndDoesNothingWithoutHistory()
    {
        var menu = PauseMenu(out var main, out var settings);
        var save = Path.Combine(Application.persistentDataPath, "account.save");

        // With no earlier screen, RollbackToPreviousScreen does nothing, and
        // RollbackFromSettingsScreen from main neither moves nor saves.
        menu.Show();
        menu.RollbackToPreviousScreen();
        menu.RollbackFromSettingsScreen();
        Assert.Equal((true, false, false), (Visible(main), Visible(settings), File.Exists(save)));
        // Going back from settings through RollbackToPreviousScreen does not save; only
        // RollbackFromSettingsScreen writes the file.
        menu.ShowSettingsScreen();
        menu.RollbackToPreviousScreen();
        Assert.Equal((true, false, false), (Visible(main), Visible(settings), File.Exists(save)));
        // A second rollback returns to settings, so the screen a rollback leaves becomes the next
        // one to return to.
        menu.RollbackToPreviousScreen();
        Assert.Equal((false, true), (Visible(main), Visible(settings)));
        Assert.Empty(errors);
    }

    [Fact]
    public void FirstDifficultyChoicePlaysTutorialAndEndScreenLeftBeforeItsDelayStays()
    {
        GameVars.UserAccount.TutorialViewed.Value = false;
        var item = Prefab<DifficultyUIItem>((i, t) =>
        {
            i.labelLocalizer = Part<TMPLocalizer>(t, "label");
            // icon and buttonImage share one Image, whose object also carries the Button.
            i.icon = i.buttonImage = Part<Image>(t, "background");
            i.button = i.icon.gameObject.AddComponent<Button>();
        });
        // Copying under a live content object activates the copy, and the tick lets it start.
        item = UnityEngine.Object.Instantiate(item, Content(), false);
        EngineLoop.Tick();
        // With no target set, a click changes neither the difficulty nor the tutorial flag.
        GameVars.DifficultySettings = null;
        Click(item.button);
        Assert.Equal((null, false), (GameVars.DifficultySettings, GameVars.UserAccount.TutorialViewed.Value));
        var easy = ResourcesBundle.Bundle.Find<GameDifficultySettingsDatabase>().Difficulties[0];
        // Once a target is set, the click stores it, marks the tutorial viewed in the saved
        // account and, because this is the first choice, loads the tutorial.
        item.SetTarget(easy);
        Click(item.button);
        Assert.Same(easy, GameVars.DifficultySettings);
        var saved = new Account();
        saved.Load();
        Assert.True(saved.TutorialViewed.Value);
        var firstLoading = LoadingScreen.Instance;
        EngineLoop.Run(0.2f);
        Assert.Equal("scn_Tutorial", ActiveScene);

        // The first loading screen is destroyed, so the later load is seen to create a new
        // instance.
        UnityEngine.Object.Destroy(firstLoading.gameObject);
        var end = Add<GameEndUI>("end");
        end.Continue(1f);
        // Destroying the end screen half way through its 1 s delay cancels the load. Continue(0)
        // then loads the menu almost at once.
        EngineLoop.Run(0.5f);
        UnityEngine.Object.Destroy(end.gameObject);
        EngineLoop.Run(1f);
        Assert.Equal("scn_Tutorial", ActiveScene);
        Add<GameEndUI>("end").Continue(0f);
        EngineLoop.Run(0.2f);
        Assert.Equal("scn_Menu", ActiveScene);
        Assert.True(LoadingScreen.Instance != null && LoadingScreen.Instance != firstLoading);
        Assert.Empty(errors);
    }
}
