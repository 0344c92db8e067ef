/*
 * Shares a screenshot or text, with a Sharing event. The screenshot subject and message default to
 * empty.
 */
using System;

namespace Assets.Scripts.Services
{
    public interface INativeSharingService
    {
        event Action Sharing;

        void ShareScreenshot(string subject = "", string message = "");
        void ShareText(string subject, string message);
    }
}
