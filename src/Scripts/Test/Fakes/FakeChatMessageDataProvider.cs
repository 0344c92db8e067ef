/*
 * Stands in for the chat message source by answering each request at once on the caller's thread,
 * with no network reply to wait for. GetChatMessages parses a fixed JSON list of message
 * descriptions and raises ChatMessagesReceived before it returns. SendChatMessage raises
 * ChatMessageReceived with the sent id echoed back, as if it came from the current user. Both
 * events fire synchronously inside the call, so listeners have to subscribe before calling either
 * method or they miss the result.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Domain;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Newtonsoft.Json;

namespace Assets.Scripts.Test.Fakes
{
    public class FakeChatMessageDataProvider : IChatMessageDataProvider
    {
        /// <summary>
        /// Only read in SendChatMessage, where its Token becomes the sender of the echoed message.
        /// </summary>
        private readonly IAuthService _authService;

        public FakeChatMessageDataProvider(IAuthService authService)
        {
            _authService = authService;
        }

        public event EventHandler<ChatMessagesReceivedEventArgs> ChatMessagesReceived;

        public event EventHandler<ChatMessageReceivedEventArgs> ChatMessageReceived;

        public void GetChatMessages()
        {
			// Twelve descriptions in two groups. Six are of type emoji and carry an icon_id. Six
			// are of type text and carry a text_loc_id and a text_color. Within each group the
			// order values run from 6 down to 1. Json.NET's parser accepts single quotes, so the
			// literal needs no escaped double quotes.
			const string jsonString = @"[
    {
        'id': 'base_message_like',
        'category': 'base', 
        'meta': {
            'type': 'emoji',
            'icon_id': 'smile_01',
            'order': '6'
        }
    },
    {
        'id': 'base_message_love',
        'category': 'base', 
        'meta': {
            'type': 'emoji',
            'icon_id': 'smile_02',
            'order': '5'
        }
    },
    {
        'id': 'base_message_haha',
        'category': 'base', 
        'meta': {
            'type': 'emoji',
            'icon_id': 'smile_03',
            'order': '4'
        }
    },
    {
        'id': 'base_message_wow',
        'category': 'base', 
        'meta': {
            'type': 'emoji',
            'icon_id': 'smile_04',
            'order': '3'
        }
    },
    {
        'id': 'base_message_sad',
        'category': 'base', 
        'meta': {
            'type': 'emoji',
            'icon_id': 'smile_05',
            'order': '2'
        }
    },
    {
        'id': 'base_message_cry',
        'category': 'base', 
        'meta': {
            'type': 'emoji',
            'icon_id': 'smile_06',
            'order': '1'
        }
    },

    {
        'id': 'base_message_1',
        'category': 'base', 
        'meta': {
            'type': 'text',
            'text_loc_id': 'chat_message_1',
            'text_color': 'FE8F34',
            'order': '6'
        }
    },
    {
        'id': 'base_message_2',
        'category': 'base', 
        'meta': {
            'type': 'text',
            'text_loc_id': 'chat_message_2',
            'text_color': '00AB5A',
            'order': '5'
        }
    },
    {
        'id': 'base_message_3',
        'category': 'base', 
        'meta': {
            'type': 'text',
            'text_loc_id': 'chat_message_3',
            'text_color': 'C853F0',
            'order': '4'
        }
    },
    {
        'id': 'base_message_4',
        'category': 'base', 
        'meta': {
            'type': 'text',
            'text_loc_id': 'chat_message_4',
            'text_color': '00BEA7',
            'order': '3'
        }
    },
    {
        'id': 'base_message_5',
        'category': 'base', 
        'meta': {
            'type': 'text',
            'text_loc_id': 'chat_message_5',
            'text_color': '0891FB',
            'order': '2'
        }
    },
    {
        'id': 'base_message_6',
        'category': 'base', 
        'meta': {
            'type': 'text',
            'text_loc_id': 'chat_message_6',
            'text_color': 'FE55B8',
            'order': '1'
        }
    }
]";
            // The constant is parsed anew on every call, so each event gets its own list and
            // listeners can change it without affecting later calls.
            var descriptions = JsonConvert.DeserializeObject<List<ChatMessageDescription>>(jsonString);
            OnChatMessagesReceived(new ChatMessagesReceivedEventArgs(descriptions));
        }

        protected virtual void OnChatMessagesReceived(ChatMessagesReceivedEventArgs args)
        {
            // Copying the delegate into a local means an unsubscribe on another thread between the
            // check and the call cannot leave it null; with no subscribers nothing happens.
            var handler = ChatMessagesReceived;
            handler?.Invoke(this, args);
        }

        protected virtual void OnChatMessageReceived(ChatMessageReceivedEventArgs args)
        {
            var handler = ChatMessageReceived;
            handler?.Invoke(this, args);
        }

        /// <summary>
        /// gameId is not used. The message is raised straight back through ChatMessageReceived with
        /// from set to the auth token and message set to messageId, so the sender sees its own
        /// message within this call.
        /// </summary>
        public void SendChatMessage(string gameId, string messageId)
        {
            OnChatMessageReceived(new ChatMessageReceivedEventArgs(new ChatMessage()
            {
                @from = _authService.Token,
                message = messageId
            }));
        }
    }
}
