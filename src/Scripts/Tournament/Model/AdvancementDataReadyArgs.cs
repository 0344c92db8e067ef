/*
 * Carries no data; raising the event is the whole message.
 */
using System;

namespace Assets.Scripts.Tournament.Model
{
    public class AdvancementDataReadyArgs : EventArgs
    {
    }
}
