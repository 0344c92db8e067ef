/*
 * Event data carrying an array of LevelUpDto; it is a public writable field, not a read-only
 * property.
 */
using System;
using Assets.Scripts.Domain.Dto.Resources;

namespace Assets.Scripts.Network.DataProviders
{
    public class LevelUpInfoReceivedArgs : EventArgs
    {
        public LevelUpDto[] LevelUpDtos;

        public LevelUpInfoReceivedArgs(LevelUpDto[] levelUpDtos)
        {
            LevelUpDtos = levelUpDtos;
        }
    }
}
