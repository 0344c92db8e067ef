// Stand-in for UnityEngine's immediate-mode GUI (engine not available here): records the buttons drawn; EngineRuntime.PressGuiButton makes one return true once.
namespace UnityEngine
{
    public class GUI
    {
        public static bool Button(Rect position, string text)
        {
            return EngineRuntime.GuiButton(text);
        }
    }

    public class GUILayout
    {
        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return EngineRuntime.GuiButton(text);
        }
    }

    public sealed class GUILayoutOption
    {
    }
}
