// Stand-in for Unity Ads' legacy API (UnityEngine.Advertisements): every ad "plays" at once and reports NextResult.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // Stand-in only, for tests: the result every following ad reports (Finished unless a test sets another).
        public static ShowResult NextResult = ShowResult.Finished;

        // Stand-in only, for tests: the placements shown, in order.
        public static readonly List<string> ShownPlacements = new List<string>();

        static Advertisement()
        {
            // Initialization stays, as the game initializes the SDK only once per process.
            EngineLoop.OnReset += () =>
            {
                NextResult = ShowResult.Finished;
                ShownPlacements.Clear();
            };
        }

        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId)
        {
            Initialize(gameId, false);
        }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady()
        {
            return isInitialized;
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized;
        }

        public static void Show(string placementId)
        {
            Show(placementId, null);
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = ShowResult.Failed;
            if (IsReady(placementId))
            {
                ShownPlacements.Add(placementId);
                result = NextResult;
            }
            else
            {
                Debug.LogWarning($"Advertisement '{placementId}' is not ready");
            }

            showOptions?.resultCallback?.Invoke(result);
        }
    }
}
