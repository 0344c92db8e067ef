/*
 * Shows the icon of one PowerUp value by finding its sprite in a serialized description table. The
 * icon is refreshed in Awake and whenever the PowerUp property is set through the setter.
 */
using System.Linq;
using Assets.Scripts.Domain;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Utils
{
    public class PowerUpView: MonoBehaviour
    {
        public Image Icon;
        public PowerUpDescription[] PowerUps;
        
        [SerializeField]
        private PowerUp _powerUp;
        public PowerUp PowerUp
        {
            get { return _powerUp; }
            set
            {
                // UpdateVisuals runs only when SetStruct returns true.
                if(PropertySetter.SetStruct(ref _powerUp, value))
                {
                    UpdateVisuals();
                }
            }
        }

        private void UpdateVisuals()
        {
            // First throws if no description matches, so every PowerUp value shown needs an entry
            // in PowerUps.
            var description = PowerUps.First(p => p.PowerUp == _powerUp);
            Icon.sprite = description.Sprite;
        }

        private void Awake()
        {
            // Refreshes the visuals from the serialized value so the icon matches it at start.
            UpdateVisuals();
        }
    }
}
