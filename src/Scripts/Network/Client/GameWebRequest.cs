/*
 * Wraps a UnityWebRequest as a coroutine with callbacks. Get or Post builds the request with the
 * API key and JSON headers, a StartRequest overload runs it, and SendRequest reports the outcome.
 * A 200 response is deserialized with Json.NET into the requested type and passed to the success
 * callback. Other codes, empty bodies when data is expected, and unparsable bodies go to the error
 * callback as GameWebRequestException. Server errors and empty bodies are also registered with the
 * error service. The request is disposed after its one send, so each instance serves a single
 * StartRequest call.
 */
using Assets.Scripts.Configuration;
using Assets.Scripts.Errors;
using Assets.Scripts.Errors.Exceptions;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.Scripts.Network.Client
{
    public class GameWebRequest
    {
        private readonly UnityWebRequest _request;
        private readonly IErrorService _errorService;
        /// <summary>
        /// Set by StartRequest. It receives the deserialized object, or null when no data is
        /// expected.
        /// </summary>
        private Action<object> _onSuccess;
        private Action<GameWebRequestException> _onError;
        private Type _dataType;
        /// <summary>
        /// True when a body is expected and must be deserialized into _dataType.
        /// </summary>
        private bool _waitData;

        public static GameWebRequest Get(string url, IErrorService errorService, IBuildConfig buildConfig)
        {
            var request = UnityWebRequest.Get(url);
            AddCommonHeaders(request, buildConfig);
            return new GameWebRequest(request, errorService);
        }

        public static GameWebRequest Post(string url, string jsonToPost, IErrorService errorService, IBuildConfig buildConfig) 
        {
            var request = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST);
            // A null or empty payload sends a POST with no upload handler, so no body is sent.
            if (!string.IsNullOrEmpty(jsonToPost))
            {
                Debug.LogFormat("Payload = '{0}' added for request = {1}", jsonToPost, url);
                request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(jsonToPost));
            }
            // The buffer handler lets SendRequest read the response text. UnityWebRequest.Get
            // already provides one for GET.
            request.downloadHandler = new DownloadHandlerBuffer();
            AddCommonHeaders(request, buildConfig);
            return new GameWebRequest(request, errorService);
        }

        private GameWebRequest(UnityWebRequest request, IErrorService errorService) 
        {
            _request = request;
            _errorService = errorService;
        }

        public IEnumerator StartRequest<T>(Action<T> onSuccess, Action<GameWebRequestException> onError) where T: class
        {
            _waitData = true;
            _dataType = typeof(T);
            // Wraps the typed callback so SendRequest can pass a plain object. A result that is
            // not a T arrives as null.
            _onSuccess = (data) => onSuccess(data as T);
            _onError = onError;
            yield return SendRequest();
        }

        public IEnumerator StartRequest(Action onSuccess, Action<GameWebRequestException> onError) 
        {
            _waitData = false;
            // Adapts the parameterless callback to the object-taking delegate and ignores the
            // argument. With no callback, success is silent.
            if (onSuccess != null)
                _onSuccess = _ => onSuccess();
            else
                _onSuccess = null;
            _onError = onError;
            yield return SendRequest();
        }

        private IEnumerator SendRequest() 
        {
            // Waits until the send completes before reading the response code and body.
            yield return _request.Send();
            var responseCode = _request.responseCode;
            var receivetText = _request.downloadHandler.text;
            Debug.LogFormat("GameWebRequest: received from {0} with response code = {1} and text = {2}", _request.url, responseCode, receivetText);
            if (responseCode != 200) 
            {
                var text = string.Format("request to url = {0} received response code {1}", _request.url, responseCode);
                // Integer division picks the hundreds digit. For example, 503/100 = 5 goes to
                // HandleError, while 404/100 = 4 becomes a plain request error.
                if (responseCode/100 == 5)
                    HandleError(responseCode, receivetText);
                else
                    OnError(new GameWebRequestException(responseCode, "Request error", text));
                _request.Dispose();
                yield break;
            } else if (_waitData && string.IsNullOrEmpty(receivetText) && _onError != null) //if we supposed to wait for the data, but did not receive any, it`s error
            {
                var text = string.Format("request to url = {0} return empty body", _request.url);
                var exception = new GameWebRequestException(responseCode, "Server error", text);
                _errorService?.RegisterError(exception, true);
                OnError(exception);
                _request.Dispose();
                yield break;  
            }
            // OnSuccess catches and logs exceptions thrown by the callback, so the catch below
            // sees only deserialization failures.
            try
            {
                if (_waitData)
                {
                    // A deserialization exception is reported through onError; finally still disposes the
                    // request.
                    object data = JsonConvert.DeserializeObject(receivetText, _dataType);
                    if (data != null)
                        Debug.LogFormat("Received model = {0} with data = {1}", _dataType.Name, data);
                    OnSuccess(data);
                }
                else
                {
                    OnSuccess(null);
                }
            }
            catch (Exception e)
            {
                var text = string.Format("request to url = {0} returned body that could not be parsed: {1}", _request.url, e.Message);
                OnError(new GameWebRequestException(responseCode, "Server error", text));
            }
            finally
            {
                // Runs after both success and parse failure. Clearing the callbacks means this
                // instance no longer holds the caller's delegates.
                _request.Dispose();
                _onSuccess = null;
                _onError = null;
            }
        }

        /// <summary>
        /// Handles 5xx responses. It tries to read the body as an ErrorResponse, and a parse
        /// failure is ignored and leaves errorResponse null. It then registers the error and
        /// reports it to the caller.
        /// </summary>
        private void HandleError(long responseCode, string receivedText)
        {
            ErrorResponse errorResponse = null;
            try
            {
                errorResponse = JsonConvert.DeserializeObject<ErrorResponse>(receivedText);
            }
            catch { }

            var errorMessage = string.Format("Error on receiving data from {0}, server message = {1}", _request.url, errorResponse);
            var ex = new GameWebRequestException(responseCode, "ServerError", errorMessage);
            _errorService?.RegisterError(ex, true);
            OnError(ex);
        }

        /// <summary>
        /// Invokes the success callback if one is set, and logs rather than rethrows whatever it
        /// throws.
        /// </summary>
        private void OnSuccess(object data) 
        {
            if (_onSuccess == null)
                return;
            try
            {
                _onSuccess(data);
            }
            catch(Exception e)
            {
                Debug.LogError(e);
            }
        }

        /// <summary>
        /// Guards the error callback the same way, so a throwing handler cannot escape the
        /// coroutine.
        /// </summary>
        private void OnError(GameWebRequestException ex) 
        {
            if (_onError == null)
                return;

            try
            {
                _onError(ex);
            }
            catch(Exception e)
            {
                Debug.LogError(e);
            }
        }

        /// <summary>
        /// Applied to both GET and POST. XApiKey comes from the build config.
        /// </summary>
        private static UnityWebRequest AddCommonHeaders(UnityWebRequest request, IBuildConfig buildConfig)
        {
            var commonHeaders = new Dictionary<string, string>
            {
                {"x-api-key", buildConfig.XApiKey },
                {"Content-Type", "application/json" }
            };
            foreach (var header in commonHeaders)
                request.SetRequestHeader(header.Key, header.Value);
            return request;
        }
    }
}
