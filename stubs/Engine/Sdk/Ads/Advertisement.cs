// Stand-in for Unity Ads (ad network not available here): a rewarded video is always ready and runs to its end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public string gamerSid { get; set; }

        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady()
        {
            return true;
        }

        public static bool IsReady(string placementId)
        {
            return true;
        }

        /// <summary>
        /// Plays nothing: reports the video as watched to the end, at once.
        /// </summary>
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.LogFormat("Advertisement.Show: placement {0}, gamerSid {1}: {2}",
                placementId, options?.gamerSid, ShowResult.Finished);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
