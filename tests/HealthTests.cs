/*
 * Drives player health through gameplay. The first test damages a player shown by three HUD cells
 * until death, checks the game-over screen, the pause and the failure event, continues once
 * through a rewarded ad, then restarts and leaves to the menu. The second test heals with aid kits
 * through the interaction brain: no use at full health, a pass screen that heals only after Pass
 * with a finished ad, and an instant heal when ads are disabled.
 */
using System.Linq;
using Horror;
using Horror.Actors;
using Horror.Gameplay;
using Horror.Interactions;
using Horror.Screens;
using Horror.Traits;
using Horror.UI;
using Rise.Interactions;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class HealthTests : HouseTest
{
    static T MakeScreen<T>(string name) where T : ScreenActivity
    {
        var go = Inactive(name);
        var screen = go.AddComponent<T>();
        go.SetActive(true);
        return screen;
    }

    static GameoverScreenManager GameoverScreen()
    {
        var go = Inactive("gameover");
        var screen = go.AddComponent<GameoverScreenManager>();
        // retryButton is set before the object is activated, so the field is already in place on
        // activation.
        Set(screen, "retryButton", Inactive("retry", default, go.transform).AddComponent<RectTransform>());
        go.SetActive(true);
        return screen;
    }

    /// <summary>
    /// A screen counts as shown while its Animator's visible bool is true.
    /// </summary>
    static bool Visible(ScreenActivity screen) => screen.Animator.GetBool("visible");

    [Fact]
    public void DamageFillsCellsDeathShowsGameOverAndARewardedAdContinuesOnce()
    {
        var player = MakePlayer(Vector3.zero);
        var health = player.ActorComponents.Health;
        var hud = Inactive("health cells");
        var drawer = hud.AddComponent<CellsHealthDrawer>();
        // Three cells, and the first check below finds all three lit, one per hit point.
        drawer.cells = Enumerable.Range(0, 3).Select(i => Inactive("cell", default, hud.transform).AddComponent<AnimatedHealthCell>()).ToArray();
        hud.AddComponent<HealthLinker>();
        hud.SetActive(true);
        foreach (var cell in drawer.cells)
            cell.gameObject.SetActive(true);
        var screen = GameoverScreen();
        var manager = Inactive("gameplay").AddComponent<GameplayManager>();
        manager.player = player;
        manager.gameoverActivity = screen;
        manager.gameObject.SetActive(true);
        int failed = 0;
        UnityEngine.Events.UnityAction onFailed = () => failed++;
        GameVars.OnGameFailed.AddListener(onFailed);
        EngineLoop.Tick();
        bool[] Cells() => drawer.cells.Select(c => c.GetComponent<Animator>().GetBool("cell_active")).ToArray();
        Assert.Equal(new[] { true, true, true }, Cells());

        // 3 − 1 = 2 hit points, so only the last cell goes dark.
        player.ActorComponents.Health.InflictDamage(new DamageInfo(1));
        Assert.Equal(2, health.HP);
        Assert.Equal(new[] { true, true, false }, Cells());
        Assert.False(manager.IsGameOver);

        // 5 damage against 2 HP stops at 0 rather than −3; the death ends the game once, shows the
        // game-over screen and sets timeScale to 0.
        health.InflictDamage(new DamageInfo(5));
        Assert.Equal(0, health.HP);
        Assert.Equal(new[] { false, false, false }, Cells());
        Assert.True(manager.IsGameOver);
        Assert.Equal(1, failed);
        Assert.True(Visible(screen));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(screen.CanRetry);

        // A failed ad leaves the game over; a finished one revives the player with 1 HP, hides the
        // screen, restores timeScale to 1 and turns retry off, so the continue is offered only
        // once.
        Advertisement.NextResult = ShowResult.Failed;
        screen.LaunchBonusGame();
        Assert.True(manager.IsGameOver);
        Advertisement.NextResult = ShowResult.Finished;
        screen.LaunchBonusGame();
        Assert.Equal(1, health.HP);
        Assert.Equal(new[] { true, false, false }, Cells());
        Assert.False(manager.IsGameOver);
        Assert.False(Visible(screen));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(screen.CanRetry);
        Assert.False(GetRetryButton(screen).gameObject.activeSelf);

        // With retry used up, the next death fails the game again; the listener is then removed
        // because GameVars.OnGameFailed is reached through the type and would outlive this test.
        health.InflictDamage(new DamageInfo(1));
        Assert.Equal(2, failed);
        Assert.True(Visible(screen));
        GameVars.OnGameFailed.RemoveListener(onFailed);

        // RestartGame resumes time at once, but the scene changes only after half a second of the
        // engine loop.
        screen.RestartGame();
        Assert.Equal(1f, Time.timeScale);
        EngineLoop.Run(0.5f);
        Assert.Equal("scn_House", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        GameoverScreen().GoToMainMenu();
        EngineLoop.Run(0.5f);
        Assert.Equal("scn_Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    static RectTransform GetRetryButton(GameoverScreenManager screen) =>
        (RectTransform)typeof(GameoverScreenManager).GetField("retryButton", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(screen);

    [Fact]
    public void AidKitHealsAtOnceWithoutAdsElseAfterPassAndAFinishedAdAndNotAtFullHealth()
    {
        var player = MakePlayer(Vector3.zero);
        var health = player.ActorComponents.Health;
        var pass = MakeScreen<ActionPassScreenManager>("pass");
        var screens = Inactive("screens").AddComponent<ScreenManager>();
        Set(screens, "m_Screens", new ScreenActivity[] { pass });
        screens.gameObject.SetActive(true);
        var hands = Inactive("hands");
        hands.AddComponent<InteractionRaycaster>();
        hands.AddComponent<InteractionAidHandler>().health = health;
        var brain = hands.AddComponent<InteractionBrain>();
        brain.handlersProvider = hands.AddComponent<InteractionHandlerProvider>();
        hands.SetActive(true);
        InteractableAid Aid() { var aid = Add<InteractableAid>("aid"); aid.value = 1; return aid; }

        // At full health the kit is neither used nor destroyed and no pass screen appears.
        var full = Aid();
        brain.Interact(full);
        EngineLoop.Tick();
        Assert.False(Visible(pass));
        Assert.True(full != null);

        // 3 − 2 = 1 HP; touching the kit now only opens the pass screen and pauses time, without
        // healing.
        health.InflictDamage(new DamageInfo(2));
        var kit = Aid();
        brain.Interact(kit);
        Assert.Equal(1, health.HP);
        Assert.True(Visible(pass));
        Assert.Equal(0f, Time.timeScale);
        // Neither Cancel nor Pass after a failed ad heals; only Pass after a finished ad adds the
        // kit's 1 HP, closes the screen and resumes time.
        pass.Cancel();
        Assert.Equal(1, health.HP);
        Advertisement.NextResult = ShowResult.Failed;
        brain.Interact(kit);
        pass.Pass();
        Assert.Equal(1, health.HP);
        Advertisement.NextResult = ShowResult.Finished;
        brain.Interact(kit);
        pass.Pass();
        Assert.Equal(2, health.HP);
        Assert.False(Visible(pass));
        Assert.Equal(1f, Time.timeScale);
        // The kit is gone only after the next frame; comparing with null tests destruction, as
        // Unity's overloaded equality does.
        EngineLoop.Tick();
        Assert.True(kit == null);

        // With ads disabled the kit heals at once (2 + 1 = 3) and no ad placement is shown;
        // finally clears the flag because GameVars.UserAccount is reached through the type and
        // would keep it after this test.
        GameVars.UserAccount.AdsDisabled.Value = true;
        try
        {
            var free = Aid();
            int shown = Advertisement.ShownPlacements.Count;
            brain.Interact(free);
            Assert.Equal(3, health.HP);
            Assert.Equal(shown, Advertisement.ShownPlacements.Count);
            EngineLoop.Tick();
            Assert.True(free == null);
        }
        finally
        {
            GameVars.UserAccount.AdsDisabled.Value = false;
        }
    }
}
