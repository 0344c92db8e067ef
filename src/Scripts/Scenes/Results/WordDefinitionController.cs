/*
 * Fetches the definition of the current round's word ahead of time and shows a button when a
 * definition is available. When a game is restored in pre-round or round, or a live update enters
 * pre-round, it stores the state and word and asks the provider to load the definition if the
 * provider holds a different word. The provider's reply toggles the button and loads the
 * definition into the word-definition dialog with a round title. Live updates in pre-round,
 * post-round or game result close the dialog if it is open.
 */
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.MainGame;
using Assets.Scripts.UI;
using Assets.Scripts.Localization;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.Results
{
    public class WordDefinitionController : MonoBehaviour
    {
        [SerializeField] private Button _wordDefinitionButton;
        private IGameStateSyncProvider _gameStateSyncProvider;
        private ILocalizationService _localizationService;
        private IWordDefinitionProvider _wordDefinitionProvider;
        private DialogManager _dialogManager;
        /// <summary>
        /// The word of the current round, compared against each definition reply.
        /// </summary>
        private string _word;
        private GameTimeLineDetector _gameState;
        private WordDefinitionDialogView _wordDefinitionDialog;

         [Inject]
        private void Init(IGameStateSyncProvider gameStateSyncProvider, 
            ILocalizationService localizationService, 
            IWordDefinitionProvider wordDefinitionProvider,
            DialogManager dialogManager)
        {
            _gameStateSyncProvider = gameStateSyncProvider;
            _localizationService = localizationService;
            _wordDefinitionProvider = wordDefinitionProvider;
            _dialogManager = dialogManager;

            _gameStateSyncProvider.GameProcessRestoring += OnGameProcessRestoring;
            _gameStateSyncProvider.GameStateSync += OnGameStateReceived;
            _wordDefinitionProvider.WordDefinitionReceived += OnWordDefinitionReceived;
        }
        
        private void OnDestroy()
        {
            _gameStateSyncProvider.GameProcessRestoring -= OnGameProcessRestoring;
            _gameStateSyncProvider.GameStateSync -= OnGameStateReceived;
            _wordDefinitionProvider.WordDefinitionReceived -= OnWordDefinitionReceived;
        }

        private void OnGameProcessRestoring(object sender, GameStateReceivedArgs e)
        {
            // Restore accepts Round as well as PreRound, while live updates below react only to
            // PreRound.
            if (e.GameState.CurrentState == ClientGameState.PreRound || e.GameState.CurrentState == ClientGameState.Round)
            {
                _gameState = e.GameState;
                _word = e.GameState.CurrentRound.Word;

                // Comparing with the provider's current word avoids reloading a definition it
                // already holds.
                if (_wordDefinitionProvider.Word != _word)
                {
                    var dictionary = _localizationService.GetUserDictionary();
                    _wordDefinitionProvider.LoadWordDefinition(dictionary, _word);
                }
            }
        }

        private void OnGameStateReceived(object sender, GameStateReceivedArgs e)
        {
            // The dialog stays null until the first definition reply has fetched it.
            if (_wordDefinitionDialog != null && _wordDefinitionDialog.IsShown)
            {
                if (e.GameState.CurrentState == ClientGameState.PreRound || 
                    e.GameState.CurrentState == ClientGameState.PostRound || 
                    e.GameState.CurrentState == ClientGameState.GameResult)
                {
                    _wordDefinitionDialog.Close();
                }
            }
            
            // Among live updates, only PreRound starts a load, so the definition is requested
            // while the round is being prepared.
            if (e.GameState.CurrentState == ClientGameState.PreRound)
            {
                _gameState = e.GameState;
                _word = e.GameState.CurrentRound.Word;

                if (_wordDefinitionProvider.Word != _word)
                {
                    var dictionary = _localizationService.GetUserDictionary();
                    _wordDefinitionProvider.LoadWordDefinition(dictionary, _word);
                }            
            }
        }

        private void OnWordDefinitionReceived(object sender, WordDefinitionReceivedArgs e)
        {
            // A reply for an older word can arrive late; the button shows only when the reply
            // matches the current word (the provider holds it lower-cased) and has at least one definition.
            _wordDefinitionButton.gameObject.SetActive(string.Equals(e.Word, _word, System.StringComparison.OrdinalIgnoreCase) && e.Definition != null && e.Definition.definitions.Count > 0);
            // The dialog is looked up on every reply and filled even when the button stays hidden.
            _wordDefinitionDialog = _dialogManager.Get<WordDefinitionDialogView>(Dialog.WordDefinition);
            // The round number is shown 1-based: CurrentRoundNum 0 of 5 formats as round 1 of 5,
            // and with no stored game state the title is empty.
            _wordDefinitionDialog.SetData(e.Definition, _gameState == null ? string.Empty : string.Format(ScriptLocalization.roundresults_title, _gameState.CurrentRoundNum + 1, _gameState.TotalRounds));
        }

    }
}
