/*
 * When the game controller reports that arena help was activated, shows the arena rules dialog for
 * that arena and remembers its id. Confirming the dialog detaches the handler, drops the dialog
 * reference and selects that arena to play. The help subscription is made in Init and removed in
 * OnDestroy.
 */
using System;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.UI;
using UnityEngine;

namespace Assets.Scripts.Scenes.Lobby
{
    public class ArenaRulesController : MonoBehaviour
    {
        IGameController _gameController;
        DialogManager _dialogManager;
        MessageBoxBase _arenaRulesDialog;
        string _arenaId;

        [Zenject.Inject]
        void Init(IGameController gameController, DialogManager dialogManager)
        {
            _gameController = gameController;
            _dialogManager = dialogManager;
            _gameController.ArenaHelpActivated += ArenaHelpActivatedHandler;
        }

        void OnDestroy()
        {
            _gameController.ArenaHelpActivated -= ArenaHelpActivatedHandler;
        }

        void ArenaHelpActivatedHandler(object sender, ArenaSelectedArgs e)
        {
            // Overwritten on each activation, so a confirmation always selects the arena shown
            // most recently.
            _arenaId = e.Arena.Info.Id;
            _arenaRulesDialog = _dialogManager.Get(Dialog.ArenaRules);
            // Removed first, so an opening closed without a confirmation leaves no second handler.
            _arenaRulesDialog.Confirmed -= ConfirmedHandler;
            _arenaRulesDialog.Confirmed += ConfirmedHandler;
            _arenaRulesDialog.Show(e.Arena, null);
        }

        void ConfirmedHandler(object sender, EventArgs e)
        {
            // Detached here so the dialog, when reused later, does not call this handler twice.
            _arenaRulesDialog.Confirmed -= ConfirmedHandler;
            _arenaRulesDialog = null;
            _gameController.SelectArenaToPlay(_arenaId);
        }
    }
}
