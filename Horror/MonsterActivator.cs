/*
 * Keeps only the monster the player picked. On Awake each activator compares
 * GameVars.SelectedMonster with its inspector-set variation and either activates its monsters
 * object or destroys its own GameObject.
 */
using UnityEngine;

using Horror.Monsters;

namespace Horror
{
    /// <summary>
    /// Компонент для активации игровых объектов. Активирует <see cref="monsters"/> если выбранный
    /// монстр совпадает с <see cref="variation"/>. Если нет -
    /// то уничтожает <see cref="gameObject"/>.
    /// </summary>
    /// <param name="monsters">
    /// Игровой объект с компонентом монстран и поведением по обработке спауна.
    /// </param>
    /// <param name="variation">
    /// Информация о варации монстра
    /// </param>
    [System.Serializable]
    public class MonsterActivator : MonoBehaviour
    {
        [SerializeField] public MonsterVariationInfo variation;
        [SerializeField] public GameObject monsters;

        void Awake()
        {
            // получаем информацию о текущем монстре
            MonsterVariationInfo currentMonster = GameVars.SelectedMonster;
            
            // This is a plain == comparison, so variation must be the very entry stored in
            // SelectedMonster, such as the database's first item set by GameInitializer.
            if (currentMonster == variation)
            {
                // активируем объект монстра
                monsters.SetActive(true);
                return;
            }
            
            // уничтожаем объект
            Object.Destroy(gameObject);
        }
    }
}
