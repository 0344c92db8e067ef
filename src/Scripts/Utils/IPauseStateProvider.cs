using System;

namespace Assets.Scripts.Utils
{
    /// <summary>
    /// Reports when the application goes to the background and comes back.
    /// </summary>
    public interface IPauseStateProvider
    {
        event EventHandler<ApplicationPauseArgs> ApplicationPause;
    }
}
