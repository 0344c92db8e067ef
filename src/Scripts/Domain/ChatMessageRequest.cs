/*
 * Outgoing chat payload tied to a game id, whose ToString substitutes "null" for missing values.
 */
using System;

namespace Assets.Scripts.Domain
{
    [Serializable]
    public class ChatMessageRequest
    {
        public string GameId { get; set; }

        public string message { get; set; }

        public override string ToString()
        {
            return $"GameId: {GameId ?? "null"}; message: {message ?? "null"}";
        }
    }
}
