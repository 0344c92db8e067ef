// Stand-in for UnityEngine's Input and KeyCode (engine not available here): key-up events come from the host via EngineRuntime.PressKeyUp.
namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKeyUp(KeyCode key)
        {
            return EngineRuntime.IsKeyUp(key);
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32
    }
}
