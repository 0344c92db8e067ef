/*
 * Dialog that takes an ArenaResourceDto, fills the rules view with it and shows itself. Any other
 * object, or null, returns without showing.
 */
using System;
using UnityEngine;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.UI;

namespace Assets.Scripts.Scenes.Lobby
{
    public class ArenaRulesDialogView : MessageBoxBase
    {
        [SerializeField] ArenaRulesView _rulesView = null;

        /// <summary>
        /// The "as" cast yields null for a wrong type, which the check below turns into a silent
        /// return.
        /// </summary>
        public override void Show(object dataObject, Action<object> onConfirm = null)
        {
            var arenaData = dataObject as ArenaResourceDto;

            if (arenaData == null)
                return;

            _rulesView.SetData(arenaData);

            Show();
        }
    }
}
