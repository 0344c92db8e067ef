using System;
using Assets.Scripts.Domain.Dto.Resources;

namespace Assets.Scripts.Scenes.Domain
{
    /// <summary>
    /// Carries the arena the player chose and, for a private table, its room code.
    /// </summary>
    public class ArenaSelectedArgs : EventArgs
    {
        public ArenaResourceDto Arena { get; private set; }
        public string RoomCode { get; private set; }

        public ArenaSelectedArgs(ArenaResourceDto arena, string roomCode)
        {
            Arena = arena;
            RoomCode = roomCode;
        }
    }
}
