/*
 * Runs the game's purchase, ad and social flows from tests. Each test boots the game or builds
 * only the screens and buttons it needs, acts on them, then asserts through static hooks such as
 * Advertisement.NextResult and ShownPlacements, StandardPurchasingModule.MarkPaid and
 * Social.ReportedProgress. ServicesTest supplies the shared account reset and the Boot and Player
 * helpers.
 */
using System.Linq;
using System.Reflection;
using System.Threading;
using Horror;
using Horror.Activities;
using Horror.Actors;
using Horror.Ads;
using Horror.Gameplay;
using Horror.Billing;
using Horror.Interactions;
using Horror.Monsters;
using Horror.Screens;
using Horror.Social;
using Horror.Social.UI;
using Horror.Traits;
using Horror.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityExtensions.Serialization;
using Xunit;

// Purchases, ads and social. The account is static in the game: each test starts and leaves it at defaults.
public abstract class ServicesTest : EngineTest, System.IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test and disposes it afterwards, so calling Dispose
    /// here as well resets the account before the test body runs.
    /// </summary>
    protected ServicesTest() => Dispose();

    /// <summary>
    /// A default Account is serialized and deserialized into the existing UserAccount, so that
    /// object keeps its identity and only takes default values.
    /// </summary>
    public void Dispose() => GameVars.UserAccount.Deserialize(SerializationContainer.Serialize(new Account()));

    // A fresh boot as Unity starts the game: GameInitializer's static m_Initialized flag is cleared first.
    protected static GameInitializer Boot()
    {
        typeof(GameInitializer).GetField("m_Initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        // Initialization is then run by hand, and one tick lets the engine advance before
        // GameInitializer is looked up in the scene.
        typeof(RuntimeInitializer).GetMethod("ConfigureBefore", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        EngineLoop.Tick();
        return Object.FindObjectOfType<GameInitializer>();
    }

    // The player as the game scene holds it: a motor with its components and a 3 HP health.
    protected static HealthComponent Player()
    {
        var go = new GameObject("player");
        // The object stays inactive until max HP and the motor's Health are set, so the components
        // enable with them. The motor is then disabled so it does not update.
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
        // The test waits 1.05 s between hits, just over this 1 s setting, before each chance of an
        // ad.
        launcher.showFrequence = 1f;
        var button = Add<AdsButton>("ads button");
        EngineLoop.Tick();

        // HP goes 3, 2, 1, back to 2, then 1, so the player never dies. Only the first hit after
        // the wait shows the "video" placement, and the hit just after it shows none.
        health.InflictDamage(new DamageInfo(1));
        Assert.Empty(Advertisement.ShownPlacements);
        Thread.Sleep(1050);
        health.InflictDamage(new DamageInfo(1));
        health.AddHealth(1);
        health.InflictDamage(new DamageInfo(1));
        Assert.Equal(new[] { "video" }, Advertisement.ShownPlacements);

        Assert.True(button.gameObject.activeSelf);
        // Disabling ads hides the button at once and, even a full interval later, blocks the next
        // interstitial.
        GameVars.UserAccount.AdsDisabled.Value = true;
        Assert.False(button.gameObject.activeSelf);
        Thread.Sleep(1050);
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

        // 2 damage from 3 HP leaves 1. Interact returns false and pauses the game at time scale 0,
        // and with a failed ad, Pass resumes without healing.
        health.InflictDamage(new DamageInfo(2));
        Advertisement.NextResult = ShowResult.Failed;
        Assert.False(handler.Interact(aid));
        Assert.Equal(0f, Time.timeScale);
        pass.Pass();
        Assert.Equal(1, health.HP);
        // With a finished ad, Pass applies the aid's value for 1 + 1 = 2 HP, and the aid is
        // destroyed after a tick. Unity's == null is true for destroyed objects.
        Advertisement.NextResult = ShowResult.Finished;
        Assert.False(handler.Interact(aid));
        pass.Pass();
        EngineLoop.Tick();
        Assert.Equal(2, health.HP);
        Assert.True(aid == null);

        // Another 2 damage from 2 HP ends the game. A failed bonus ad keeps it over, while a
        // skipped one still resumes with 1 HP and time scale 1.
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
        // Every attempt, failed or not, shows a rewarded placement: two for the aid and two for
        // the bonus game.
        Assert.Equal(new[] { "rewardedVideo", "rewardedVideo", "rewardedVideo", "rewardedVideo" }, Advertisement.ShownPlacements);
    }
}

public class PurchaseTests : ServicesTest
{
    static PointerEventData Click => new PointerEventData(null);

    /// <summary>
    /// Monsters not locked by default always pass, and the rest must be unlocked in the account
    /// under their product id.
    /// </summary>
    static bool AllMonstersUnlocked(GameInitializer game) =>
        game.MonsterDatabase.Items.All(m => !m.locker.lockedByDefault || GameVars.UserAccount.CharacterUnlocked(m.locker.unlockerIAPProductId));

    /// <summary>
    /// Reads the account back from storage, to check what was saved rather than the in-memory
    /// UserAccount.
    /// </summary>
    static Account Saved()
    {
        var saved = new Account();
        saved.Load();
        return saved;
    }

    [Fact]
    public void StartRegistersProductsDrawsPricesAndOnlyPaidPurchasesGrant()
    {
        var game = Boot();
        // The registered ids must equal ad_disable, unlock_all and each non-empty monster id,
        // compared sorted, and exactly one monster has an id.
        var ids = IAPManager.GetProducts().Cast<BillingProduct>().Select(p => p.ProductID).ToList();
        var monsterIds = game.MonsterDatabase.Items.Select(m => m.locker.unlockerIAPProductId).Where(id => id != "");
        Assert.Equal(new[] { "ad_disable", "unlock_all" }.Concat(monsterIds).OrderBy(id => id), ids.OrderBy(id => id));
        Assert.Single(monsterIds);

        var drawer = Add<AdvertisementProductPriceDrawer>("price");
        var text = drawer.gameObject.AddComponent<TextMeshProUGUI>();
        Set(drawer, "_text", text);
        var unlockAll = Add<IAPUnlockAllButton>("unlock all");
        var offer = new GameObject("offer");
        offer.SetActive(false);
        var offerUi = offer.AddComponent<ModernIAPUIController>();
        var offerPrice = offer.AddComponent<UnlockAllProductPriceDrawer>();
        Set(offerPrice, "_text", offer.AddComponent<TextMeshProUGUI>());
        Set(offerUi, "_productPriceDrawer", offerPrice);
        offer.SetActive(true);
        var screenGo = new GameObject("ads screen");
        screenGo.SetActive(false);
        var screen = screenGo.AddComponent<AdvertisementScreen>();
        screen.productPrice = screenGo.AddComponent<TextMeshProUGUI>();
        screen.productPriceDiscount = new GameObject("discount").AddComponent<TextMeshProUGUI>();
        screen.mainActivity = new GameObject("main").AddComponent<AnimatableActivity>();
        screen.successActivity = new GameObject("success").AddComponent<AnimatableActivity>();
        screen.failActivity = new GameObject("fail").AddComponent<AnimatableActivity>();
        screenGo.SetActive(true);
        EngineLoop.Tick();
        var price = IAPManager.Controller.GetNativeProduct((BillingProduct)IAPManager.GetProduct("ad_disable")).metadata.localizedPriceString;
        Assert.Equal(price, text.text);
        Assert.Equal(price, screen.productPrice.text);
        Assert.Equal(price, offer.GetComponent<TextMeshProUGUI>().text);
        // Clearing the text and initializing again must redraw it, so the drawer updates on every
        // initialization.
        text.text = "";
        IAPManager.Initialize();
        Assert.Equal(price, text.text);

        // Nothing is marked paid yet, so all three purchase paths grant nothing, the ads screen
        // stays on its main view and no account.save is written.
        unlockAll.OnPointerClick(Click);
        offerUi.PurchaseProduct();
        screen.RequestPurchase();
        Assert.False(GameVars.UserAccount.AdsDisabled.Value || GameVars.UserAccount.SpecialOfferPurchased.Value || AllMonstersUnlocked(game));
        Assert.True(screen.mainActivity.GetComponent<Animator>().GetBool("visible"));
        Assert.False(System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "account.save")));

        // Once ad_disable is paid, a purchase disables ads, saves that so a fresh load sees it,
        // and shows the success view, but grants neither the offer nor monsters.
        StandardPurchasingModule.MarkPaid("ad_disable");
        screen.RequestPurchase();
        Assert.True(GameVars.UserAccount.AdsDisabled.Value);
        Assert.True(Saved().AdsDisabled.Value);
        Assert.True(screen.successActivity.GetComponent<Animator>().GetBool("visible"));
        Assert.False(GameVars.UserAccount.SpecialOfferPurchased.Value || AllMonstersUnlocked(game));

        // AdsDisabled is cleared first, so the check proves that unlock_all itself grants it along
        // with the offer and every monster, hides the button and the offer, and saves both flags.
        GameVars.UserAccount.AdsDisabled.Value = false;
        StandardPurchasingModule.MarkPaid("unlock_all");
        unlockAll.OnPointerClick(Click);
        Assert.True(GameVars.UserAccount.SpecialOfferPurchased.Value && GameVars.UserAccount.AdsDisabled.Value && AllMonstersUnlocked(game));
        Assert.False(unlockAll.gameObject.activeSelf || offer.activeSelf);
        var saved = Saved();
        Assert.True(saved.SpecialOfferPurchased.Value && saved.AdsDisabled.Value);
    }

    [Fact]
    public void RestoreOnInitializeRunsOnlyCallbacksOfProductsWithReceipt()
    {
        // The product is marked paid before boot, so initialization finds that receipt and runs
        // only its callback: the monster unlocks while ads and the offer stay off.
        StandardPurchasingModule.MarkPaid("unlock_monster_2");
        var game = Boot();
        Assert.True(AllMonstersUnlocked(game));
        Assert.False(GameVars.UserAccount.AdsDisabled.Value || GameVars.UserAccount.SpecialOfferPurchased.Value);
    }
}

