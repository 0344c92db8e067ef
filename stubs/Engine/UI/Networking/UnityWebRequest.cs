// Stand-in for UnityEngine.Networking's UnityWebRequest (engine not available here): sends the request with a shared HttpClient on the thread pool.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        private const string ContentTypeHeader = "Content-Type";

        /// <summary>
        /// HttpClient's default 100-second timeout applies to every request, unlike Unity, where a
        /// timeout of 0 means no limit; a request that times out ends in the catch as a network
        /// error.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();

        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private long _responseCode;
        private string _error;
        private bool _isNetworkError;

        public UnityWebRequest()
        {
            method = kHttpVerbGET;
        }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }

        public string method { get; set; }

        public UploadHandler uploadHandler { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public long responseCode
        {
            get { return _responseCode; }
        }

        /// <summary>
        /// Null on success; the failure's message on a network error, or the status line on an
        /// HTTP error status (400 and above).
        /// </summary>
        public string error
        {
            get { return _error; }
        }

        public bool isNetworkError
        {
            get { return _isNetworkError; }
        }

        public static UnityWebRequest Get(string uri)
        {
            var request = new UnityWebRequest(uri, kHttpVerbGET);
            request.downloadHandler = new DownloadHandlerBuffer();
            return request;
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var request = new UnityWebRequest(uri, kHttpVerbPOST);
            request.uploadHandler = new UploadHandlerRaw(formData.data);
            request.uploadHandler.contentType = "application/x-www-form-urlencoded";
            request.downloadHandler = new DownloadHandlerBuffer();
            return request;
        }

        public void SetRequestHeader(string name, string value)
        {
            _headers[name] = value;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation();
            // The request runs on a thread-pool thread, so responseCode, error and the downloaded
            // data are written off the main thread, unlike Unity, where the engine runs the
            // request itself and completion is seen on the main thread.
            Task.Run(() => SendAsync(operation));
            return operation;
        }

        public AsyncOperation Send()
        {
            return SendWebRequest();
        }

        public void Dispose()
        {
            uploadHandler?.Dispose();
            downloadHandler?.Dispose();
        }

        private async Task SendAsync(UnityWebRequestAsyncOperation operation)
        {
            try
            {
                using (var message = CreateMessage())
                using (var response = await Client.SendAsync(message))
                {
                    var body = await response.Content.ReadAsByteArrayAsync();
                    downloadHandler?.SetData(body);
                    _responseCode = (long)response.StatusCode;
                    if (_responseCode >= 400)
                    {
                        _error = string.Format("HTTP/{0} {1} {2}", response.Version, _responseCode, response.ReasonPhrase);
                    }
                }
            }
            catch (Exception e)
            {
                _isNetworkError = true;
                _error = e.Message;
            }
            finally
            {
                operation.Complete();
            }
        }

        /// <summary>
        /// The Content-Type comes from the headers set, else from the upload handler.
        /// </summary>
        private HttpRequestMessage CreateMessage()
        {
            var message = new HttpRequestMessage(new HttpMethod(method), url);
            foreach (var header in _headers)
            {
                if (!string.Equals(header.Key, ContentTypeHeader, StringComparison.OrdinalIgnoreCase))
                {
                    message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            if (uploadHandler != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
                string contentType;
                if (!_headers.TryGetValue(ContentTypeHeader, out contentType))
                {
                    contentType = uploadHandler.contentType ?? "application/octet-stream";
                }
                message.Content.Headers.TryAddWithoutValidation(ContentTypeHeader, contentType);
            }
            return message;
        }
    }
}
