using Assets.Scripts.Scenes.Domain;
using UnityEngine;

namespace Assets.Scripts.Scenes.MainGame
{
    /// <summary>
    /// Maps a chosen word to its intelligence value.
    /// </summary>
    public interface IIntellectEvaluator
    {
        /// <summary>
        /// Получить значение интеллекта, связанное с выбранным словом
        /// </summary>
        /// <param name="word">Выбранное слово</param>
        /// <returns>Значение интеллекта</returns>
        int GetValue(string word);
    }
}
