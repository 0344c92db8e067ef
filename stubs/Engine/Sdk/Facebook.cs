// Stand-in for the Facebook SDK's Facebook.Unity namespace (SDK not available here): the game imports it but uses no type from it.
namespace Facebook.Unity
{
    internal static class FacebookNamespacePlaceholder
    {
    }
}
