/*
 * Event payload holding the arena array from the arena provider, whether downloaded or cached.
 */
using System;
using Assets.Scripts.Domain.Dto.Resources;

namespace Assets.Scripts.Network.DataProviders
{
    public class ArenaResourcesReceivedArgs : EventArgs
    {
        public ArenaResourceDto[] Arenas { get; private set; }

        public ArenaResourcesReceivedArgs(ArenaResourceDto[] arenas)
        {
            Arenas = arenas;
        }
    }
}
