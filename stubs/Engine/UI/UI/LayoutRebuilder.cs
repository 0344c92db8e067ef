// Stand-in for UnityEngine.UI's LayoutRebuilder (engine not available here): there is no layout to rebuild, so it does nothing.
namespace UnityEngine.UI
{
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
