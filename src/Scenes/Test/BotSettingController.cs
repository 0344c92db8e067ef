/*
 * Gives the two injected bots their ids. Each time an arena is chosen to play, it copies that
 * arena's id to every bot so they can start the same arena.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Scenes.Domain;
using UnityEngine;
using Zenject;

namespace Assets.Scenes.Test
{
    public class BotSettingController : IDisposable
    {
        private IGameController _gameController;
        private List<FakeClient> _bots;

        /// <summary>
        /// The list must hold at least two bots, or the indexing throws. The ids must be set before
        /// each FakeClient's Start, because Start builds that bot's auth from its id.
        /// </summary>
        [Inject]
        private void Init(IGameController gameController, List<FakeClient> bots)
        {
            _bots = bots;
            _bots[0].Id = "BOT_1_TOKEN_PLACEHOLDER";
            _bots[1].Id = "BOT_2_TOKEN_PLACEHOLDER";
            _gameController = gameController;
            _gameController.ArenaSelectedToPlay += OnArenaSelected;
        }

        private void OnArenaSelected(object sender, ArenaSelectedArgs e)
        {
            foreach (var bot in _bots)
            {
                bot.ArenaId = e.Arena.Info.Id;
            }
        }

        /// <summary>
        /// The null check covers disposal when Init never ran.
        /// </summary>
        public void Dispose()
        {
            if (_gameController != null)
            {
                _gameController.ArenaSelectedToPlay -= OnArenaSelected;
            }
        }
    }
}
