using Assets.Scripts.Localization;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    /// <summary>
    /// Makes a row of letter tiles: one clone of the tile prefab per letter under the parent, named Char0, Char1, …
    /// in order, each with its position as ReturnIndex and scored in the user's dictionary language.
    /// </summary>
    public class CharFactory : MonoBehaviour
    {
        [SerializeField] private CharController _charPrefab;

        private ICharScoreProvider _charScoreProvider;
        private ILocalizationService _localizationService;

        [Inject]
        private void Init(ICharScoreProvider charScoreProvider, ILocalizationService localizationService)
        {
            _charScoreProvider = charScoreProvider;
            _localizationService = localizationService;
        }

        /// <summary>
        /// Tiles given an enter handler are letter-row tiles; the others are word cells.
        /// </summary>
        public CharController[] CreateChars(char[] chars, Transform parent, CharState state, bool isScoreVisible,
                                            ICharPressHandler charPressHandler, IEnterPressHandler enterPressHandler = null)
        {
            string locale = _localizationService.GetUserDictionary();
            CharType charType = enterPressHandler != null ? CharType.CharSetChar : CharType.WordChar;
            CharController[] result = new CharController[chars.Length];
            for (int i = 0; i < chars.Length; i++)
            {
                CharController charController = Instantiate(_charPrefab, parent);
                charController.name = "Char" + i;
                charController.gameObject.SetActive(true);
                charController.Init(chars[i], state, isScoreVisible, locale, _charScoreProvider, charPressHandler,
                                    enterPressHandler, charType, null);
                charController.ReturnIndex = i;
                result[i] = charController;
            }
            return result;
        }
    }
}
