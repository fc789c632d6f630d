/*
 * SignalR JSON contract: encodes objects and decodes messages into string-keyed dictionaries.
 */
using System.Collections.Generic;

namespace BestHTTP.SignalR.JsonEncoders
{
	public interface IJsonEncoder
	{
		string Encode(object obj);

		IDictionary<string, object> DecodeMessage(string json);
	}
}
