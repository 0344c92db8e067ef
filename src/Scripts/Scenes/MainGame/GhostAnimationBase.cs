using UnityEngine;

namespace Assets.Scripts.Scenes.MainGame
{
    /// <summary>
    /// Базовый класс для анимаций призрачных букв
    /// </summary>
    public abstract class GhostAnimationBase: MonoBehaviour
    {
        /// <summary>
        /// Длительность анимации (в секундах)
        /// </summary>
        [Tooltip("Animation duration in sec")]
        public float Duration;

        /// <summary>
        /// Метод для запуска анимации
        /// </summary>
        public abstract void Run();
    }
}
