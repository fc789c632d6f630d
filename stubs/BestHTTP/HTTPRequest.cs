// Stand-in for BestHTTP's HTTPRequest (BestHTTP.HTTPRequest), sent with System.Net.Http.HttpClient.
// Only loopback addresses are reached; a request to any other host fails as an unreachable one
// does, with a null response. Callbacks run on the main thread through HTTPManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace BestHTTP
{
    public class HTTPRequest
    {
        static readonly HttpClient s_Client = new HttpClient();

        readonly Uri _uri;
        readonly HTTPMethods _methodType;
        readonly OnRequestFinishedDelegate _callback;
        readonly List<KeyValuePair<string, string>> _headers = new List<KeyValuePair<string, string>>();
        int _sendCount;

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback)
        {
        }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            _uri = uri;
            _methodType = methodType;
            _callback = callback;
            StreamFragmentSize = 4 * 1024;
        }

        public OnDownloadProgressDelegate OnProgress { get; set; }
        public OnUploadProgressDelegate OnUploadProgress { get; set; }
        public byte[] RawData { get; set; }
        public long UploadLength { get; set; }
        public bool UseStreaming { get; set; }
        public int StreamFragmentSize { get; set; }
        /// <summary>
        /// DisableCache is stored but never read, so no response is cached or served from a cache
        /// whatever its value, unlike BestHTTP, whose response cache this setting switches off.
        /// </summary>
        public bool DisableCache { get; set; }

        public void AddHeader(string name, string value)
        {
            _headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public HTTPRequest Send()
        {
            HTTPManager.EnsureRunning();
            var sendCount = ++_sendCount;
            Task.Run(() => Run(sendCount));
            return this;
        }

        /// <summary>
        /// Abort only bumps the send count, so any pending reply of an earlier Send is dropped and
        /// no callback runs at all, unlike BestHTTP, where an aborted request still finishes with
        /// its state set to Aborted and its callback is called.
        /// </summary>
        public void Abort()
        {
            _sendCount++;
        }

        async Task Run(int sendCount)
        {
            HTTPResponse response = null;
            try
            {
                if (!_uri.IsLoopback)
                {
                    throw new HttpRequestException("Only loopback hosts are reachable: " + _uri.Host);
                }
                using (var message = BuildMessage())
                using (var reply = await s_Client.SendAsync(message).ConfigureAwait(false))
                {
                    var data = await reply.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    var headers = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
                    foreach (var header in reply.Headers)
                    {
                        headers[header.Key] = new List<string>(header.Value);
                    }
                    foreach (var header in reply.Content.Headers)
                    {
                        headers[header.Key] = new List<string>(header.Value);
                    }
                    response = new HTTPResponse((int)reply.StatusCode, data, headers);
                }
            }
            catch (Exception)
            {
                HTTPManager.Post(() =>
                {
                    if (sendCount == _sendCount)
                    {
                        _callback(this, null);
                    }
                });
                return;
            }
            HTTPManager.Post(() => Deliver(sendCount, response));
        }

        HttpRequestMessage BuildMessage()
        {
            var message = new HttpRequestMessage(new HttpMethod(_methodType.ToString().ToUpperInvariant()), _uri);
            if (RawData != null || _methodType == HTTPMethods.Put || _methodType == HTTPMethods.Post)
            {
                message.Content = new ByteArrayContent(RawData ?? new byte[0]);
            }
            foreach (var header in _headers)
            {
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                {
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            return message;
        }

        void Deliver(int sendCount, HTTPResponse response)
        {
            if (sendCount != _sendCount)
            {
                return;
            }
            if (RawData != null && OnUploadProgress != null)
            {
                OnUploadProgress(this, RawData.Length, RawData.Length);
            }
            var data = response.Data;
            if (!UseStreaming)
            {
                if (OnProgress != null)
                {
                    OnProgress(this, data.Length, data.Length);
                }
                _callback(this, response);
                return;
            }
            // Streaming hands the body over in fragments, one callback each; the last one reports
            // IsStreamingFinished.
            var size = Math.Max(1, StreamFragmentSize);
            var offset = 0;
            do
            {
                var fragment = new byte[Math.Min(size, data.Length - offset)];
                Buffer.BlockCopy(data, offset, fragment, 0, fragment.Length);
                offset += fragment.Length;
                response.AddFragment(fragment, offset >= data.Length);
                if (OnProgress != null)
                {
                    OnProgress(this, offset, data.Length);
                }
                _callback(this, response);
            }
            while (offset < data.Length && sendCount == _sendCount);
        }
    }
}
