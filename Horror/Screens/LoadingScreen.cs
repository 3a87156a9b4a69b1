/*
 * Displays scene-loading progress on a slider. One instance is created lazily from a Resources
 * prefab on first access and is kept across scene loads. Callers attach an AsyncOperation, and a
 * coroutine copies its progress to the slider once per frame until the operation is done.
 */
using Horror.Activities;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Horror.Screens
{
    [Serializable]
    public sealed class LoadingScreen : AnimatableActivity
    {
        [SerializeField] Slider m_ProgressSlider;

        Coroutine m_ProgressHandlerCoroutine;
        static LoadingScreen m_Instance;

        public static LoadingScreen Instance
        {
            get
            {
                // If the instance was destroyed, Unity's null comparison is true and a fresh copy
                // is instantiated.
                if (m_Instance == null)
                    m_Instance = InstantiateLoadingScreen();

                return m_Instance;
            }
        }

        static LoadingScreen InstantiateLoadingScreen()
        {
            var prefab = Resources.Load<LoadingScreen>("UI/LoadingUI");
            return Instantiate(prefab);
        }

        #region MonoBehaviour

        private void Awake()
        {
            // Keeps the loading UI alive while the scene it was created in unloads.
            DontDestroyOnLoad(gameObject);
        }

        #endregion

        #region Actions

        public void ClearProgress()
        {
            UpdateProgress(0f);
        }

        public void SetProgressHandler(AsyncOperation operation)
        {
            // Any earlier routine is stopped first, so only one operation drives the slider at a
            // time.
            RemoveProgressHandler();

            m_ProgressHandlerCoroutine = StartCoroutine(ProgressHandlerRoutine(operation));
        }

        public void RemoveProgressHandler()
        {
            if (m_ProgressHandlerCoroutine == null)
                return;

            StopCoroutine(m_ProgressHandlerCoroutine);

            m_ProgressHandlerCoroutine = null;
        }

        #endregion

        #region Helpers

        void UpdateProgress(float value)
        {
            m_ProgressSlider.value = value;
        }

        IEnumerator ProgressHandlerRoutine(AsyncOperation operation)
        {
            ClearProgress();

            // The do-while runs at least once, so an operation that is already done still writes
            // its progress once before the routine ends.
            do
            {
                UpdateProgress(operation.progress);

                yield return null;

            } while (!operation.isDone);
        }

        #endregion
    }
}
