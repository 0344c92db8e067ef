/*
 * Base behaviour for a power-up button. It shows the owned amount on an icon button; a click calls
 * the overridable OnActivate when the amount is positive, and otherwise toggles a buy prompt and
 * opens the power-up shop for this power-up's pack. The pack is requested from the pack provider
 * the first time Data is set or on Restore, and arrives through PacksReceived. Amount changes
 * reported by the power-ups monitor for the same power-up are written back through Data so the
 * label follows.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Network.DataProviders.PowerupsProviders;
using Assets.Scripts.Scenes.MainGame.PowerUps;
using Assets.Scripts.Scenes.Shop;
using Assets.Scripts.UI;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
	public class PowerUpControllerBase : MonoBehaviour
	{
		public bool Interactable 
		{
			get
			{
				return IconTextButton.Button.interactable;
			}

			set
			{
				IconTextButton.Button.interactable = value;
			}
		}

		[SerializeField]
		IconTextButton IconTextButton;

		[SerializeField]
		BuyBonusMessageBox BuyBonusMessageBox;

		[SerializeField]
		AudioSource _buttonClickSfx;

		PowerUpPack _powerUpPack;
		PowerUpInfo _data;
		
		IPowerUpPackProvider _packProvider;
		IPowerUpsMonitor _powerUpsMonitor;
		IGameProcessController _gameProcessController;

		/// <summary>
		/// Setting Data updates the label and, until a pack is known, asks the provider for packs.
		/// </summary>
		public virtual PowerUpInfo Data
		{
			get { return _data; }
			set
			{
				_data = value;

                if(_powerUpPack == null)
                    GetPowerPack();

				IconTextButton.TextInt = _data.Amount;
			}
		}

		
		[Inject]
		void Init(IPowerUpPackProvider packProvider, IPowerUpsMonitor powerUpsMonitor, IGameProcessController gameProcessController)
		{
			_powerUpsMonitor = powerUpsMonitor;
			_packProvider = packProvider;
			_gameProcessController = gameProcessController;

			_powerUpsMonitor.PowerUpAmountChanged += OnAmountChanged;

			IconTextButton.Button.onClick.AddListener(OnClick);
		}

		protected virtual void Awake()
		{
			// Try to find out Icon Button
			IconTextButton = IconTextButton ?? GetComponent<IconTextButton>();
		}

		protected virtual void OnDestroy()
		{
			if (_powerUpsMonitor != null)
				_powerUpsMonitor.PowerUpAmountChanged -= OnAmountChanged;

			_packProvider.PacksReceived -= OnPackReceived;
			IconTextButton.Button.onClick.RemoveListener(OnClick);
		}

		/// <summary>
		/// Ignored until the pack has arrived, since the power-up is matched through it;
		/// reassigning Data refreshes the label.
		/// </summary>
		void OnAmountChanged(object sender, PowerUpAmountChangedArgs e)
		{
			if (_powerUpPack == null || e.PowerUp != _powerUpPack.PowerUp)
				return;

            _data.Amount = e.CurrentAmount;
            Data = _data;
		}

		void OnPackReceived(object sender, PowerUpPacksReceivedArgs e)
		{
			// First needs a pack for _data.PowerUp in the reply, otherwise it throws
			// InvalidOperationException.
			_powerUpPack = e.Packs.First(p => p.PowerUp == _data.PowerUp);
		}

		void OnClick()
		{
			if(_data.Amount > 0)
			{
				OnActivate();
			}
			else
			{
				OnZeroAmountActivate();
			}
		}

		protected virtual void OnActivate()
		{
			Debug.LogFormat("Activate power up {0}", name);
		}

        /// <summary>
        /// Does nothing before the pack is known; the click toggles the prompt, opening it with the
        /// shop when hidden and closing it when shown.
        /// </summary>
        protected void OnZeroAmountActivate()
        {
            if (_powerUpPack == null)
                return;

			if (_buttonClickSfx != null)
            {
                _buttonClickSfx.Play();
            }

            if (!BuyBonusMessageBox.IsShown)
            {
                _gameProcessController.ActivatePowerUpShop(_powerUpPack);
                BuyBonusMessageBox.Show(_powerUpPack);
            }
            else
            {
                BuyBonusMessageBox.Close();
            }
        }
		public virtual void Restore(GameTimeLineDetector state)
		{
			GetPowerPack();
		}

        /// <summary>
        /// Subscribes before requesting so the reply is caught; the handler is removed in
        /// OnDestroy.
        /// </summary>
        void GetPowerPack()
        {
            if (_powerUpPack != null)
                return;

            _packProvider.PacksReceived += OnPackReceived;
			_packProvider.GetPowerups();
		}
	}
}
