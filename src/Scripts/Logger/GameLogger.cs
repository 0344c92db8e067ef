/*
 * Forwards every message Unity's log reports to the injected log service, tagged with the device
 * model and the current auth token; Dispose unsubscribes so forwarding stops.
 */
using System;
using Assets.Scripts.Network;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Logger
{
    public class GameLogger : IDisposable
    {
        private ILogService _logService;
        private IAuthService _authService;
        
        /// <summary>
        /// Zenject calls this after construction; the Unity log hook is attached only here, so an
        /// instance that is never injected forwards nothing.
        /// </summary>
        [Inject]
        private void Init(ILogService logService, IAuthService authService)
        {
            _authService = authService;
            _logService = logService;
            Application.logMessageReceived += OnLog;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
        }

        private void OnLog(string condition, string stacktrace, LogType type)
        {
            var logMessage = new LogMessage
            {
                Message = condition,
                LogType = type,
                Stacktrace = stacktrace,
                Device = SystemInfo.deviceModel,
                PlayerId = _authService.Token
            };
            
            _logService.Log(logMessage);
        }
    }
}
