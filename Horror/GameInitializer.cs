/*
 * Bootstraps the game once per run. Initialize instantiates a prefab from Resources that survives
 * scene loads, and its Start sets up the startup state. Start picks a default monster and
 * difficulty, loads the saved account, binds the audio, graphics, framerate and VSync settings to
 * their responsive values, and sets the localization. It then registers in-app products whose
 * purchase callbacks write flags into the account and save it, and it replays those callbacks for
 * owned products once the purchase manager is initialized. Finally it activates Play Games and
 * wires achievements to the global finished and failed events.
 */
using System;
using System.Linq;

using UnityEngine;
using UnityEngine.Events;

using UnityExtensions.Localization;

using Horror.Billing;
using Horror.Monsters;
using Horror.Social;
using Horror.Settings;
using Horror.Audio;
using Horror.SceneMangement;

using GooglePlayGames.BasicApi;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using UnityEngine.Purchasing;

namespace Horror
{
    [Serializable]
    public class GameInitializer : MonoBehaviour
    {
        [SerializeField] public bool debugENLanguage;

        /// <summary>
        /// This process-wide guard is set before the prefab is created, so only the first call to
        /// Initialize spawns an initializer; later calls log and return.
        /// </summary>
        private static bool m_Initialized = false;

        public static void Initialize()
        {
            if (m_Initialized)
            {
                Debug.Log("Game initializer was initialized");
                return;
            }

            // настраиваем аргументы
            m_Initialized = true;

            // создаем объект инициализатора
            GameInitializer initializer = Instantiate(Resources.Load<GameInitializer>("GameInitializer"));

            // включаем созданный экземпляр
            initializer.gameObject.SetActive(true);
            // Both the object and the component are switched on, so Awake and Start run whatever
            // active state the prefab was saved in.
            initializer.enabled = true;
        }

        /// <summary>
        /// Both databases are looked up in ResourcesBundle on every access rather than cached.
        /// </summary>
        public MonstersDatabase MonsterDatabase => ResourcesBundle.Bundle.Find<MonstersDatabase>();
        public GameDifficultySettingsDatabase DifficultySettings => ResourcesBundle.Bundle.Find<GameDifficultySettingsDatabase>();

