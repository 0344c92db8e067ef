/*
 * Event args that pair a ClientException with a restart flag, and the shape of the server error
 * body. Json.NET requires the body's message property during deserialization.
 */
using System;

namespace Assets.Scripts.Errors {
    public class ErrorReceivedArgs : EventArgs
    {
        public Exceptions.ClientException Exception { get; private set; }
        public bool IsRestartNeeded { get; private set; }

        public ErrorReceivedArgs(Exceptions.ClientException exception, bool isRestartNeeded) {
            Exception = exception;
            IsRestartNeeded = isRestartNeeded;
        }
    }

    public class ErrorResponse {
        public string type { get; set; }

        [Newtonsoft.Json.JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public string message { get; set; }

        /// <summary>
        /// Placeholders make a missing type or message visible in logs instead of leaving an empty
        /// gap.
        /// </summary>
        public override string ToString() => $"{type ?? "ERROR TYPE IS EMPTY"} : {message ?? "MESSAGE IS NULL"}";
    }
}
