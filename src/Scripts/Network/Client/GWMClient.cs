/*
 * Runs the game's WebSocket connection and wraps every message in a JSON envelope of an event-code
 * name plus a nested JSON data string. Connecting is a two-step handshake: when the socket opens,
 * the client reports Connect and waits for the game event dispatcher to echo that Connect, then
 * sends RequestStartSession with the player's locale. The server's AckStartSession stores the
 * session, adopts its ping interval and reports SessionStarted; all other incoming events go to
 * the peer. Socket errors, abnormal closes and sends that throw are reported to the peer as
 * Exception, and closes end with a Disconnect report.
 */
using System;
using Assets.Scripts.Configuration;
using Assets.Scripts.Domain;
using Assets.Scripts.Localization;
using Newtonsoft.Json;
using UnityEngine;
using WebSocketSharp;
using ErrorEventArgs = WebSocketSharp.ErrorEventArgs;

namespace Assets.Scripts.Network.Client
{
    public class GWMClient : IGWMClient, IDisposable
    {
        /// <summary>
        /// Current socket; replaced on each Connect and set to null by CloseConnection.
        /// </summary>
        private WebSocket _webSocket;
        private readonly DomainTypeMapper _inTypeMapper;

        private readonly IAuthService _authService;
        private readonly IBuildConfig _buildConfig;
        private readonly IPeer _peer;
        private readonly ILocalizationService _localizationService;
        private readonly IGameEventDispatcher _gameEventDispatcher;

        /// <summary>
        /// Seconds between heartbeats; 10 until a session ack supplies the server's value, and not
        /// reset by a later Connect.
        /// </summary>
        public int PingIntervalSec { get; private set; }

        /// <summary>
        /// Null from Connect until AckStartSession arrives; OnOpen uses it to tell a freshly opened
        /// socket from a started session.
        /// </summary>
        private StartSessionAck _session;
        private struct Package
        {
            public string code;
            public string data;
        }

        private const int defaultPingIntervalSec = 10;

        public GWMClient(IAuthService authService, IPeer peer, ILocalizationService localizationService, IGameEventDispatcher gameEventDispatcher, IBuildConfig buildConfig)
        {
            _buildConfig = buildConfig;
            _authService = authService;
            _peer = peer;
            _localizationService = localizationService;
            _gameEventDispatcher = gameEventDispatcher;
            _inTypeMapper = new DomainTypeMapper();
            PingIntervalSec = defaultPingIntervalSec;
        }


        private void OnMessage(object sender, MessageEventArgs e)
        {
            try
            {
                // Yields the code name and the still-encoded data text, which is parsed a second
                // time below once its type is known.
                var package = JsonConvert.DeserializeObject<Package>(e.Data);
                
                Debug.LogFormat("INCOMING TRANSPORT MESSAGE AT {0:HH:mm:ss:fff zz} = {1}", DateTime.UtcNow, package.code);
                
                EventCode code;
                try
                {
                    // Enum.Parse matches member names case-sensitively; an unrecognised name is
                    // logged and the message dropped.
                    code = (EventCode) Enum.Parse(typeof(EventCode), package.code);
                }
                catch (ArgumentException)
                {   
                    Debug.LogError($"Unknown incoming event: {package.code}");
                    return;
                }

                var type = _inTypeMapper.GetType(code);
                // Codes with no mapped type carry null data, and their data text is never parsed.
                var data = type == null ? null : JsonConvert.DeserializeObject(package.data, type);
			
                var eventData = new EventData(code, data);
                if (code == EventCode.AckStartSession)
                {
                    _session = eventData.GetData<StartSessionAck>();
                    PingIntervalSec = _session.PingIntervalSec;
                    Debug.LogFormat("SESSION received, ping interval = {0}", PingIntervalSec);
                    // The ack is consumed here and never reaches the peer; with _session now set,
                    // this OnOpen call reports SessionStarted instead of Connect.
                    OnOpen(this, EventArgs.Empty);
                }
                else
                {
                    _peer.OnEvent(eventData);
                }
            }
            catch (Exception exception)
            {
                // Any exception from parsing or from the peer's handlers ends up here, is logged
                // along with its inner exception, and is swallowed.
                Debug.LogError($"Transport error, incoming message: {e.Data ?? "NULL"} | exception = {exception}");
                Debug.LogException(exception);
                if (exception.InnerException != null)
                {
                    Debug.LogException(exception.InnerException);
                }
            }
        }

        private void OnError(object sender, ErrorEventArgs e)
        {
            Debug.LogError("GWMCLient received error: " + e.Message);
            Debug.LogException(e.Exception);
            _peer.OnStatusChanged(ConnectionStatusCode.Exception);
        }

        private void OnClose(object sender, CloseEventArgs e)
        {
            Debug.LogFormat("GWM Connection closed, code = {0}, message = {1}, WasClean = {2}", e.Code, e.Reason, e.WasClean);
            // Any code other than 1000 or 1005 reports Exception first, so listeners see Exception
            // then Disconnect; e.g. 1006 gives both, 1000 only Disconnect.
            if (e.Code != 1000 && e.Code != 1005)
            {
                // log exceptions, 1000 and 1005 - normal
                Debug.LogError("Remote connection is closed: " + e.Reason);
                _peer.OnStatusChanged(ConnectionStatusCode.Exception);
            }

            _peer.OnStatusChanged(ConnectionStatusCode.Disconnect);
        }
        
