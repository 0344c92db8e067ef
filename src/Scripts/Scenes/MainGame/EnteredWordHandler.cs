/*
 * Sends each entered word to the game event handler and then checks it locally; the subscription
 * is made when Zenject injects the dependencies.
 */
using Assets.Scripts.Network.DataProviders;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    public class EnteredWordHandler 
    {
        private IWordChecker _wordChecker;
        private IEnteredWordController _wordController;
        private IGameEventHandler _gameEventHandler;
        
        [Inject]
        private void Init(IEnteredWordController wordController, IWordChecker wordChecker, IGameEventHandler gameEventHandler)
        {
            _gameEventHandler = gameEventHandler;
            _wordController = wordController;
            _wordController.WordEntered += OnWordEntered;
            _wordChecker = wordChecker;
        }
        
        private void OnWordEntered(object sender, WordEnteredArgs args)
        {
            // Submission comes first, then the local check that raises events such as Correct.
            _gameEventHandler.SubmitWord(args.Word);
            _wordChecker.Check(args.Word);
        }

        private void OnDestroy()
        {
            if (_wordController != null)
            {
                _wordController.WordEntered -= OnWordEntered;
            }
        }
    }
}
