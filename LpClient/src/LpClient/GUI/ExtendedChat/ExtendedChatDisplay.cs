/*
 * Shows hot, trending and fresh feed posts in three lists, and raises game events for new posts
 * and like toggles. Enabling loads the posts and creates a subscriber that turns those events into
 * server requests; disabling unsubscribes it. Loading runs four requests in a fixed order: fresh,
 * hot, trending, then the player's liked post ids. Each request is sent from inside the previous
 * one's callback. A successful new post reloads everything.
 */
using System;
using System.Collections.Generic;
using CommonData.EntityCommons;
using Combat.Network.Requests.SocialFeed;
using LpClient.Network.PhotonEngine;
using LpClient.GUI.Generic.CollectionEntries;
using UnityEngine;

namespace LpClient.GUI.ExtendedChat
{
	public class ExtendedChatDisplay : MonoBehaviour
	{
		/// <summary>
		/// Awake sets this to the most recently awakened display.
		/// </summary>
		public static ExtendedChatDisplay Instance;
		
		public ListEntries HotPostEntries;
		public ListEntries TrendPostEntries;
		public ListEntries FreshPostEntries;

		private ExtendedChatSubscriber _subscriber;

		private List<FeedPostData> _hotPostDatas = new List<FeedPostData>();
		private List<FeedPostData> _trendingPostDatas = new List<FeedPostData>();
		private List<FeedPostData> _freshPostDatas = new List<FeedPostData>();


		void Awake()
		{
			Instance = this;
		}

		private void OnEnable()
		{
			loadFeedPosts();
			_subscriber = new ExtendedChatSubscriber();
			_subscriber.Subscribe();
		}

		void OnDisable()
		{
			_subscriber.UnSubscribe();
		}

		void loadFeedPosts()
		{
			// All three lists are emptied before the requests refill them.
			_hotPostDatas.Clear();
			_trendingPostDatas.Clear();
			_freshPostDatas.Clear();

			MessageHandler.Instance.SendOperation(new GetFreshFeedRequest((s, commons) =>
			{
				// A status of 0 means success. A failed or null response leaves this list empty,
				// but the chain still goes on to the next request.
				if (s == 0 && commons != null)
				{
					foreach (var feedPostCommon in commons)
					{
						var data = new FeedPostData(feedPostCommon);
						_freshPostDatas.Add(data);
					}
				}

				MessageHandler.Instance.SendOperation(new GetHotFeedRequest((s2, commons2) =>
				{
					if (s2 == 0 && commons2 != null)
					{
						foreach (var feedPostCommon in commons2)
						{
							var data = new FeedPostData(feedPostCommon);
							_hotPostDatas.Add(data);
						}
					}

					MessageHandler.Instance.SendOperation(
						new GetTrendingFeedRequest((s3, commons3) =>
						{
							if (s3 == 0 && commons3 != null)
							{
								foreach (var feedPostCommon in commons3)
								{
									var data = new FeedPostData(feedPostCommon);
									_trendingPostDatas.Add(data);
								}
							}

							//like feedPostCommons 
							MessageHandler.Instance.SendOperation(
							new GetFeedPersonalLikesRequest((s4, guids) =>
							{
								// The lists are marked and shown only when the likes request
								// succeeds; otherwise the entries on screen stay as they were.
								if (s4 == 0)
								{
									var LikedPostIds = new List<Guid>(guids);

									markLikedFeedPosts(_hotPostDatas, LikedPostIds);
									markLikedFeedPosts(_trendingPostDatas, LikedPostIds);
									markLikedFeedPosts(_freshPostDatas, LikedPostIds);
									
									
									// The old entries are cleared so that a reload replaces them
									// instead of adding to them.
									HotPostEntries.ClearEntries();
									TrendPostEntries.ClearEntries();
									FreshPostEntries.ClearEntries();

									HotPostEntries.DisplayCollection(_hotPostDatas.ToArray());
									TrendPostEntries.DisplayCollection(_trendingPostDatas.ToArray());
									FreshPostEntries.DisplayCollection(_freshPostDatas.ToArray());
								}
							})
							);
						})
						);
				})
				);
			})
			);
		}

		private void markLikedFeedPosts(IEnumerable<FeedPostData> data, List<Guid>likedPostIds)
		{
			foreach (var fpData in data)
			{
				// This only ever sets IsLiked to true, and each load creates new FeedPostData
				// objects.
				if (likedPostIds.Contains(fpData.FeedPostCommon.FeedPostId))
					fpData.IsLiked = true;
			}
		}

		public void CreateNewPost(string text)
		{
			ExtendedChatEvent.PostFeedEvent postFeedEventEvent = new ExtendedChatEvent.PostFeedEvent(text,(b) =>
			{
				// Reloads the feed only when the post request succeeded.
				if(b)
					loadFeedPosts();
			});
			GameEvents.Events.Fire(postFeedEventEvent);
		}

		/// <summary>
		/// isLiked is the post's current state; the subscriber sends the opposite vote.
		/// </summary>
		public void ToggleLikeFeedPost(FeedPostCommon feedPost, bool isLiked, Action<bool> callBack)
		{
			ExtendedChatEvent.LikePostEvent likePostEvent =
				new ExtendedChatEvent.LikePostEvent(feedPost, isLiked, callBack);

			GameEvents.Events.Fire(likePostEvent);
		}
	}
}
