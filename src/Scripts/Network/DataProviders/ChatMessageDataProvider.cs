/*
 * Handles chat in both directions. GetChatMessages fetches the list of chat message descriptions
 * through a PlayerPrefs cache that stays valid for an hour of server time. If the download fails,
 * it falls back to a stale cached copy, or else an empty list, so ChatMessagesReceived is raised
 * on each outcome. SendChatMessage pushes a chat event through the game client. Incoming
 * ChatMessage game events from the dispatcher are decoded and re-raised as ChatMessageReceived.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Configuration;
using Assets.Scripts.Domain;
using Assets.Scripts.Network.Client;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Network.DataProviders
{
    public class ChatMessageDataProvider : IChatMessageDataProvider
    {
        public event EventHandler<ChatMessagesReceivedEventArgs> ChatMessagesReceived;
        public event EventHandler<ChatMessageReceivedEventArgs> ChatMessageReceived;

        private const string PlayerPrefsKey = "ChatMessages";
        private static readonly TimeSpan CacheValidityDuration = TimeSpan.FromMinutes(60);

        private readonly AsyncProcessor _asyncProcessor;
        private readonly IBuildConfig _buildConfig;
        private readonly IServerTimeProvider _serverTimeProvider;
        private readonly IGWMClient _gwmClient;
        private readonly IGameEventDispatcher _gameEventDispatcher;
        private readonly PlayerPrefsCachedData<List<ChatMessageDescription>> _cachedData = new PlayerPrefsCachedData<List<ChatMessageDescription>>(PlayerPrefsKey);

        public ChatMessageDataProvider(AsyncProcessor asyncProcessor, IBuildConfig buildConfig, IServerTimeProvider serverTimeProvider, IGWMClient gwmClient, IGameEventDispatcher gameEventDispatcher)
        {
            _asyncProcessor = asyncProcessor;
            _buildConfig = buildConfig;
            _serverTimeProvider = serverTimeProvider;
            _gwmClient = gwmClient;
            _gameEventDispatcher = gameEventDispatcher;

            // Because the subscription is made here, incoming chat events are forwarded from
            // construction on, even if GetChatMessages is never called.
            _gameEventDispatcher.GameEventReceived += OnGameEventReceived;
        }

        public void GetChatMessages()
        {
            CachedDataEntry<List<ChatMessageDescription>> cachedDescription;
            // A fresh entry is raised synchronously and no request is made; an expired one is kept
            // in cachedDescription for the failure path below.
            if (_cachedData.TryGet(out cachedDescription) && cachedDescription.ExpirationDate > _serverTimeProvider.ServerTimeUtc)
            {
                OnChatMessagesReceived(new ChatMessagesReceivedEventArgs(cachedDescription.Data));
                return;
            }

            var baseServiceUri = _buildConfig.WebServicesBaseUrl;
            var version = 1;

            Debug.LogFormat("Sending GET CHAT");

            var url = string.Format("{0}/chat?version={1}", baseServiceUri, version);
            Debug.LogFormat("Full Url = {0}", url);
            var request = GameWebRequest.Get(url, null, _buildConfig);

            _asyncProcessor.StartCoroutine(request.StartRequest<List<ChatMessageDescription>>(messages =>
            {
                var newCachedDescription = new CachedDataEntry<List<ChatMessageDescription>>
                {
                    Data = messages,
                    ExpirationDate = _serverTimeProvider.ServerTimeUtc.Add(CacheValidityDuration)
                };

                _cachedData.Set(newCachedDescription);
                OnChatMessagesReceived(new ChatMessagesReceivedEventArgs(messages));
            }, ex =>
            {
                Debug.LogException(ex);

                if (cachedDescription != null)
                {
                    OnChatMessagesReceived(new ChatMessagesReceivedEventArgs(cachedDescription.Data));
                }
                else
                {
                    // Unlike the arena provider, a failure with no cache is not registered as an
                    // error; subscribers simply receive an empty list.
                    OnChatMessagesReceived(new ChatMessagesReceivedEventArgs(new List<ChatMessageDescription>()));
                }
            }));
        }

        public void SendChatMessage(string gameId, string messageId)
        {
            // The messageId argument goes into the message field, next to the game id.
            var chatMessage = new ChatMessageRequest
            {
                GameId = gameId,
                message = messageId
            };

            _gwmClient.SendEvent(EventCode.ChatMessage, chatMessage);
        }

        protected virtual void OnChatMessagesReceived(ChatMessagesReceivedEventArgs args)
        {
            var handler = ChatMessagesReceived;
            if (handler != null) handler(this, args);
        }

        private void OnGameEventReceived(object sender, GameEventArgs e)
        {
            // Only ChatMessage is handled; every other event code falls through the switch and is
            // ignored.
            switch (e.Event.Event)
            {
                case EventCode.ChatMessage:
                    // GetData decodes the event body as a ChatMessage before it is wrapped in the
                    // event args.
                    OnChatMessageReceived(new ChatMessageReceivedEventArgs(e.Event.GetData<ChatMessage>()));
                    break;
            }
        }

        protected virtual void OnChatMessageReceived(ChatMessageReceivedEventArgs args)
        {
            var handler = ChatMessageReceived;
            if (handler != null) handler(this, args);
        }
    }
}
