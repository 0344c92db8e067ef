/*
 * Value-type record of one Unity log entry plus device model and player token, passed by copy to
 * log services.
 */
using UnityEngine;

namespace Assets.Scripts.Logger
{
    public struct LogMessage
    {
        public string Message { get; set; }
        public LogType LogType { get; set; }
        public string Stacktrace { get; set; }
        public string Device { get; set; }
        public string PlayerId { get; set; }
    }
}
