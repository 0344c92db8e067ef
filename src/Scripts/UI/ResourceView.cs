/*
 * Shows a resource as locked or unlocked, with unlock-level text, by toggling two child views. The
 * lock state is read from the injected availability service when data is assigned. It is cleared
 * when the service reports this resource's id among newly unlocked resources. The subscription is
 * dropped in OnDestroy.
 */
using TMPro;
using UnityEngine;
using I2.Loc;
using Zenject;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Network;

namespace Assets.Scripts.UI
{
    public class ResourceView : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _unlockText;
        [SerializeField]
        private GameObject _lockView;
        [SerializeField]
        private GameObject _unlockView;

        private bool _isLocked;
        private ResourceInfoDto _data;
        private IResourceAvailabilityService _availabilityService;


        [Inject]
        private void Init(IResourceAvailabilityService availabilityService)
        {
            _availabilityService = availabilityService;
            _availabilityService.PlayerResourcesUnlocked += OnUnlock;
        }

        /// <summary>
        /// Events that arrive before any data is assigned are ignored. This handler only unlocks;
        /// it never locks again.
        /// </summary>
        private void OnUnlock(object sender, PlayerResourcesUnlockedArgs e)
        {
            if (_data != null && e.UnlockedResources.ContainsKey(_data.Id))
                IsLocked = false;
        }

        public ResourceInfoDto Data
        {
            get { return _data; }
            // Data must not be null, because its Level and Id are read straight away. The level
            // fills the first placeholder of the localized unlock text.
            set
            {
                _data = value;
                if (_unlockText != null)
                    _unlockText.text = string.Format(ScriptLocalization.city_unlock_level, _data.Level);

                IsLocked = _availabilityService.IsLocked(_data.Id);
            }
        }

        private void OnDestroy()
        {
            if(_availabilityService != null)
                _availabilityService.PlayerResourcesUnlocked -= OnUnlock;
        }



        protected virtual bool IsLocked
        {
            get { return _isLocked; }
            // Every set refreshes both views, even when the value is unchanged. Either view may be
            // left unassigned.
            set
            {
                _isLocked = value;
                if (_lockView != null)
                    _lockView.SetActive(_isLocked);
                if (_unlockView != null)
                    _unlockView.SetActive(!_isLocked);
            }
        }
    }
}
