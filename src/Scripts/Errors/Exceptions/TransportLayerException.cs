using System;

using UnityEngine;

namespace Assets.Scripts.Errors.Exceptions
{
    /// <summary>
    /// Transport layer error exception, such as failing on  establish tcp connections to the host.
    /// </summary>
    public class TransportLayerException : ClientException
    {
        /// <summary>
        /// Carries no inner exception, and handlers catching ClientException also catch this.
        /// </summary>
        public TransportLayerException(String subject, String message) : base(subject, message) { }
    }
}
