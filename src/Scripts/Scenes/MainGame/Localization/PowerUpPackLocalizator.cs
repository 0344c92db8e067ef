/*
 * Writes the current bonus seconds and each power-up pack's amount into localization parameters,
 * so pack texts show live numbers. Game-state events supply the seconds and pack events supply the
 * packs. Whichever arrives second triggers a refresh, because a game-state event replays the last
 * cached packs. Until a game state arrives, the seconds parameter is written as 0. Packs whose
 * power-up has no entry in _powerups are skipped.
 */
using System.Linq;
using I2.Loc;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame.Localization
{
    using Network.DataProviders;
    using Scenes.Shop;
    using Assets.Scripts.Domain;

    public class PowerUpPackLocalizator : MonoBehaviour
    {  
        public const string PARAM_ADD_TIME_SEC = "SEC_FOR_ADDING";
        public const string PARAM_PACK_AMOUNT = "PACK_AMOUNT";

        /// <summary>
        /// Inspector table that maps a power-up to the parameter managers that show it; only the
        /// first entry for a power-up is used.
        /// </summary>
        [UsedImplicitly][SerializeField] private ParamValue[] _powerups;
        private int _addTimeSec;

        [Inject]
        private void Init(IPowerUpPackProvider powerUpPackProvider, IGameStateSyncProvider syncProvider)
        {
            _syncProvider = syncProvider;
            _powerUpPackProvider = powerUpPackProvider;

            _syncProvider.GameStateSync += OnGameReceived;
            _syncProvider.GameProcessRestoring += OnGameReceived;

            _powerUpPackProvider.PacksReceived += OnPackReceived;
        }

        [UsedImplicitly]
        private void OnDestroy()
        {
            _syncProvider.GameStateSync -= OnGameReceived;
            _syncProvider.GameProcessRestoring -= OnGameReceived;

            _powerUpPackProvider.PacksReceived -= OnPackReceived;
        }



        private void OnGameReceived(object sender, GameStateReceivedArgs e)
        {
            _addTimeSec = (int) e.State.BonusTimeSec;

            // Replays the cached packs so texts already showing the old seconds are updated;
            // nothing is replayed before the first non-empty pack list.
            if (_packs != null)
            {
                OnPackReceived(this, new PowerUpPacksReceivedArgs(_packs));
            }
        }

        private IPowerUpPackProvider _powerUpPackProvider;
        private PowerUpPack[] _packs;

        private void OnPackReceived(object sender, PowerUpPacksReceivedArgs e)
        {
            // A null or empty list leaves the cached packs and the current texts untouched.
            if(e.Packs == null || e.Packs.Length == 0)
            {
                return;
            }

            _packs = e.Packs;

            foreach (var powerUpPack in e.Packs)
            {                
                DoLocalization(powerUpPack);
            }

        }

        private void DoLocalization(PowerUpPack powerUpPack)
        {
            if (_powerups == null || _powerups.Length == 0)
            {
                // Logs once per pack while the inspector table is empty.
                Debug.LogWarningFormat("PowerPackLocalizator is not initialized, gameobject = {0}", name);
                return;
            }

            if (powerUpPack == null)
            {
                return;
            }

            if (!_powerups.Any(p => p.PowerUp == powerUpPack.PowerUp))
            {
                return;
            }

            var powerUpParamValue = _powerups.First(p => p.PowerUp == powerUpPack.PowerUp);

            if ((powerUpParamValue.Managers == null) || (powerUpParamValue.Managers.Length == 0))
            {
                return;
            }

            // Every manager linked to the power-up gets both parameters, whether or not its text
            // uses them.
            foreach (var localizationParamsManager in powerUpParamValue.Managers)
            {
                localizationParamsManager.SetParameterValue(PARAM_ADD_TIME_SEC, _addTimeSec.ToString(), true);
                localizationParamsManager.SetParameterValue(PARAM_PACK_AMOUNT, powerUpPack.Amount.ToString(), true);
            }
        }

        private IGameStateSyncProvider _syncProvider;
        
    }
}
