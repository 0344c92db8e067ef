/*
 * Event data for a pause change: IsPause separates pause from resume, and IsExternal marks pauses
 * that PauseHandler ignores.
 */
using System;

namespace Assets.Scripts.Utils
{
    public class ApplicationPauseArgs : EventArgs
    {
        public bool IsPause { get; private set; }
        public bool IsExternal { get; private set; }
        
        public ApplicationPauseArgs(bool isPause, bool isExternal)
        {
            IsPause = isPause;
            IsExternal = isExternal;
        }
    }
}