        /// <summary>
        /// Order matters here. The account must be loaded before its settings are read and
        /// subscribed. Every product, and the RestorePurchases listener, must be registered before
        /// IAPManager.Initialize, so restoring sees the full product list and the listener is in
        /// place whenever the event fires.
        /// </summary>
        void Start()
        {
            // настраиваем значения по умолчанию
            GameVars.SelectedMonster = MonsterDatabase.Items.FirstOrDefault();
            // FirstOrDefault leaves null when a list is empty; achievement checks compare against
            // this reference.
            GameVars.DifficultySettings = DifficultySettings.Difficulties.FirstOrDefault();
            // настраиваем частоту обновления кадров в зависимости от платформы
            Application.targetFrameRate = Application.isMobilePlatform ? 
                60 : 
                200;
            // загружаем информацию об учетной записи пользователя
            GameVars.UserAccount.Load();

            // применяем пользовательские настройки
            {
                GameSettings userSettings = GameVars.UserAccount.GameSettings;
                AudioManager audioManager = AudioManager.Instance;
                // подписка на изменение громкости
                userSettings.AudioVolume.OnValueChange.AddListener(audioManager.SetMasterVolume);
                // обновляем значение громкости
                audioManager.SetMasterVolume(userSettings.AudioVolume.Value);

                // качество графики
                userSettings.GraphicsQuality.OnValueChange.AddListener(OnGraphicsSettingsChanged);
                // Each setting is subscribed and then applied once with its stored value, so the
                // engine matches the account immediately and not only after the next change.
                OnGraphicsSettingsChanged(userSettings.GraphicsQuality.Value);
                // интервал обновления кадров
                userSettings.Framerate.OnValueChange.AddListener(OnFramerateChanged);
                // This runs after the platform default set above, so the saved framerate, clamped
                // to 30–1000, replaces 60 or 200.
                OnFramerateChanged(userSettings.Framerate.Value);
                // вертикальная синхронизация
                userSettings.VSync.OnValueChange.AddListener(OnVSyncChanged);
                OnVSyncChanged(userSettings.VSync.Value);

                // проверяем активность режима localization debug
                if (Application.isEditor && debugENLanguage)
                {
                    // устанавливаем локализацию на английском
                    LocalizationManager.SetLocalization(SystemLanguage.English);
                }
                else
                {
                    // устанавливаем локализацию в зависимости от языка системы
                    LocalizationManager.SetLocalization(Application.systemLanguage);
                }
            
                // задаем параметр активности экрана, чтобы игра не
                // переходила в сон
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }

            // инициализируем покупку по удалению Advertisement
            IAPManager.AddProduct(new BillingProduct(
                ResourceValues.Billing.DisableAdvertisementId,
                ProductType.NonConsumable,
                () => 
                {
                    // Returning when the flag is already set lets RestorePurchases or the
                    // unlock-all loop replay this callback without saving again.
                    if (GameVars.UserAccount.AdsDisabled.Value)
                    {
                        return;
                    }
                    
                    // устанавливаем отметку о покупке
                    GameVars.UserAccount.AdsDisabled.Value = true;
                    // сохраняем данные
                    GameVars.UserAccount.Save();
                }));

            // покупка всех персонажей 
            IAPManager.AddProduct(new BillingProduct(
                ResourceValues.Billing.UnlockAllId,
                ProductType.NonConsumable,
                () => 
                {
                    // The flag is set before the loop and saved once afterward. The loop replays
                    // every other product's callback and skips this product's own id, so it never
                    // calls itself.
                    if (GameVars.UserAccount.SpecialOfferPurchased.Value)
                    {
                        return;
                    }
                    
                    // помечаем покупку как выполненную
                    GameVars.UserAccount.SpecialOfferPurchased.Value = true;
                    
                    // выполняем покупку всех продуктов из списка
                    foreach (BillingProduct product in IAPManager.GetProducts().Cast<BillingProduct>().Where(p => p != null && p.ProductID != ResourceValues.Billing.UnlockAllId))
                    {
                        if (product is null || product.PurchaseCallback == null)
                        {
                            continue;
                        }
                        
                        Debug.Log($"UNLOCKING PRODUCT: {product.ProductID}");
                        
                        // A throwing callback is logged and the loop moves on, so the remaining
                        // products still unlock and the final Save still runs.
                        try 
                        {
                            product.PurchaseCallback();
                        }
                        catch (Exception exception) 
                        {
                            Debug.LogError($"IL2CPP EXCEPTION CATCH ON PRODUCT: {product.ProductID}");
                            Debug.LogError(exception);
                        }
                    }    
                    
                    // сохраняем данные
                    GameVars.UserAccount.Save();
                }));

            // подключаем элементы управления для приобретения персонажей
            InitializeCharactersPurchases();
            // подключаем обработчик для восстановления покупок
            IAPManager.InitializedEvent.AddListener(RestorePurchases);
            // инициализируем контроллер покупок
            IAPManager.Initialize();
            
            // PLAY GAMES SERVICE
            InitializePlayGamesService();
            // ACHIVEMENTS AND LEADERBOARDS
            InitializeAchievementsAndLeaderboards();
        }

        /// <summary>
        /// Keeping the object across scene loads keeps its settings, purchase and achievement
        /// listeners alive for the whole run.
        /// </summary>
        void Awake()
        {
            // запрещаем уничтожение при смене сцен
            DontDestroyOnLoad(gameObject);
            // скрываем в иерархии окна редактора
            gameObject.hideFlags = hideFlags = HideFlags.HideInHierarchy;
        }

        /// <summary>
        /// Activate makes Play Games the active Unity Social platform. This must happen before
        /// achievement registration, which creates achievements through Social.
        /// </summary>
        private void InitializePlayGamesService()
        {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                .Build();

            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();
        }

        /// <summary>
        /// Registers one completion achievement for each difficulty index from 0 to 3, plus one
        /// that unlocks whenever OnGameFailed is raised.
        /// </summary>
        private void InitializeAchievementsAndLeaderboards()
        {
            RegisterGameFinishedAchievement("YOUR_GAME_FINISHED_ACHIEVEMENT_ID_0", 0);
            RegisterGameFinishedAchievement("YOUR_GAME_FINISHED_ACHIEVEMENT_ID_1", 1);
            RegisterGameFinishedAchievement("YOUR_GAME_FINISHED_ACHIEVEMENT_ID_2", 2);
            RegisterGameFinishedAchievement("YOUR_GAME_FINISHED_ACHIEVEMENT_ID_3", 3);

            // died from monster
            RegisterAchievement("YOUR_GAME_FAILED_ACHIEVEMENT_ID", achievement =>
                GameVars.OnGameFailed.AddListener(
                    () => achievement.Unlock()));
        }

        /// <summary>
        /// The listener fires on every OnGameFinished and unlocks only when the current difficulty
        /// is the same object as Difficulties[difficultyIndex]. For example, finishing on the entry
        /// at index 2 unlocks only the achievement registered with 2. Difficulties must hold an
        /// entry at that index when the event is raised.
        /// </summary>
        private void RegisterGameFinishedAchievement(string achievementId, int difficultyIndex)
        {
            RegisterAchievement(achievementId, achievement =>
                GameVars.OnGameFinished.AddListener(
                    () => 
                    {
                        if (GameVars.DifficultySettings != DifficultySettings.Difficulties[difficultyIndex])
                        {
                            return;
                        }

                        achievement.Unlock();
                    }));
        }

