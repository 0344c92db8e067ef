/*
 * Decides whether the user's current balance covers a price. When it does not, it ends the
 * private-game long operation and opens the not-enough-money dialog with that price. Check reads
 * the balance from the money service on every call, so it uses whatever value the service holds at
 * that moment.
 */
using Assets.Scripts.Network;
using Assets.Scripts.Scenes;
using Assets.Scripts.Scenes.LongOperation;
using Assets.Scripts.Domain;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class MoneyChecker
    {
        private IMoneyService _moneyService;
        private DialogManager _dialogManager;
        private LongOperationService _longOperationService;


        public MoneyChecker(IMoneyService moneyService, DialogManager dialogManager, LongOperationService longOperationService)
        {
            _moneyService = moneyService;
            _dialogManager = dialogManager;
            _longOperationService = longOperationService;
        }


        /// <summary>
        /// Returns false without opening any dialog when the service has no balance yet. Only a
        /// price the balance cannot cover finishes the operation and shows the dialog.
        /// </summary>
        public bool Check(Price price)
        {
            var userMoney = _moneyService.Money;

            if (userMoney == null)
            {
                Debug.LogWarningFormat("Money Checker has not money for check price = {0}", price);
                return false;
            }

            if (userMoney.CanBuy(price))
                return true;

            Debug.LogFormat("Money checking failed, price = {0}", price);

            _longOperationService.FinishLongOperation(LongOperationType.PrivateGame);
            _dialogManager.Show(Dialog.NotEnoughtMoney, price, null);
            return false;
        }

    }
}
