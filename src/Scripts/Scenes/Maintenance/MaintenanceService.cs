/*
 * Works out the maintenance state by combining two asynchronous replies, the maintenance plan and
 * the server clock, and turns them into events. GetMaintenanceInfo clears the previous replies and
 * requests both. Each reply handler unsubscribes itself and calls CheckAndDo, which acts only once
 * both replies are present. CheckAndDo raises the full state, the deprecation event, and the
 * upcoming-maintenance event together with a coroutine timed to the start. It raises start or stop
 * events only when the in-progress flag changes.
 */
using System;
using System.Collections;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Scenes.Maintenance
{
    public class MaintenanceService : IMaintenanceService
    {
        private readonly IMaintenanceInfoProvider _infoProvider;
        private readonly IServerTimeProvider _serverTimeProvider;
        private readonly AsyncProcessor _asyncProcessor;
        private MaintenanceInfoDto _maintenanceInfo;
        private ServerTimeDto _serverTimeInfo;
        /// <summary>
        /// Set only by OnMaintenanceStarted and OnMaintenanceStopped, this flag detects the change
        /// between in-progress and not, so start and stop are each reported once.
        /// </summary>
        private bool _maintenanceInProgress;
        /// <summary>
        /// Bumped on every completed check; a delayed start coroutine fires only if no check has
        /// run since it was scheduled.
        /// </summary>
        private int _maintenancePlanId;
        public event EventHandler<MaintenanceStateReceivedArgs> MaintenanceStateReceived;
        public event EventHandler<MaintenanceIsCommingArgs> MaintenanceIsComming;
        public event EventHandler<MaintenanceStartedArgs> MaintenanceStarted;
        public event EventHandler MaintenanceStopped;
        public event EventHandler ClientIsDeprecated;

        public MaintenanceService(IMaintenanceInfoProvider infoProvider, IServerTimeProvider serverTimeProvider, AsyncProcessor asyncProcessor)
        {
            _infoProvider = infoProvider;
            _serverTimeProvider = serverTimeProvider;
            _asyncProcessor = asyncProcessor;
        }

        public void GetMaintenanceInfo()
        {
            // Clearing both fields makes CheckAndDo wait for both new replies instead of mixing a
            // fresh reply with a stale one.
            _maintenanceInfo = null;
            _serverTimeInfo = null;
            // Subscribing before each request call also covers a provider that raises its event
            // during the call itself.
            _serverTimeProvider.ServerTimeReceived += ServerTimeProviderOnServerTimeReceived;
            _serverTimeProvider.GetServerTime();
            _infoProvider.MaintenanceInfoReceived += OnInfoReceived;
            _infoProvider.GetMaintenanceInfo();
        }

        public void NotifyMaintenanceIsComming()
        {
            // Nothing is announced until a plan with a start time has been received.
            if (_maintenanceInfo == null || !_maintenanceInfo.MaintenanceStart.HasValue) return;
            // This uses the provider's current server time, so the countdown is fresh; deprecation
            // is always reported as false here.
            var remainingTime = _maintenanceInfo.MaintenanceStart.Value - _serverTimeProvider.ServerTimeUtc;
            OnMaintenanceIsComming(new MaintenanceIsCommingArgs(remainingTime, _maintenanceInfo.MaintenanceStart.Value, false));
        }

        private void ServerTimeProviderOnServerTimeReceived(object sender, ServerTimeReceivedArgs serverTimeReceivedArgs)
        {
            _serverTimeProvider.ServerTimeReceived -= ServerTimeProviderOnServerTimeReceived;
            _serverTimeInfo = serverTimeReceivedArgs.Time;
            CheckAndDo();
        }

        private void OnInfoReceived(object sender, MaintenanceInfoReceivedArgs e)
        {
            _infoProvider.MaintenanceInfoReceived -= OnInfoReceived;
            _maintenanceInfo = e.Info;
            CheckAndDo();
        }

        private void CheckAndDo()
        {
            // Whichever reply arrives second passes this check; the first one returns early.
            if (_maintenanceInfo == null || _serverTimeInfo == null) return;
            // The major version is the first segment of Application.version split on commas or
            // dots, e.g. "3.12.0" gives 3.
            var currentVersion = int.Parse(Application.version.Split(new[] { ',', '.' }, StringSplitOptions.RemoveEmptyEntries)[0]);
            // Deprecated means the server requires a higher major version, e.g. VersionMajor 4
            // against client 3.
            var isClientDeprecated = _maintenanceInfo.VersionMajor > currentVersion;
            // Maintenance is in progress once server time reaches the start; a plan with no start
            // time is neither in progress nor coming.
            var isMaintenanceInProgress = _maintenanceInfo.MaintenanceStart != null && _serverTimeProvider.ServerTimeUtc >= _maintenanceInfo.MaintenanceStart;
            var isMaintenanceComming = _maintenanceInfo.MaintenanceStart != null && !isMaintenanceInProgress;
            
            Debug.LogFormat("Maintenance state: client deprecated ='{0}', is coming ='{1}', in process = '{2}'", isClientDeprecated, isMaintenanceComming, isMaintenanceInProgress);
            OnMaintenanceStateReceivedArgs(new MaintenanceStateReceivedArgs(isMaintenanceInProgress, isMaintenanceComming, isClientDeprecated));
            // Incremented before the coroutine below starts, so that coroutine captures the new id
            // while every older delayed start sees a mismatch and stops.
            _maintenancePlanId++;

            if (isClientDeprecated)
            {
                OnClientIsDeprecated();
            }

            if (isMaintenanceComming)
            {
                var timeToStart = _maintenanceInfo.MaintenanceStart.Value - _serverTimeProvider.ServerTimeUtc;
                // A coroutine is started on every check that finds maintenance coming; only the
                // one from the latest check raises MaintenanceStarted after its delay.
                _asyncProcessor.StartCoroutine(PlanMaintenanceStarting(timeToStart, isClientDeprecated));
                OnMaintenanceIsComming(new MaintenanceIsCommingArgs(timeToStart, _maintenanceInfo.MaintenanceStart.Value,
                    isClientDeprecated));
            }

            // Start and stop fire only when _maintenanceInProgress changes, so repeated polls
            // during one window raise MaintenanceStarted once.
            if (isMaintenanceInProgress)
            {
                if (!_maintenanceInProgress)
                    OnMaintenanceStarted(new MaintenanceStartedArgs(isClientDeprecated));
            }
            else
            {
                if (_maintenanceInProgress)
                    OnMaintenanceStopped();
            }

        }

        private IEnumerator PlanMaintenanceStarting(TimeSpan timeToStart, bool isClientIsDeprecated)
        {
            // This line runs before the first yield, which Unity executes inside StartCoroutine,
            // so it reads the id of the check that scheduled the coroutine.
            var planId = _maintenancePlanId;
            Debug.LogFormat("Maintenancing will be started after: {0}", timeToStart);
            // WaitForSeconds takes a float; e.g. a start 90 minutes away waits 5400 seconds.
            yield return new WaitForSeconds((float)timeToStart.TotalSeconds);
            // A newer check, or a maintenance that has already started, makes this plan obsolete.
            if (planId != _maintenancePlanId || _maintenanceInProgress) yield break;
            OnMaintenanceStarted(new MaintenanceStartedArgs(isClientIsDeprecated));
        }

        protected virtual void OnMaintenanceStateReceivedArgs(MaintenanceStateReceivedArgs e)
        {
            // The delegate is copied first so an unsubscribe between the null check and the call
            // cannot leave a null to invoke; the other raisers follow the same pattern.
            var handler = MaintenanceStateReceived;
            if (handler != null) handler(this, e);
        }

        protected virtual void OnClientIsDeprecated()
        {
            var handler = ClientIsDeprecated;
            if (handler != null) handler(this, EventArgs.Empty);
        }
        protected virtual void OnMaintenanceIsComming(MaintenanceIsCommingArgs e)
        {
            var handler = MaintenanceIsComming;
            if (handler != null) handler(this, e);
        }

        protected virtual void OnMaintenanceStopped()
        {
            Debug.LogFormat("MAINTENANCE STOPPED");
            // The flag changes before listeners run, so a handler that triggers a new check sees
            // the updated state.
            _maintenanceInProgress = false;
            var handler = MaintenanceStopped;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        protected virtual void OnMaintenanceStarted(MaintenanceStartedArgs e)
        {
            Debug.LogFormat("MAINTENANCE STARTED");
            _maintenanceInProgress = true;
            var handler = MaintenanceStarted;
            if (handler != null) handler(this, e);
        }
    }
}
