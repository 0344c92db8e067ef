// Stand-in for UnityEngine.Networking's upload and download handlers (engine not available here): hold the request body and the response body.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        private byte[] _data;

        public byte[] data
        {
            get { return _data; }
        }

        public string text
        {
            // Always decodes as UTF-8, unlike Unity, which uses the charset named in the
            // response's Content-Type when there is one.
            get { return _data == null ? string.Empty : Encoding.UTF8.GetString(_data); }
        }

        internal void SetData(byte[] data)
        {
            _data = data;
        }

        public void Dispose()
        {
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UploadHandler : IDisposable
    {
        private readonly byte[] _data;

        protected UploadHandler(byte[] data)
        {
            _data = data;
        }

        public byte[] data
        {
            get { return _data; }
        }

        public string contentType { get; set; }

        public void Dispose()
        {
        }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
            : base(data)
        {
        }
    }
}
