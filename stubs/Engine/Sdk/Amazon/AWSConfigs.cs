// Stand-in for the AWS SDK's AWSConfigs (SDK not available here): holds the settings the game gives it.
using System;

namespace Amazon
{
    public static class AWSConfigs
    {
        public enum HttpClientOption
        {
            UnityWebRequest
        }

        public static HttpClientOption HttpClient { get; set; }

        public static TimeSpan? ManualClockCorrection { get; set; }
    }
}
