/*
 * Answers GetStatistic synchronously by raising StatisticReceived with the shared
 * TestUtils.UserStatistic before returning. The lang argument is ignored, and listeners must
 * subscribe before the call.
 */
using System;
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders;

namespace Assets.Scripts.Test.Fakes
{
    public class FakeStatisticDataProvider : IStatisticDataProvider
    {
        public event EventHandler<StatisticDataReceivedArgs> StatisticReceived;

        public void GetStatistic(string lang)
        {
            var args = new StatisticDataReceivedArgs(TestUtils.UserStatistic);

            OnReceived(args);
        }

        public bool UserStatisticAvailable { get; private set; }
        public UserStatistic UserStatistic { get; private set; }

        /// <summary>
        /// Copying the delegate keeps a concurrent unsubscribe from nulling it between the check
        /// and the call.
        /// </summary>
        protected virtual void OnReceived(StatisticDataReceivedArgs e)
        {
            var handler = StatisticReceived;
            handler?.Invoke(this, e);
        }
    }
}
