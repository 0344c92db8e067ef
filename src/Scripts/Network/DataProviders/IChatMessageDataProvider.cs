/*
 * Game and API provider for chat: fetches messages, sends one by game and message id, and has
 * events for a message list or a single message.
 */
using System;

namespace Assets.Scripts.Network.DataProviders
{
    public interface IChatMessageDataProvider : IGameDataProvider, IApiDataProvider
    {
        void GetChatMessages();

        void SendChatMessage(string gameId, string messageId);

        event EventHandler<ChatMessagesReceivedEventArgs> ChatMessagesReceived;

        event EventHandler<ChatMessageReceivedEventArgs> ChatMessageReceived;
    }
}