public class SocialTests : ServicesTest
{
    [Fact]
    public void SignInFromButtonShowsConnectedTheme()
    {
        Boot();
        // Before sign-in the icon shows the disconnected red, and a left click signs in and
        // switches it to the connected green.
        var controller = Add<SocialAuthController>("social");
        controller.iconImage = controller.gameObject.AddComponent<Image>();
        controller.button = Add<Button>("sign in");
        controller.connectedTheme = new SocialAuthController.NetworkTheme { color = Color.green };
        controller.disconnectedTheme = new SocialAuthController.NetworkTheme { color = Color.red };
        EngineLoop.Tick();
        Assert.Equal(Color.red, controller.iconImage.color);

        // Left is set explicitly because a UI Button reacts only to left-button clicks.
        controller.button.OnPointerClick(new PointerEventData(null) { button = PointerEventData.InputButton.Left });
        Assert.True(UnityEngine.Social.localUser.authenticated);
        Assert.Equal(Color.green, controller.iconImage.color);
    }

    [Fact]
    public void SignInAtStartUnlocksFailedAndCurrentDifficultyAchievementsAndShowsPlatformUI()
    {
        var game = Boot();
        var social = Add<SocialAuthenticator>("social");
        EngineLoop.Tick();
        // After one tick the authenticator has activated the Play Games platform and signed in
        // with no click.
        Assert.IsType<GooglePlayGames.PlayGamesPlatform>(UnityEngine.Social.Active);
        Assert.True(UnityEngine.Social.localUser.authenticated);

        // A failure reports only the failed achievement. Finishing on difficulty index 2 adds the
        // finished id ending in _2, each at 100 progress.
        GameVars.OnGameFailed.Invoke();
        Assert.Equal(new[] { "YOUR_GAME_FAILED_ACHIEVEMENT_ID" }, UnityEngine.Social.ReportedProgress.Keys);
        GameVars.DifficultySettings = game.DifficultySettings.Difficulties[2];
        GameVars.OnGameFinished.Invoke();
        Assert.Equal(new[] { "YOUR_GAME_FAILED_ACHIEVEMENT_ID", "YOUR_GAME_FINISHED_ACHIEVEMENT_ID_2" }, UnityEngine.Social.ReportedProgress.Keys.OrderBy(k => k));
        Assert.All(UnityEngine.Social.ReportedProgress.Values, p => Assert.Equal(100, p));

        // The two show calls are recorded in call order.
        social.ShowAchievementsUI();
        social.ShowLeaderboardsUI();
        Assert.Equal(new[] { "achievements", "leaderboard" }, UnityEngine.Social.ShownUI);
    }
}
