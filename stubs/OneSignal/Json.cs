// Stand-in for the OneSignal push SDK's bundled JSON helper (SDK not available here): serializes with Newtonsoft.Json.
using Newtonsoft.Json;

namespace OneSignalPush.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
