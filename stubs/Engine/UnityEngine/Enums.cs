// Stand-in for UnityEngine's small enums (engine not available here): LogType, HideFlags, SystemLanguage.
namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    /// <summary>
    /// Lists only some of Unity's SystemLanguage members, each keeping its Unity number.
    /// </summary>
    public enum SystemLanguage
    {
        Belarusian = 3,
        English = 10,
        French = 14,
        German = 15,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        Ukrainian = 38,
        Unknown = 42
    }
}
