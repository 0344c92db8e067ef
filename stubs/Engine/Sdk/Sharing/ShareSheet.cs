// Stand-in for the native share-sheet plugin (no phone share sheet here): records and logs each share it is given.
using System.Collections.Generic;
using UnityEngine;

namespace NativeSharing
{
    public class SharedItem
    {
        public string Subject { get; set; }
        public string Text { get; set; }
        public bool IsScreenshot { get; set; }
    }

    public static class ShareSheet
    {
        private static readonly List<SharedItem> _shared = new List<SharedItem>();

        // Every share so far, in order (for the host and tests).
        public static IList<SharedItem> Shared
        {
            get { return _shared; }
        }

        public static void ShareText(string subject, string text)
        {
            Record(subject, text, false);
        }

        // The native side captures the screen itself; here there is no screen, so only the texts are kept.
        public static void ShareScreenshot(string subject, string text)
        {
            Record(subject, text, true);
        }

        private static void Record(string subject, string text, bool isScreenshot)
        {
            _shared.Add(new SharedItem { Subject = subject, Text = text, IsScreenshot = isScreenshot });
            Debug.LogFormat("ShareSheet.{0}: subject '{1}', text '{2}'", isScreenshot ? "ShareScreenshot" : "ShareText", subject, text);
        }
    }
}
