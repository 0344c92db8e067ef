/*
 * Simulates a time bonus service that alternates its answers. Each GetBonus call starts a
 * coroutine that, half a second later, raises BonusInfoReceived with 25 and either a 12-second
 * wait or no wait.
 */
using System;
using System.Collections;
using Assets.Scripts.Network;
using UnityEngine;

namespace Assets.Scenes.Test.Mocks
{
    public class FreeCoinsDataPoviderMock : MonoBehaviour, ITimeBonusService
    {
        public event EventHandler<BonusInfoArgs> BonusInfoReceived;
        
        /// <summary>
        /// Remembers the last wait handed out, and decides the next one.
        /// </summary>
        private int _lastWaitSec;

        private IEnumerator ReturnCoins(int waitSec)
        {
            yield return new WaitForSeconds(0.5f);

            if (waitSec > 0)
            {
                // TimeSpan(days, hours, minutes, seconds), so 12 becomes 00:00:12.
                OnFreeCoinsInfoReceived(new BonusInfoArgs(new TimeSpan(0, 0, 0, waitSec), 25));
            }
            else
            {
                OnFreeCoinsInfoReceived(new BonusInfoArgs(null, 25));
            }
        }

        public void GetBonus()
        {
            // Alternates on each call: calls 1, 2 and 3 report 12 s, no wait, then 12 s again.
            if (_lastWaitSec == 0)
            {
                StartCoroutine(ReturnCoins(12));
                _lastWaitSec = 12;
                return;
            }

            StartCoroutine(ReturnCoins(0));
            _lastWaitSec = 0;
        }

        protected virtual void OnFreeCoinsInfoReceived(BonusInfoArgs e)
        {
            EventHandler<BonusInfoArgs> handler = BonusInfoReceived;
            handler?.Invoke(this, e);
        }
    }
}
