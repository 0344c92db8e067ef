using System;

using UnityEngine;

namespace Assets.Scripts.Errors.Exceptions
{
    /// <summary>
    /// Client fault exception from game client or packages
    /// </summary>
    public class ClientException : Exception
    {
        public String Subject { get; private set; }

        /// <summary>
        /// Subject stays null with this constructor, so code reading Subject must handle null.
        /// </summary>
        public ClientException(String message, Exception innerException) : base(message, innerException) { }

        public ClientException(String subject, String message) : base(message)
        {
            this.Subject = subject;
        }
    }
}
