/*
 * Plays a matching sound effect whenever one of four powerup events fires: time added, bonus
 * character activated, help word used, or opponent words shown. Zenject calls Init to supply the
 * four event sources, and Init subscribes one handler to each. OnDestroy removes those same
 * handlers.
 */
using Assets.Scripts.Network.DataProviders.PowerupsProviders;
using Assets.Scripts.Scenes.Audio;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.MainGame
{
    public class BonusSfxPlayer : MonoBehaviour
    {
        /// <summary>
        /// Each serialized player is assigned in the Inspector and serves one event; an unassigned
        /// one throws only when its event fires.
        /// </summary>
        [SerializeField]
        private SfxPlayerBase _addTime;

        [SerializeField]
        private SfxPlayerBase _bonusChar;

        [SerializeField]
        private SfxPlayerBase _help;

        [SerializeField]
        private SfxPlayerBase _shower;

        private ITimeIncreaseEventHandler _timeIncreaseEventHandler;

        private IBonusCharDataProvider _bonusCharDataProvider;

        private IHelpEventHandler _helpEventHandler;

        private IShowOpponentWordProvider _showOpponentWordProvider;


        /// <summary>
        /// OnDestroy dereferences all four fields without null checks, so it relies on this
        /// injection having run first.
        /// </summary>
        [Inject]
        private void Init(IBonusCharDataProvider bonusCharDataProvider,
                          ITimeIncreaseEventHandler timeIncreaseEventHandler,
                          IHelpEventHandler helpEventHandler,
                          IShowOpponentWordProvider showOpponentWordProvider)
        {
            _showOpponentWordProvider = showOpponentWordProvider;
            _helpEventHandler = helpEventHandler;
            _bonusCharDataProvider = bonusCharDataProvider;
            _timeIncreaseEventHandler = timeIncreaseEventHandler;

            _showOpponentWordProvider.ShowWordsActivated += OnShowWordActivated;
            _helpEventHandler.HelpWordActivated += OnHelpActivated;
            _bonusCharDataProvider.BonusCharActivated += OnCharActivaed;
            _timeIncreaseEventHandler.TimeIncreased += OnTimeAdded;
        }

        /// <summary>
        /// Without unsubscribing here, providers that outlive this object would keep invoking
        /// handlers on a destroyed component.
        /// </summary>
        private void OnDestroy()
        {
            _showOpponentWordProvider.ShowWordsActivated -= OnShowWordActivated;
            _helpEventHandler.HelpWordActivated -= OnHelpActivated;
            _bonusCharDataProvider.BonusCharActivated -= OnCharActivaed;
            _timeIncreaseEventHandler.TimeIncreased -= OnTimeAdded;
        }

        /// <summary>
        /// The event arguments are ignored; each handler only triggers its own sound.
        /// </summary>
        private void OnTimeAdded(object sender, TimeIncreasedArgs e)
        {
            _addTime.Play();
        }

        private void OnCharActivaed(object sender, BonusCharActivatedArgs e)
        {
            _bonusChar.Play();
        }

        private void OnHelpActivated(object sender, HelpWordArgs e)
        {
            _help.Play();
        }

        private void OnShowWordActivated(object sender, ShowWordsActivatedArgs e)
        {
            _shower.Play();
        }
    }
}
