/*
 * WebSocket extension contract: negotiates through the upgrade request and response, then adjusts
 * frame header bits and encodes or decodes payloads.
 */
namespace BestHTTP.WebSocket.Extensions
{
	public interface IExtension
	{
		void AddNegotiation(HTTPRequest request);

		bool ParseNegotiation(WebSocketResponse resp);

		byte GetFrameHeader(BestHTTP.WebSocket.Frames.WebSocketFrame writer, byte inFlag);

		byte[] Encode(BestHTTP.WebSocket.Frames.WebSocketFrame writer);

		byte[] Decode(byte header, byte[] data);
	}
}
