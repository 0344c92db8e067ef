/*
 * A chat message with sender and text, whose ToString prints "null" for a missing field.
 */
using System;

namespace Assets.Scripts.Domain
{
    [Serializable]
    public class ChatMessage
    {
        public string from;
        public string message;

        public override string ToString()
        {
            return $"from: {from ?? "null"}; message: {message ?? "null"}";
        }
    }
}
