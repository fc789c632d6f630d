/*
 * Links the chat game events to network requests. Subscribe registers both handlers and
 * UnSubscribe removes them, so both calls must be made on the same instance.
 */
using LpClient.GameEvents;
using Combat.Network.Requests.SocialFeed;
using LpClient.Network.PhotonEngine;

namespace LpClient.GUI.ExtendedChat
{
    public class ExtendedChatSubscriber
    {
        public void Subscribe()
        {
			Events.AddListener<ExtendedChatEvent.PostFeedEvent>(HandleEvent);
			Events.AddListener<ExtendedChatEvent.LikePostEvent>(HandleEvent);
        }

        public void UnSubscribe()
        {
			Events.RemoveListener<ExtendedChatEvent.PostFeedEvent>(HandleEvent);
			Events.RemoveListener<ExtendedChatEvent.LikePostEvent>(HandleEvent);
		}

        private void HandleEvent(ExtendedChatEvent.PostFeedEvent e)
        {
			MessageHandler.Instance.SendOperation(new PostFeedRequest(e.Message, s => e.CallBack(s == 0)));
		}

		private void HandleEvent(ExtendedChatEvent.LikePostEvent e)
		{
			// Sends the inverse of IsLiked, so a post that is already liked sends false.
			MessageHandler.Instance.SendOperation(new VoteFeedPostRequest(e.FeedPost.FeedPostId, !e.IsLiked, s => e.CallBack(s == 0)));
		}
	}
}
