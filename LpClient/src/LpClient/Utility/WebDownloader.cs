/*
 * Fetches a URI with BestHTTP and passes the result to a callback as text, raw bytes or
 * gzip-decompressed bytes. Each method builds and sends one request, then returns; the callback
 * runs later, once the request finishes.
 */
using UnityEngine;
using System;
using Assets.UnityPackages.Common.Utilities;
using BestHTTP;


namespace LpClient.Utility
{
    /// <summary>
    /// Holds no state, so calls are independent and may overlap.
    /// </summary>
    public class WebDownloader
    {

        public void DownloadText(string uri, Action<string> onRequestFinished)
        {
            // The callback gets the response body without checking the status; a failed request
            // can pass a null response.
            var downloadRequest = new HTTPRequest(new Uri(uri), (originalRequest, response) =>
            {
                onRequestFinished(response != null ? response.DataAsText : null);
            });
            downloadRequest.Send();
        }

        public void Download(string uri, Action<byte[]> onRequestFinished)
        {
            var downloadRequest = new HTTPRequest(new Uri(uri), (originalRequest, response) =>
            {
                // Unlike DownloadText, a reply with a non-success status also gives null, so
                // callers can't tell a failed request from a missing response.
                onRequestFinished(response != null && response.IsSuccess ? response.Data : null);
            });
            downloadRequest.Send();
        }

        public void DownloadCompressed(string uri, Action<byte[]> onRequestFinished)
        {
            var downloadRequest = new HTTPRequest(new Uri(uri), (originalRequest, response) =>
            {
                // Assumes the body is gzip data.
                if (response == null || !response.IsSuccess)
                {
                    onRequestFinished(null);
                    return;
                }
                var decompressed = GzipCompressor.Decompress(response.Data);
                onRequestFinished(decompressed);
            });
            downloadRequest.Send();
        }
    }
}