        private void OnOpen(object sender, EventArgs eventArgs)
        {
            // A null session means the transport has just opened; StartSession is deferred until
            // the dispatcher reports Connect.
            if (_session == null)
            {
                _gameEventDispatcher.ConnectionStatusChanged += OnConnectInMainThread;
                _peer.OnStatusChanged(ConnectionStatusCode.Connect);
            }
            else
            {
                _peer.OnStatusChanged(ConnectionStatusCode.SessionStarted);
            }
        }
      
        private void OnConnectInMainThread(object sender, ConnectionStatusArgs e)
        {
            if (e.StatusCode != ConnectionStatusCode.Connect)
            {
                return;
            }
            if (_gameEventDispatcher != null)
            {
                // Unsubscribing first means each socket open sends RequestStartSession once, since
                // OnOpen subscribes again on every fresh open.
                _gameEventDispatcher.ConnectionStatusChanged -= OnConnectInMainThread;
            }
            StartSession();
        }

        private void StartSession()
        {
            // GetUserDictionary may store a default and reload scene 0 on a first run, as a side
            // effect of building this request.
            var sessionRequest = new StartSessionRequest
            {
                Locale = _localizationService.GetUserDictionary()
            };
            
            Debug.LogFormat("Ask to start new session {0}", sessionRequest);
            
            SendEvent(EventCode.RequestStartSession, sessionRequest);
        }

        public void Connect()
        {
            Debug.LogFormat("GWM Connect called, webSocked is null = {0}", _webSocket == null);
            if (_webSocket != null) Debug.LogFormat("webSocked state is {0}", _webSocket.ReadyState);
            // Returns without reconnecting while the socket is in any state other than Connecting
            // or Closed; a socket still connecting is dropped and replaced.
            if (_webSocket != null && _webSocket.ReadyState != WebSocketState.Connecting && _webSocket.ReadyState != WebSocketState.Closed)
            {
                return;
            }
            ReleaseSocket();
            var id = _authService.Token;
            Debug.LogFormat("set connection from GWMCLient with id = {0}", id);
            var url = $"{_buildConfig.GameServerBaseUrl}/gwm?x-identity-id={id}";
            Debug.LogFormat("Will connect to {0}", url);
            _webSocket = new WebSocket(url);
            _webSocket.OnOpen += OnOpen;
            _webSocket.OnClose += OnClose;
            _webSocket.OnError += OnError;
            _webSocket.OnMessage += OnMessage;
            // Resetting the session makes the coming OnOpen start a new handshake.
            _session = null;
            _webSocket.ConnectAsync();
        }

        public void CloseConnection()
        {
            Debug.Log("closing connection by current client...");
            ReleaseSocket();

            // Disconnect is reported directly because the released socket's OnClose no longer
            // reaches this client.
            _webSocket = null;
            _peer.OnStatusChanged(ConnectionStatusCode.Disconnect);
        }

        /// <summary>
        /// Handlers are removed before the close, so the old socket reaches none of them again.
        /// </summary>
        private void ReleaseSocket()
        {
            if (_webSocket != null)
            {
                _webSocket.OnOpen -= OnOpen;
                _webSocket.OnClose -= OnClose;
                _webSocket.OnError -= OnError;
                _webSocket.OnMessage -= OnMessage;
                _webSocket.CloseAsync(CloseStatusCode.Normal);
            }
        }

        public void SendEvent(EventCode code)
        {
            SendEvent<object>(code, null);
        }

        public void SendEvent<T>(EventCode code, T data)
        {
            // Data is serialized on its own and nested as a string, e.g. HeartBeat with Payload
            // "1.5" goes out as {"code":"HeartBeat","data":"{\"Payload\":\"1.5\"}"}; null data
            // sends "{}".
            var jsonData = data != null ? JsonConvert.SerializeObject(data) : "{}";
            var message = JsonConvert.SerializeObject(new Package { code = code.ToString(), data = jsonData });
            var sData = data == null ? "EMPTY" : data.ToString();
            Debug.LogFormat("Start async data sending, event = {0}, args = {1}", code, sData);
            try
            {
                _webSocket.SendAsync(message, success =>
                {
                    // A send reported as failed is only logged; the peer is not told.
                    if (!success)
                    {
                        Debug.LogFormat("error on data sending, event = {0}", code);
                    }
                    
                });
            }
            catch (System.Exception ex)
            {
                // Only a synchronous throw, such as calling SendAsync while _webSocket is null, is
                // reported to the peer as Exception.
                Debug.LogErrorFormat("Connection is lost: {0}", ex);
                _peer.OnStatusChanged(ConnectionStatusCode.Exception);
            }
        }

        public void Dispose()
        {
            Debug.Log("Disposing GWMClient...");
            // A socket already closing or closed is left alone, and no Disconnect is reported from
            // here.
            if (_webSocket == null || _webSocket.ReadyState == WebSocketState.Closed || _webSocket.ReadyState == WebSocketState.Closing)
            {
                //socket already closed, so do nothing
                return;
            }
            CloseConnection();
        }
    }
}
