// Stand-in for the game's server (not available here): the websocket {game server host}/gwm?x-identity-id={token}, its {code, data} envelope, session and dispatch.
using Assets.Scripts.Domain;
using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>
    /// Handle accepts only websocket requests, takes the player named by the x-identity-id query (a
    /// fresh id when it is missing or empty) and makes this connection the player's current one.
    /// Each message is read whole across frames, parsed as an envelope whose data field is a JSON
    /// string, and dispatched by code under Store.Lock; unreadable envelopes and failing handlers
    /// are only logged. Outgoing data is serialized into an unbounded channel that SendLoop writes
    /// in order. On close, Lobby.Disconnected runs only if no newer connection replaced this one,
    /// then the channel is completed and drained before a received close is answered.
    /// </summary>
    public class Connection
    {
        private readonly WebSocket _socket;
        private readonly Channel<string> _out = Channel.CreateUnbounded<string>();

        public Connection(Player player, WebSocket socket)
        {
            Player = player;
            _socket = socket;
        }

        public Player Player { get; }

        // Serializes at once (callers hold Store.Lock), sends in order from the send loop.
        public void Send(string code, object data)
        {
            var json = JsonConvert.SerializeObject(data);
            if (code != "AckStartSession")
            {
                Program.Log($"-> {Player.Id} {code} {Short(json)}");
            }
            _out.Writer.TryWrite(JsonConvert.SerializeObject(new { code, data = json }));
        }

        public async Task SendLoop()
        {
            try
            {
                await foreach (var message in _out.Reader.ReadAllAsync())
                {
                    await _socket.SendAsync(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text, true, CancellationToken.None);
                }
            }
            catch (Exception e)
            {
                Program.Log($"send to {Player.Id} failed: {e.Message}");
            }
        }

        public void Complete()
        {
            _out.Writer.TryComplete();
        }

        public static string Short(string text)
        {
            return text.Length > 300 ? text.Substring(0, 300) + "..." : text;
        }
    }

    public static class GameSocket
    {
        public static void Send(Player p, string code, object data)
        {
            if (p != null && !p.IsBot)
            {
                p.Connection?.Send(code, data);
            }
        }

        public static async Task Handle(HttpContext context)
        {
            if (!context.WebSockets.IsWebSocketRequest)
            {
                context.Response.StatusCode = 400;
                return;
            }
            string id = context.Request.Query["x-identity-id"];
            using var socket = await context.WebSockets.AcceptWebSocketAsync();
            Connection connection;
            lock (Store.Lock)
            {
                var player = Store.Get(string.IsNullOrEmpty(id) ? Guid.NewGuid().ToString("N") : id);
                connection = new Connection(player, socket);
                player.Connection = connection;
            }
            Program.Log($"socket open {connection.Player.Id}");
            var sending = connection.SendLoop();
            try
            {
                while (true)
                {
                    var text = await Receive(socket);
                    if (text == null)
                    {
                        break;
                    }
                    lock (Store.Lock)
                    {
                        Dispatch(connection.Player, text);
                    }
                }
            }
            catch (Exception e)
            {
                Program.Log($"socket {connection.Player.Id} failed: {e.Message}");
            }
            lock (Store.Lock)
            {
                if (connection.Player.Connection == connection)
                {
                    connection.Player.Connection = null;
                    Lobby.Disconnected(connection.Player);
                }
            }
            connection.Complete();
            await sending;
            Program.Log($"socket closed {connection.Player.Id}");
            if (socket.State == WebSocketState.CloseReceived)
            {
                await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
            }
        }

        private static async Task<string> Receive(WebSocket socket)
        {
            var buffer = new byte[8192];
            using var message = new MemoryStream();
            while (true)
            {
                var result = await socket.ReceiveAsync(buffer, CancellationToken.None);
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    return null;
                }
                message.Write(buffer, 0, result.Count);
                if (result.EndOfMessage)
                {
                    return Encoding.UTF8.GetString(message.ToArray());
                }
            }
        }

        private static void Dispatch(Player p, string text)
        {
            string code;
            JObject data;
            try
            {
                var envelope = JObject.Parse(text);
                code = (string)envelope["code"];
                var json = (string)envelope["data"];
                data = string.IsNullOrEmpty(json) ? new JObject() : JObject.Parse(json);
            }
            catch (Exception e)
            {
                Program.Log($"<- {p.Id} unreadable message: {e.Message}");
                return;
            }
            if (code != "HeartBeat")
            {
                Program.Log($"<- {p.Id} {code} {Connection.Short(data.ToString(Formatting.None))}");
            }
            try
            {
                switch (code)
                {
                    case "RequestStartSession":
                        p.Locale = Data.Lang(Str(data, "Locale"));
                        Send(p, "AckStartSession", new StartSessionAck
                        {
                            PingIntervalSec = Data.Seed.Timing.PingIntervalSec,
                            CurrentServerTimeUTC = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
                        });
                        break;
                    case "HeartBeat":
                        break;
                    case "SearchPlayersRequest":
                        Lobby.Search(p, Str(data, "ArenaId"), Str(data, "GameId"));
                        break;
                    case "RequestLeaveRoom":
                        Lobby.Leave(p, Str(data, "GameId"));
                        break;
                    case "RequestGameState":
                        Lobby.Restore(p);
                        break;
                    case "SubmitWord":
                        Games.Submit(p, Str(data, "GameId"), Str(data, "Word"));
                        break;
                    case "RequestUsePowerUp":
                        Games.UsePowerUp(p, Str(data, "GameId"), (PowerUp)(int)(data.GetValue("PowerUp", StringComparison.OrdinalIgnoreCase) ?? 0));
                        break;
                    case "CreatePrivateRoom":
                        Lobby.CreatePrivate(p);
                        break;
                    case "JoinPrivateRoom":
                        Lobby.JoinPrivate(p, Str(data, "RoomCode"));
                        break;
                    case "StartPrivateRoom":
                        Lobby.StartPrivate(p, Str(data, "RoomCode"));
                        break;
                    case "ChatMessage":
                        Lobby.Chat(p, Str(data, "GameId"), Str(data, "message"));
                        break;
                    default:
                        Program.Log($"unhandled event {code}");
                        break;
                }
            }
            catch (Exception e)
            {
                Program.Log($"event {code} of {p.Id} failed: {e}");
            }
        }

        private static string Str(JObject data, string name)
        {
            return (string)data.GetValue(name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
