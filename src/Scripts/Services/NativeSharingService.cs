using System;
using NativeSharing;

namespace Assets.Scripts.Services
{
    /// <summary>
    /// Hands texts and screenshots to the platform share sheet and raises Sharing once the sheet
    /// has been given them.
    /// </summary>
    public class NativeSharingService : INativeSharingService
    {
        public event Action Sharing;

        public void ShareScreenshot(string subject = "", string message = "")
        {
            ShareSheet.ShareScreenshot(subject, message);
            OnSharing();
        }

        public void ShareText(string subject, string message)
        {
            ShareSheet.ShareText(subject, message);
            OnSharing();
        }

        protected virtual void OnSharing()
        {
            Sharing?.Invoke();
        }
    }
}
