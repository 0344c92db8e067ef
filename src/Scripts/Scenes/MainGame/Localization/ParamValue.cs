/*
 * Serializable pairing of a power-up with the localization parameter managers tied to it.
 */
using Assets.Scripts.Domain;
using I2.Loc;
using System;

namespace Assets.Scripts.Scenes.MainGame.Localization
{
    [Serializable]
    public struct ParamValue
    {
        public PowerUp PowerUp;
        public LocalizationParamsManager[] Managers;
    }
}
