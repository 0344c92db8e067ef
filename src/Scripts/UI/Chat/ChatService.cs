/*
 * Relays catalogue chat messages between the players of one game. Send passes a message id
 * together with the game id last seen in a state event. Received messages wait in a list until the
 * catalogue of descriptions is known. Each is then looked up and shown on every registered bubble
 * whose player id matches its sender. The handlers hooked in the constructor stay until Dispose.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Network.DataProviders;
using UnityEngine;

namespace Assets.Scripts.UI.Chat
{
    /// <summary>
    /// The in-game chat. Send puts a message id of the chat catalogue through the game server to
    /// everyone in the current game; each message the server relays is shown on the registered
    /// bubbles of its sender. The catalogue is asked for when the first message arrives.
    /// </summary>
    public class ChatService : IChatService, IDisposable
    {
        private readonly IChatMessageDataProvider _chatMessageDataProvider;
        private readonly IGameEventDispatcher _gameEventDispatcher;
        private readonly List<ChatBubbleController> _bubbles = new List<ChatBubbleController>();
        private readonly List<ChatMessage> _waitingMessages = new List<ChatMessage>();
        /// <summary>
        /// Null until a non-empty catalogue arrives; while it is null, received messages only
        /// queue.
        /// </summary>
        private Dictionary<string, ChatMessageDescription> _descriptions;
        private string _gameId;

        public ChatService(IChatMessageDataProvider chatMessageDataProvider, IGameEventDispatcher gameEventDispatcher)
        {
            _chatMessageDataProvider = chatMessageDataProvider;
            _gameEventDispatcher = gameEventDispatcher;

            _chatMessageDataProvider.ChatMessagesReceived += OnChatMessagesReceived;
            _chatMessageDataProvider.ChatMessageReceived += OnChatMessageReceived;
            _gameEventDispatcher.GameEventReceived += OnGameEventReceived;
        }

        public void Dispose()
        {
            _chatMessageDataProvider.ChatMessagesReceived -= OnChatMessagesReceived;
            _chatMessageDataProvider.ChatMessageReceived -= OnChatMessageReceived;
            _gameEventDispatcher.GameEventReceived -= OnGameEventReceived;
        }

        public void Register(ChatBubbleController bubble)
        {
            _bubbles.Add(bubble);
        }

        public void UnRegister(ChatBubbleController bubble)
        {
            _bubbles.Remove(bubble);
        }

        public void Send(string messageId)
        {
            // Before any state event, _gameId is null and is sent as such.
            _chatMessageDataProvider.SendChatMessage(_gameId, messageId);
        }

        private void OnGameEventReceived(object sender, GameEventArgs e)
        {
            // The game id comes from the last state reply or sync, as for the words sent.
            switch (e.Event.Event)
            {
                case EventCode.RequestGameState:
                case EventCode.GameStateSync:
                    _gameId = e.Event.GetData<GameStateSyncDto>().GameId;
                    break;
            }
        }

        private void OnChatMessageReceived(object sender, ChatMessageReceivedEventArgs e)
        {
            _waitingMessages.Add(e.Message);
            // Only the first message queued while the catalogue is missing requests it. Three
            // messages before the reply make one request, with the list at 1, 2 and 3.
            if (_descriptions != null)
            {
                ShowWaitingMessages();
            }
            else if (_waitingMessages.Count == 1)
            {
                _chatMessageDataProvider.GetChatMessages();
            }
        }

        /// <summary>
        /// An empty catalogue (the request failed) is not kept, so the next message asks again.
        /// </summary>
        private void OnChatMessagesReceived(object sender, ChatMessagesReceivedEventArgs e)
        {
            var descriptions = new Dictionary<string, ChatMessageDescription>();
            foreach (var description in e.Messages)
            {
                // A repeated id keeps the last description.
                descriptions[description.Id] = description;
            }
            _descriptions = descriptions.Count > 0 ? descriptions : null;
            // This runs even for an empty catalogue. The waiting messages are then logged, dropped
            // and cleared, and the next message makes the list 1 long again, which sends a new
            // request.
            ShowWaitingMessages();
        }

        private void ShowWaitingMessages()
        {
            foreach (var message in _waitingMessages)
            {
                ChatMessageDescription description;
                if (_descriptions == null || message.message == null || !_descriptions.TryGetValue(message.message, out description))
                {
                    Debug.LogWarningFormat("Chat message {0} is not in the catalogue", message);
                    continue;
                }

                // A copy is walked so the list can change while ShowMessage runs. Bubbles with no
                // player id never match.
                foreach (var bubble in _bubbles.ToArray())
                {
                    if (!string.IsNullOrEmpty(bubble.playerId) && bubble.playerId == message.from)
                    {
                        // Each call replaces what the bubble shows, so of several waiting messages
                        // from one sender only the last stays visible.
                        bubble.ShowMessage(description, null);
                    }
                }
            }
            // Messages missing from the catalogue are not kept for a later catalogue.
            _waitingMessages.Clear();
        }
    }
}
