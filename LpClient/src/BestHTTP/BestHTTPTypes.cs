/*
 * Shared HTTP types: the request methods, stored in a byte; the IProtocol contract, which is
 * driven through HandleEvents and checked through IsClosed; and callback signatures for header
 * sending, redirection, progress, header enumeration and completion. The redirection callback
 * returns bool, so the handler decides whether to follow the new URI. Upload progress uses long
 * counts, while download progress uses int.
 */
using System;
using System.Collections.Generic;

namespace BestHTTP
{
	internal delegate void HTTPConnectionRecycledDelegate(ConnectionBase conn);

	public enum HTTPMethods : byte
	{
		Get = 0,
		Head = 1,
		Post = 2,
		Put = 3,
		Delete = 4,
		Patch = 5
	}

	public interface IProtocol
	{
		bool IsClosed { get; }

		void HandleEvents();
	}

	public delegate void OnBeforeHeaderSendDelegate(HTTPRequest req);

	public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);

	public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, int downloaded, int downloadLength);

	public delegate void OnHeaderEnumerationDelegate(string header, List<string> values);

	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

	public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);

	public enum SupportedProtocols
	{
		Unknown = 0,
		HTTP = 1,
		WebSocket = 2,
		ServerSentEvents = 3
	}
}
