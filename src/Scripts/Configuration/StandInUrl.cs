using System;

namespace Assets.Scripts.Configuration
{
    /// <summary>
    /// The one setting of stand-in runs: when GAME_STANDIN_URL is set (e.g. http://127.0.0.1:5080), every outside
    /// host the code calls is reached at {GAME_STANDIN_URL}/{host}{path} instead; websocket addresses get ws://.
    /// Unset, the code's own addresses stand.
    /// </summary>
    public static class StandInUrl
    {
        public static string Replace(string url)
        {
            var standIn = Environment.GetEnvironmentVariable("GAME_STANDIN_URL");
            if (string.IsNullOrEmpty(standIn))
            {
                return url;
            }

            standIn = standIn.TrimEnd('/');
            if (url.StartsWith("ws", StringComparison.Ordinal))
            {
                standIn = "ws" + standIn.Substring(4);
            }
            return standIn + "/" + url.Substring(url.IndexOf("://", StringComparison.Ordinal) + 3);
        }
    }
}
