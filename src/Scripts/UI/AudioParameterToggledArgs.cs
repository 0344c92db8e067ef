/*
 * Event arguments that carry a single on/off value, read-only after construction.
 */
using System;

namespace Assets.Scripts.UI
{
    public class AudioParameterToggledArgs : EventArgs
    {
        public bool Value { get; private set; }

        public AudioParameterToggledArgs(bool value)
        {
            Value = value;
        }
    }
}