        /// <summary>
        /// Creates the achievement through the active Social platform and records it in the
        /// SocialManager's list. It then hands the achievement to the builder, which attaches the
        /// event listener that will unlock it.
        /// </summary>
        private void RegisterAchievement(string achievementId, Action<IAchievement> unlockerBuilderFunction)
        {
            // создаем ачивку для получения после завершения
            IAchievement achievement = UnityEngine.Social.CreateAchievement();
            achievement.id = achievementId;
            // добавляем ачивку в контроллер по ачивкам
            GameVars.SocialManager.Achievements.Add(achievement);
            // регистрируем начисление ачивки
            unlockerBuilderFunction(achievement);
        }

        private void OnGraphicsSettingsChanged(int level)
        {
            QualitySettings.SetQualityLevel(level);
        }

        private void OnFramerateChanged(int value)
        {
            // Keeps the target in range: a stored 10 becomes 30 and 5000 becomes 1000.
            Application.targetFrameRate = Mathf.Clamp(value, 30, 1000);
        }

        private void OnVSyncChanged(int value)
        {
            // Negative values turn VSync off; 1 syncs to every vertical blank and 2 to every
            // second one.
            QualitySettings.vSyncCount = (value < 0) ? 0 : value;
        }

        private void InitializeCharactersPurchases()
        {
            // для всех с идентификатором - регистрируем их в системе покупок
            foreach (MonsterVariationInfo characterInfo in MonsterDatabase.Items)
            {
                // Monsters with no product id are not sold through IAP and get no product.
                if (string.IsNullOrEmpty(characterInfo.locker.unlockerIAPProductId)) continue;
                RegisterIAPProductForCharacter(characterInfo);
            }
        }

        /// <summary>
        /// The callback unlocks the monster under its product id. If the monster is already
        /// unlocked it only logs a warning, so a replay from restore does not save again.
        /// </summary>
        private void RegisterIAPProductForCharacter(MonsterVariationInfo info)
        {
            // регистрируем в системе покупок
            IAPManager.AddProduct(
                new BillingProduct(
                    info.locker.unlockerIAPProductId, 
                    ProductType.NonConsumable, 
                    () =>
                    {
                        if (GameVars.UserAccount.CharacterUnlocked(info.locker.unlockerIAPProductId))
                        {
                            Debug.LogWarning($"Character '{info.locker.unlockerIAPProductId}' aready unlocked");
                            return;
                        }
                        
                        GameVars.UserAccount.UnlockCharacter(info.locker.unlockerIAPProductId);
                        GameVars.UserAccount.Save();
                    }));
        }

        /// <summary>
        /// Runs when IAPManager raises its initialized event. It calls the purchase callback of
        /// every registered product the store holds a receipt for, so the account flags match what
        /// the store reports as owned.
        /// </summary>
        private void RestorePurchases()
        {
            Debug.Log("IAP RESTORING STARTED");

            Product nativeProduct = null;

            foreach (BillingProduct product in IAPManager.GetProducts().Cast<BillingProduct>().Where(p => !(p is null)))
            {
                if (product is null) continue;
                nativeProduct = null;

                try 
                {
                    // A lookup failure is logged and only that product is skipped; the restore
                    // carries on.
                    nativeProduct = IAPManager.Controller.GetNativeProduct(product);
                }
                catch (Exception e)
                {
                    Debug.LogError("IL2CPP EXCEPTION CATCH");
                    Debug.LogError(e);
                    continue;
                }

                if (nativeProduct == null)
                {
                    Debug.Log($"Native product for product '{product.ProductID}' not found");
                    continue;
                }

                // Only products with a receipt are replayed, and the callbacks' own checks keep
                // already-applied ones from saving twice.
                if (nativeProduct.hasReceipt)
                {
                    if (product.PurchaseCallback != null)
                    {
                        try 
                        {
                            product.PurchaseCallback();
                        }
                        catch (Exception e) 
                        {
                            Debug.LogError("IL2CPP EXCEPTION CATCH");
                            Debug.LogError(e);
                            continue;
                        }

                        Debug.Log($"Product: {product.ProductID}. Restored");
                    }
                    else
                    {
                        Debug.Log($"Product: {product.ProductID}. Purchase callback not defined");
                    }

                }
                else
                {
                    Debug.Log($"Product: {product.ProductID}. Has no receipt");
                }
            }

            Debug.Log("IAP RESTORING COMPLETED");
        }
    }
}
