/*
 * Keeps the server connection alive by sending a HeartBeat event at the client's ping interval
 * while a session is active. It listens to connection status: SessionStarted starts the loop as a
 * coroutine on the AsyncProcessor, Disconnect stops it, and other statuses leave it running.
 */
using System;
using System.Collections;
using System.Globalization;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Network.Client
{
    public class HeartBeat : IDisposable
    {
        private readonly IGWMClient _gwmClient;
        private readonly IGameEventDispatcher _eventDispatcher;
        private readonly AsyncProcessor _asyncProcessor;
        private Coroutine _hb;

        public HeartBeat(IGWMClient gwmClient, IGameEventDispatcher eventDispatcher, AsyncProcessor asyncProcessor)
        {
            _gwmClient = gwmClient;
            _eventDispatcher = eventDispatcher;
            _asyncProcessor = asyncProcessor;
            _eventDispatcher.ConnectionStatusChanged += OnConnectionStatusChanged;
        }

        public void Dispose()
        {
            _eventDispatcher.ConnectionStatusChanged -= OnConnectionStatusChanged;
        }

        private void OnConnectionStatusChanged(object sender, ConnectionStatusArgs connectionStatusArgs)
        {
            switch (connectionStatusArgs.StatusCode)
            {
                case ConnectionStatusCode.SessionStarted:
                    Run();
                    break;
                case ConnectionStatusCode.Disconnect:
                    Stop();
                    break;
            }
        }

        private void Stop()
        {
            Debug.Log("Heart beat stopped");
            if (_hb != null)
            {
                _asyncProcessor.StopCoroutine(_hb);
                _hb = null;
            }
        }

        private void Run()
        {
            // Stopping first keeps at most one loop running when a session starts again without a
            // Disconnect in between.
            Stop();
            Debug.Log("Heart beat running");
            _hb = _asyncProcessor.StartCoroutine(HeartBeatProc());
        }

        private IEnumerator HeartBeatProc()
        {
            while (true)
            {
                // The interval is read on every pass, so a new session's value applies from the
                // next wait; the first beat goes out one full interval after the session starts.
                yield return new WaitForSeconds(_gwmClient.PingIntervalSec);
                // Time.time is formatted in invariant culture, e.g. "12.5", never "12,5".
                _gwmClient.SendEvent(EventCode.HeartBeat, new HeartBeatData
                {
                    Payload = Time.time.ToString(CultureInfo.InvariantCulture)
                });
            }
        }
    }
}
