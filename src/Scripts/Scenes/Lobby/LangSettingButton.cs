/*
 * A setting-select button that carries the dictionary language it represents, assigned in the
 * inspector.
 */
using Assets.Scripts.Localization;

namespace Assets.Scripts.Scenes.Lobby
{
    public class LangSettingButton : SettingButtonSelect
    {
        public DictionaryLanguage Language;
    }
}
