/*
 * Creates a feed post under PostFeed. All three overloads send the message, and each adds at most
 * one kind of attachment: a replay id, or a thumbnail and screenshot pair.
 */
using Common.NetworkCodes;
using Combat.Network.Requests;
using System;

namespace Combat.Network.Requests.SocialFeed
{
    public class PostFeedRequest : GameNetworkRequest
    {
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.PostFeed; } }

        public PostFeedRequest(string message, Action<short> callBack) : base(callBack)
		{
			Parameters.Add((byte)ParameterCode.Message, message);
		}

        /// <summary>
        /// Attaches a replay by its Guid under ReplayId, alongside the message.
        /// </summary>
        public PostFeedRequest(string message, Guid replayId, Action<short> callBack) : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.Message, message);
            Parameters.Add((byte)ParameterCode.ReplayId, replayId);
        }

        /// <summary>
        /// Both image byte arrays are added as given, under separate keys; nothing here checks
        /// their size or format.
        /// </summary>
        public PostFeedRequest(string message, byte[] thumbnail, byte[] screenshot, Action<short> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.Message, message);
            Parameters.Add((byte)ParameterCode.Thumbnail, thumbnail);
            Parameters.Add((byte)ParameterCode.Screenshot, screenshot);
        }
	}
}
