/*
 * Calls GameInitializer.Initialize automatically before the first scene loads, so no scene needs
 * to contain it.
 */
using UnityEngine;

namespace Horror
{
    public static class RuntimeInitializer
    {
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        static void ConfigureBefore()
        {
            GameInitializer.Initialize();
        }
    }
}
