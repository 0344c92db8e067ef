/*
 * Maps a word's length to an intelligence value from a six-entry table, one entry per length from
 * 3 to 8. The table is reloaded each time the game process starts. It comes from the selected
 * arena's "intelligence" meta entry, read as comma-separated integers, or from the built-in
 * defaults when that entry is absent. Dispose removes the start subscription.
 */
using System;
using System.Linq;
using Assets.Scripts.Scenes.Domain;
using UnityEngine;

namespace Assets.Scripts.Scenes.MainGame
{
    public class IntellectEvaluator : IIntellectEvaluator, IDisposable
    {
        private static readonly int _minLength = 3;
        private static readonly int _maxLength = 8;
        private static readonly int[] _defaultValues = { 1, 3, 5, 7, 11, 13 };
        private readonly IGameController _gameController;
        private readonly IGameProcessController _gameProcessController;

        private int[] _values = _defaultValues;
        private static readonly string IntelligenceMetaKey = "intelligence";

        public IntellectEvaluator(IGameController gameController, IGameProcessController gameProcessController)
        {
            _gameController = gameController;
            _gameProcessController = gameProcessController;
            _gameProcessController.StartingGameProcess += OnStartingGameProcessProcess;
        }

        public void Dispose()
        {
            _gameProcessController.StartingGameProcess -= OnStartingGameProcessProcess;
        }

        private void OnStartingGameProcessProcess(object sender, EventArgs e)
        {
            string valuesJoined;
            if (_gameController.LastSelectedArena.Info.Meta.TryGetValue(IntelligenceMetaKey, out valuesJoined))
            {
                // A non-numeric part makes Convert.ToInt32 throw; a list shorter than six makes
                // GetValue throw for the longer lengths.
                _values = valuesJoined.Split(',').Select(s => Convert.ToInt32(s)).ToArray();                
            }
            else
            {
                _values = _defaultValues;
            }
        }

        public int GetValue(string word)
        {
            // Null counts as empty, and lengths are clamped to 3..8 to index 0..5: "ab" gives
            // index 0 (default 1), and a ten-letter word gives index 5 (default 13).
            var length = (word ?? "").Length;
            length = Mathf.Clamp(length, _minLength, _maxLength);
            return _values[length - _minLength];
        }
    }
}
