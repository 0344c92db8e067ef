using System;
using Assets.Scripts.Domain;
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    /// <summary>
    /// The icon shown for one power-up.
    /// </summary>
    [Serializable]
    public class PowerUpDescription
    {
        public PowerUp PowerUp;
        public Sprite Sprite;
    }
}
