/*
 * Audio volumes and toggles plus the user dictionary, all readable and writable.
 */
namespace Assets.Scripts.Scenes
{
    public interface ISettingStorage
    {
        float MusicVolume { get; set; }
        float SfxVolume { get; set; }
        bool SfxEnabled { get; set; }
        bool MusicEnabled { get; set; }
        string UserDictionary { get; set; }
    }
}
