/*
 * Event arguments for the start of a round; they carry no data.
 */
using System;

namespace Assets.Scripts.Scenes.MainGame
{
    public class StartRoundArgs : EventArgs
    {
    }
}
