/*
 * Game events that carry a feed post or a message plus a callback. ExtendedChatSubscriber sends
 * them as server requests and calls CallBack with true when the request status is 0.
 */
using System;
using LpClient.GameEvents;
using CommonData.EntityCommons;

namespace LpClient.GUI.ExtendedChat.ExtendedChatEvent
{
	/*
	 *
	 *  Events to trigger requests
	 *
	 */

	public class LikePostEvent : GameEvent
	{
		public FeedPostCommon FeedPost;
		public bool IsLiked;
		public Action<bool> CallBack;

		public LikePostEvent(FeedPostCommon feedPost, bool isLiked, Action<bool> callBack)
		{
			FeedPost = feedPost;
			IsLiked = isLiked;
			CallBack = callBack;
		}
	}

	public class PostFeedEvent : GameEvent
	{
		public string Message;
		public Action<bool> CallBack;

		public PostFeedEvent(string message, Action<bool> callBack)
		{
			Message = message;
			CallBack = callBack;
		}
	}
}
