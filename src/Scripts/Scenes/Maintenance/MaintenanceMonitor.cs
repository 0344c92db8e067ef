/*
 * Polls the maintenance service on a fixed timer and caches the newest state it reports, so
 * callers can read three flags at any time and also receive each state as an event.
 * StartMonitoring runs a coroutine on the shared AsyncProcessor that subscribes to the service and
 * asks for fresh info every ten minutes. StopMonitoring ends that coroutine and unsubscribes.
 * Until the first reply arrives, all three flags read false.
 */
using System;
using System.Collections;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Scenes.Maintenance
{
    public class MaintenanceMonitor
    {
        private readonly AsyncProcessor _asyncProcessor;
        private readonly IMaintenanceService _maintenanceService;
        private Coroutine _checkingCoroutine;
        /// <summary>
        /// Holds the last state the service reported, or null before the first reply.
        /// </summary>
        private MaintenanceStateReceivedArgs _state;
        /// <summary>
        /// 600 seconds gives one request every ten minutes; the first request goes out as soon as
        /// the coroutine starts.
        /// </summary>
        private const float CheckIntervalSec = 600f;
        public event EventHandler<MaintenanceStateReceivedArgs> StateReceived;
        public bool IsClientDeprecated
        {
            get { return _state != null && _state.IsClientIsDeprecated; }
        }
        public bool IsMaintenanceCommingSoon
        {
            get { return _state != null && _state.IsMaintenaceComming; }
        }
        public bool IsMaintenanceInProgress
        {
            get { return _state != null && _state.IsMaintenaceInProgress; }
        }
        
        public MaintenanceMonitor(AsyncProcessor asyncProcessor, IMaintenanceService maintenanceService)
        {
            _asyncProcessor = asyncProcessor;
            _maintenanceService = maintenanceService;
        }

        public void StartMonitoring()
        {
            // Stopping first keeps a second call from leaving two polling loops and two
            // subscriptions alive.
            StopMonitoring();
            _checkingCoroutine = _asyncProcessor.StartCoroutine(StartChecking());
        }

        private IEnumerator StartChecking()
        {
            // Subscribing before the first request means the reply to that request is not missed;
            // StopMonitoring removes this handler.
            _maintenanceService.MaintenanceStateReceived += MaintenanceServiceOnMaintenanceStateReceived;
            while (true)
            {
                // Replies come back through MaintenanceStateReceived, not as a return value, so
                // the loop never waits for them.
                _maintenanceService.GetMaintenanceInfo();
               
                yield return new WaitForSeconds(CheckIntervalSec);
            }
        }
        
        public void StopMonitoring()
        {
            // Null means monitoring never started or was already stopped, so the handler is not
            // removed twice.
            if (_checkingCoroutine == null) return;
            _asyncProcessor.StopCoroutine(_checkingCoroutine);
            _maintenanceService.MaintenanceStateReceived -= MaintenanceServiceOnMaintenanceStateReceived;
            _checkingCoroutine = null;
        }

        private void MaintenanceServiceOnMaintenanceStateReceived(object sender, MaintenanceStateReceivedArgs e)
        {
            OnStateReceived(e);
        }

        protected virtual void OnStateReceived(MaintenanceStateReceivedArgs e)
        {
            // The state is cached before the event is raised, so handlers that read the flags
            // already see the new state.
            _state = e;
            var handler = StateReceived;
            if (handler != null) handler(this, e);
        }
        
    }
}
