/*
 * Event data naming a user by id and whether that user is a guest; both values are fixed at
 * construction.
 */
using System;
using JetBrains.Annotations;

namespace Assets.Scripts.Scenes.Lobby
{
    public class GameUserIsReadyArgs : EventArgs
    {
        [UsedImplicitly]
        public string Id { get;private set; }
        [UsedImplicitly]
        public bool IsGuest { get;private set; }

        public GameUserIsReadyArgs(string id,
                                   bool isGuest)
        {
            Id = id;
            IsGuest = isGuest;
        }
    }
}
