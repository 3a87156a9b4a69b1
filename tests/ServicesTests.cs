using System.Threading;
using Horror;
using Horror.Actors;
using Horror.Ads;
using Horror.Gameplay;
using Horror.Interactions;
using Horror.Screens;
using Horror.Traits;
using Horror.UI;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityExtensions.Serialization;
using Xunit;

// Purchases, ads and social (jobs 21-23). The account is static in the game: each test starts it from defaults.
public abstract class ServicesTest : EngineTest
{
    protected ServicesTest()
    {
        GameVars.UserAccount.Deserialize(SerializationContainer.Serialize(new Account()));
    }

    // The player as the game scene holds it: a motor with its components and a 3 HP health.
    protected static HealthComponent Player()
    {
        var go = new GameObject("player");
        go.SetActive(false);
        var motor = go.AddComponent<ActorMotor>();
        var health = go.AddComponent<HealthComponent>();
        Set(health, "m_MaxHP", 3);
        motor.ActorComponents.Health = health;
        go.SetActive(true);
        motor.enabled = false;
        return health;
    }
}

public class AdsTests : ServicesTest
{
    [Fact]
    public void InterstitialShowsOnDamageOncePerIntervalNeverWhenAdsDisabledAndAdsButtonHides()
    {
        var health = Player();
        var launcher = Add<AdvertisementLauncher>("launcher");
        launcher.showFrequence = 0.3f;
        var button = Add<AdsButton>("ads button");
        EngineLoop.Tick();

        health.InflictDamage(new DamageInfo(1));
        Assert.Empty(Advertisement.ShownPlacements);
        Thread.Sleep(350);
        health.InflictDamage(new DamageInfo(1));
        health.AddHealth(1);
        health.InflictDamage(new DamageInfo(1));
        Assert.Equal(new[] { "video" }, Advertisement.ShownPlacements);

        Assert.True(button.gameObject.activeSelf);
        GameVars.UserAccount.AdsDisabled.Value = true;
        Assert.False(button.gameObject.activeSelf);
        Thread.Sleep(350);
        health.InflictDamage(new DamageInfo(1));
        Assert.Single(Advertisement.ShownPlacements);
    }

    [Fact]
    public void RewardedVideoResultReachesAidAndContinue()
    {
        var health = Player();
        var go = new GameObject("screens");
        go.SetActive(false);
        var screens = go.AddComponent<ScreenManager>();
        var pass = new GameObject("pass").AddComponent<ActionPassScreenManager>();
        var gameover = new GameObject("gameover").AddComponent<GameoverScreenManager>();
        Set(gameover, "retryButton", new GameObject("retry").AddComponent<RectTransform>());
        Set(screens, "m_Screens", new ScreenActivity[] { pass, gameover });
        go.SetActive(true);
        var gameplayGo = new GameObject("gameplay");
        gameplayGo.SetActive(false);
        var gameplay = gameplayGo.AddComponent<GameplayManager>();
        gameplay.player = health.GetComponent<ActorMotor>();
        gameplay.gameoverActivity = gameover;
        gameplayGo.SetActive(true);
        var handler = health.gameObject.AddComponent<InteractionAidHandler>();
        handler.health = health;
        var aid = Add<InteractableAid>("aid");
        aid.value = 1;
        EngineLoop.Tick();

        health.InflictDamage(new DamageInfo(2));
        Advertisement.NextResult = ShowResult.Failed;
        Assert.False(handler.Interact(aid));
        Assert.Equal(0f, Time.timeScale);
        pass.Pass();
        Assert.Equal(1, health.HP);
        Advertisement.NextResult = ShowResult.Finished;
        Assert.False(handler.Interact(aid));
        pass.Pass();
        EngineLoop.Tick();
        Assert.Equal(2, health.HP);
        Assert.True(aid == null);

        health.InflictDamage(new DamageInfo(2));
        Assert.True(gameplay.IsGameOver);
        Advertisement.NextResult = ShowResult.Failed;
        gameover.LaunchBonusGame();
        Assert.True(gameplay.IsGameOver);
        Advertisement.NextResult = ShowResult.Skipped;
        gameover.LaunchBonusGame();
        Assert.False(gameplay.IsGameOver);
        Assert.Equal(1, health.HP);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new[] { "rewardedVideo", "rewardedVideo", "rewardedVideo", "rewardedVideo" }, Advertisement.ShownPlacements);
    }
}
