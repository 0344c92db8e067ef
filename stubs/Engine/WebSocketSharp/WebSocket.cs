// Stand-in for websocket-sharp's client, over System.Net.WebSockets.ClientWebSocket, because the served package's async calls rely on BeginInvoke which .NET 10 does not support.
using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace WebSocketSharp
{
    public enum WebSocketState
    {
        Connecting,
        Open,
        Closing,
        Closed
    }

    public enum CloseStatusCode : ushort
    {
        /// <summary>
        /// Only Normal is defined; websocket-sharp's CloseStatusCode also names Away, ProtocolError
        /// and the other standard codes.
        /// </summary>
        Normal = 1000
    }

    public class MessageEventArgs : EventArgs
    {
        public MessageEventArgs(string data)
        {
            Data = data;
        }

        /// <summary>
        /// Only text is carried; websocket-sharp's MessageEventArgs also offers RawData, IsText,
        /// IsBinary and IsPing.
        /// </summary>
        public string Data { get; }
    }

    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(string message, Exception exception)
        {
            Message = message;
            Exception = exception;
        }

        public string Message { get; }

        public Exception Exception { get; }
    }

    public class CloseEventArgs : EventArgs
    {
        public CloseEventArgs(ushort code, string reason, bool wasClean)
        {
            Code = code;
            Reason = reason;
            WasClean = wasClean;
        }

        public ushort Code { get; }

        public string Reason { get; }

        public bool WasClean { get; }
    }

    /// <summary>
    /// A client socket. Events are raised on background threads; only text messages are read.
    /// Sends and the close frame go out one at a time, in call order. OnClose is raised once.
    /// </summary>
    public class WebSocket : IDisposable
    {
        private const ushort AbnormalCloseCode = 1006;
        private const ushort NoStatusCode = 1005;

        private readonly Uri _uri;
        private readonly ClientWebSocket _socket = new ClientWebSocket();
        private readonly object _sendLock = new object();
        private Task _sendTail = Task.CompletedTask;
        private volatile WebSocketState _readyState = WebSocketState.Connecting;
        private int _connectStarted;
        private int _closeRaised;

        public WebSocket(string url, params string[] protocols)
        {
            // A malformed url throws UriFormatException here and any scheme is accepted, while
            // websocket-sharp checks for ws or wss and throws ArgumentException.
            _uri = new Uri(url);
            if (protocols != null)
            {
                foreach (var protocol in protocols)
                {
                    _socket.Options.AddSubProtocol(protocol);
                }
            }
        }

        public event EventHandler OnOpen;
        public event EventHandler<MessageEventArgs> OnMessage;
        public event EventHandler<ErrorEventArgs> OnError;
        public event EventHandler<CloseEventArgs> OnClose;

        public WebSocketState ReadyState => _readyState;

        public void ConnectAsync()
        {
            if (Interlocked.Exchange(ref _connectStarted, 1) == 1)
            {
                return;
            }
            Task.Run(RunAsync);
        }

        public void SendAsync(string data, Action<bool> completed)
        {
            var bytes = Encoding.UTF8.GetBytes(data);
            // Open when asked: a close asked for later goes out after this frame.
            var open = _readyState == WebSocketState.Open;
            Enqueue(async () =>
            {
                var success = false;
                if (open && _readyState != WebSocketState.Closed)
                {
                    try
                    {
                        await _socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None);
                        success = true;
                    }
                    catch (Exception exception)
                    {
                        RaiseError("An error has occurred while sending data.", exception);
                    }
                }
                completed?.Invoke(success);
            });
        }

        public void CloseAsync(CloseStatusCode code)
        {
            if (_readyState == WebSocketState.Closing || _readyState == WebSocketState.Closed)
            {
                return;
            }
            if (_readyState == WebSocketState.Connecting)
            {
                // Not connected yet: drop the connection attempt.
                _readyState = WebSocketState.Closed;
                _socket.Abort();
                RaiseClose((ushort)code, string.Empty, false);
                return;
            }
            _readyState = WebSocketState.Closing;
            Enqueue(async () =>
            {
                try
                {
                    await _socket.CloseOutputAsync((WebSocketCloseStatus)code, string.Empty, CancellationToken.None);
                }
                catch (Exception)
                {
                    _socket.Abort();
                }
            });
        }

        public void Dispose()
        {
            CloseAsync(CloseStatusCode.Normal);
        }

        private void Enqueue(Func<Task> send)
        {
            lock (_sendLock)
            {
                _sendTail = _sendTail.ContinueWith(_ => send(), TaskScheduler.Default).Unwrap();
            }
        }

        private async Task RunAsync()
        {
            try
            {
                await _socket.ConnectAsync(_uri, CancellationToken.None);
            }
            catch (Exception exception)
            {
                if (_readyState == WebSocketState.Connecting)
                {
                    _readyState = WebSocketState.Closed;
                    RaiseError("An error has occurred while connecting.", exception);
                    RaiseClose(AbnormalCloseCode, string.Empty, false);
                }
                _socket.Dispose();
                return;
            }
            if (_readyState != WebSocketState.Connecting)
            {
                _socket.Dispose();
                return;
            }
            _readyState = WebSocketState.Open;
            OnOpen?.Invoke(this, EventArgs.Empty);
            await ReceiveLoopAsync();
            _socket.Dispose();
        }

        private async Task ReceiveLoopAsync()
        {
            var buffer = new byte[8192];
            var message = new MemoryStream();
            try
            {
                while (true)
                {
                    var result = await _socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        await FinishCloseAsync(result);
                        return;
                    }
                    message.Write(buffer, 0, result.Count);
                    if (!result.EndOfMessage)
                    {
                        continue;
                    }
                    // Binary messages are read and then dropped with no event, while
                    // websocket-sharp raises OnMessage for them too, carrying the raw bytes.
                    if (result.MessageType == WebSocketMessageType.Text)
                    {
                        var data = Encoding.UTF8.GetString(message.GetBuffer(), 0, (int)message.Length);
                        OnMessage?.Invoke(this, new MessageEventArgs(data));
                    }
                    message.SetLength(0);
                }
            }
            catch (Exception exception)
            {
                _readyState = WebSocketState.Closed;
                RaiseError("An error has occurred while receiving.", exception);
                RaiseClose(AbnormalCloseCode, string.Empty, false);
            }
        }

        private async Task FinishCloseAsync(WebSocketReceiveResult result)
        {
            var code = result.CloseStatus.HasValue ? (ushort)result.CloseStatus.Value : NoStatusCode;
            var reason = result.CloseStatusDescription ?? string.Empty;
            if (_socket.State == System.Net.WebSockets.WebSocketState.CloseReceived)
            {
                // The server started the close: answer it, after any queued sends.
                _readyState = WebSocketState.Closing;
                var reply = result.CloseStatus ?? WebSocketCloseStatus.Empty;
                Enqueue(() => _socket.CloseOutputAsync(reply, string.Empty, CancellationToken.None));
                Task tail;
                lock (_sendLock)
                {
                    tail = _sendTail;
                }
                await tail;
            }
            _readyState = WebSocketState.Closed;
            RaiseClose(code, reason, true);
        }

        private void RaiseError(string message, Exception exception)
        {
            OnError?.Invoke(this, new ErrorEventArgs(message, exception));
        }

        private void RaiseClose(ushort code, string reason, bool wasClean)
        {
            if (Interlocked.Exchange(ref _closeRaised, 1) == 1)
            {
                return;
            }
            OnClose?.Invoke(this, new CloseEventArgs(code, reason, wasClean));
        }
    }
}
