/*
 * Turns target on or off from the user's graphics quality setting and listens to the account's
 * GraphicsQuality for as long as the component exists.
 */
using UnityEngine;

namespace Horror
{
    /// <summary>
    /// Компонент для активации игровых объектов. Активирует <see cref="target"/> если относительный
    /// уровень качества графики не меньше <see cref="qualityWeight"/>. Если нет -
    /// то деактивирует <see cref="target"/>.
    /// </summary>
    [System.Serializable]
    public class QualitySettingsActivator : MonoBehaviour
    {
        [SerializeField] public GameObject target;
        [SerializeField, Range(0f, 1f)] public float qualityWeight = 1f;

        void Start()
        {
            // подписываемся на событие изменения графики и вызываем его,
            // чтобы активировать зависимые компоненты
            ResponsiveValue<int> responsiveGraphicsQuality = GameVars.UserAccount.GameSettings.GraphicsQuality;
            responsiveGraphicsQuality.OnValueChange.AddListener(OnGraphicsQualityChanged);
            OnGraphicsQualityChanged(responsiveGraphicsQuality.Value);
        }

        void OnDestroy()
        {
            // Removes the listener so the long-lived account event never calls into a destroyed
            // component.
            GameVars.UserAccount.GameSettings.GraphicsQuality.OnValueChange.RemoveListener(OnGraphicsQualityChanged);
        }

        private void OnGraphicsQualityChanged(int level)
        {
            // Normalizes the level to 0..1. With six quality levels, level 3 gives 3 / 5 = 0.6, so
            // a qualityWeight of 0.5 shows target and 0.75 hides it.
            float qValue = (float)level / (QualitySettings.names.Length - 1);
            qValue = Mathf.Clamp01(qValue);
            target.SetActive(qValue >= qualityWeight);
        }
    }
}
