/*
 * Keeps the client's friend roster as a map from player id to Friend. The map is filled from three
 * sources: the initial load, fetches through MessageHandler, and push messages on the own player's
 * push channel. Local operations such as cancel, remove, reject, block and invite first change the
 * map and raise OnFriendsUpdated, then send a FriendOperationRequest; an error response starts a
 * full refetch that brings the map back in line with the server. A friend whose status becomes
 * Friends gets a friend chat channel, and that channel's message and online-status events also
 * raise OnFriendsUpdated. Push updates are handled only after InitializeFriends has subscribed to
 * the channel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Combat.Network.Requests.Friend;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.NetworkCodes;
using LpClient.ChatSystem.ChatChannels;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.Network.PhotonEngine;
using LpClient.PusherChannelWrapper;
using LpClient.PusherChannelWrapper.PushChannel;
using LpClient.PusherChannelWrapper.PushMessageModels;
using LpClient.Utility.Generic;

namespace LpClient.ChatSystem.FriendList
{
	public class FriendList : IFriendList, IDisposable
    {
        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscribers never throws
        /// a null reference.
        /// </summary>
        public event FriendsFetchedEventHandler FriendsFetched = friendCount => { };
        public event FriendEventHandler OnFriendsUpdated = () => { };
        public event FriendEvent OnFriendOperation = friendOperationType => { };
        public event FriendRemovedEventHandler FriendRemoved = friendId => { };

        private static FriendList _instance;

		/// <summary>
		/// Creates the shared instance on first access; Dispose clears it, so the next access
		/// builds a new, empty list.
		/// </summary>
		public static FriendList Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new FriendList();
				}

				return _instance;
			}
		}

		public void Dispose()
		{
			if (_playerChannel != null)
				_playerChannel.OnFriendsUpdated -= HandleFriendsUpdated;
			_playerChannel = null;
			_instance = null;
		}

		private PlayerPushChannel _playerChannel;
		/// <summary>
		/// Keyed by FriendPlayerId and holds every relation, not only accepted friends: invites,
		/// rejected and blocked entries live here too.
		/// </summary>
		private readonly Dictionary<Guid, Friend> _friends = new Dictionary<Guid, Friend>();
		/// <summary>
		/// Returns a snapshot array, so callers can iterate it while the map changes.
		/// </summary>
		public Friend[] CurrentFriends { get { return _friends.Values.ToArray(); } }

		public bool HasFriendWithId(Guid id)
		{
			return _friends.ContainsKey(id);
		}

		/// <summary>
		/// Throws ArgumentException both for an unknown id and for a known friend whose status is
		/// still null; HasFriendWithId only rules out the first case.
		/// </summary>
		public FriendStatus Friendstatus(Guid id)
		{
			if (HasFriendWithId(id))
			{
				if (_friends[id].Status.HasValue)
				{
					return _friends[id].Status.Value;
				}
			}

			throw new ArgumentException("No friend with status exist with id " + id);
		}

		public void InitializeFriends(FriendCommon[] friendCommons, ChatChannelDataCommon[] chatChannelDatas)
		{
			// Subscribes only once, so later InitializeFriends calls reuse the channel and do not
			// add a second handler.
			if (_playerChannel == null)
			{
				_playerChannel = PushChannelContainer.Instance.GetPlayerPushChannel(ClientCache.OwnPlayer.Id);
				_playerChannel.OnFriendsUpdated += HandleFriendsUpdated;
			}

			if (friendCommons != null)
			{
				// With chat data the friends go in without any removal or FriendsFetched; without
				// it, AddFriends(false, ...) also drops missing entries and reports the count.
				if (chatChannelDatas != null)
				{
					AddFriendsWithChannels(friendCommons, chatChannelDatas);
				}
				else
				{
					AddFriends(false, friendCommons);
				}
			}

			OnFriendsUpdated();	
		}

	    private void AddFriendsWithChannels(FriendCommon[] friendCommons, ChatChannelDataCommon[] chatChannelDatas)
	    {
	        // Uses Dictionary.Add, so an id already in the map, or repeated in friendCommons,
	        // throws ArgumentException.
	        foreach (var friendCommon in friendCommons)
	        {
	            // Finds the chat channel by TargetId equal to the friend's player id; with no
	            // match, auth stays empty and messages stay null.
	            var channel = chatChannelDatas.FirstOrDefault(c => c.TargetId == friendCommon.FriendPlayerId);
	            var auth = string.Empty;
	            ChatMessageCommon[] chatMessages = null;
	            if (channel != null)
	            {
	                auth = channel.Auth;
	                chatMessages = channel.Messages;
	            }

	            var friend = new Friend(friendCommon);
	            _friends.Add(friendCommon.FriendPlayerId, friend);
	            SetStatusForFriend(friend, (FriendStatus) friendCommon.Status, true, chatMessages, auth);
	            Events.Fire(new FriendAddedEvent(friend));
	        }
	    }

	    private void GetFriends(bool getOnlyInvites = false)
		{
			// The response goes to AddFriends with the same flag, so an invite-only fetch never
			// removes entries.
			MessageHandler.Instance.SendOperation(new GetFriendsRequest(getOnlyInvites, (s, commons) =>
			{
				AddFriends(getOnlyInvites, commons);
			}));
		}

		/// <summary>
		/// With getOnlyInvites false the array counts as the complete list: entries missing from it
		/// are removed and FriendsFetched gets its length. A null array changes nothing and raises
		/// no event.
		/// </summary>
		public void AddFriends(bool getOnlyInvites, FriendCommon[] friendCommons)
		{
			if (friendCommons != null)
			{
				AddAndUpdateFriends(friendCommons);
				if (!getOnlyInvites)
				{
					RemoveFriendsToDontExist(friendCommons);
					FriendsFetched(friendCommons.Length);
				}
				OnFriendsUpdated();
			}
		}

		private void HandleFriendsUpdated(FriendPushMessageAdapter friendPushMessageAdapter)
		{
			var friendId = friendPushMessageAdapter.FriendPushMessage.FriendId;
			// A new invite is not built from the push message; instead an invite-only fetch is
			// started. Other operation types only touch friends already in the map, and unknown
			// ids are ignored, but OnFriendsUpdated still fires.
			if (friendPushMessageAdapter.FriendPushMessage.OperationType == FriendOperationType.NewInvite)
			{
				GetFriends(true);
			}
			else if (_friends.ContainsKey(friendId))
			{
				var friend = _friends[friendId];
				switch (friendPushMessageAdapter.FriendPushMessage.OperationType)
				{
					case FriendOperationType.AcceptInvite:
						SetStatusForFriend(friend, FriendStatus.Friends, false);
						break;
					case FriendOperationType.RejectInvite:
						SetStatusForFriend(friend, FriendStatus.RejectedByFriend, false);
						break;
					case FriendOperationType.BlockPlayer:
						SetStatusForFriend(friend, FriendStatus.BlockedByFriend, false);
						break;
					case FriendOperationType.AbortInvite:
					case FriendOperationType.RemoveFriend:
						_friends.Remove(friendId);
						break;
					// Any other operation type for a known friend throws.
					default:
						throw new ArgumentOutOfRangeException();
				}
			}

			OnFriendsUpdated();
		}

		private void AddAndUpdateFriends(FriendCommon[] friendCommons)
		{
			foreach (var friendCommon in friendCommons)
			{
				Friend friend;
				if (!_friends.ContainsKey(friendCommon.FriendPlayerId))
				{
					friend = new Friend(friendCommon);
					_friends.Add(friendCommon.FriendPlayerId, friend);
					Events.Fire(new FriendAddedEvent(friend));
				}
				else
				{
					friend = _friends[friendCommon.FriendPlayerId];
				}
				// Existing entries keep their Friend object; only the status is refreshed, with
				// isInitialized false.
				SetStatusForFriend(friend, (FriendStatus) friendCommon.Status, false);
			}
		}

		/// <summary>
		/// A chat channel is set up only when the resulting status is Friends; other statuses leave
		/// the friend's channel state untouched.
		/// </summary>
		private void SetStatusForFriend(Friend friend, FriendStatus status, bool isInitialized, ChatMessageCommon[] chatMessages = null, string auth = "")
		{
			friend.SetStatus(status);
			if (friend.Status.HasValue && friend.Status.Value == FriendStatus.Friends)
			{
				AddFriendChatChannel(friend, isInitialized, chatMessages, auth);
			}
		}

		private void AddFriendChatChannel(Friend friend, bool isInitialized, ChatMessageCommon[] chatMessages, string auth)
		{
			var channel = ChatChannelManager.Instance.GetFriendChannel(ClientCache.OwnPlayer.Id, friend.Id, friend.Name,isInitialized, chatMessages, auth);
			// Removing each handler before adding it keeps exactly one subscription when
			// GetFriendChannel returns a channel that is already wired, for example on a repeated
			// fetch.
			channel.OnNewMessageAdded -= SetFriendsUpdated;
			channel.OnNewMessageAdded += SetFriendsUpdated;
			channel.OnMessagesUpdated -= SetFriendsUpdated;
			channel.OnMessagesUpdated += SetFriendsUpdated;
			channel.OnOnlineStatusChanged -= SetFriendsUpdated;
			channel.OnOnlineStatusChanged += SetFriendsUpdated;
			friend.InitializeFriendChatChannel(channel);
		}

		/// <summary>
		/// Each pass looks up afresh the first map entry whose key is absent from friendCommons,
		/// then unsubscribes and removes it, so the dictionary is never changed while it is being
		/// enumerated. Example: map {A, B, C} and list {B}: the first pass removes A, the second
		/// removes C, and the third finds nothing and stops. An empty list removes every entry.
		/// </summary>
		private void RemoveFriendsToDontExist(FriendCommon[] friendCommons)
		{
			bool playerFound;
			do
			{
				var friend = _friends
					.FirstOrDefault(f => friendCommons
						.All(fc => fc.FriendPlayerId != f.Key));

				// When nothing matches, FirstOrDefault yields a default pair whose Value is null.
				if (friend.Value != null)
				{
					friend.Value.Unsubscribe();
					_friends.Remove(friend.Key);
					playerFound = true;
				}
				else
				{
					playerFound = false;
				}
			} while (playerFound);
		}

		private void SetFriendsUpdated()
		{
			OnFriendsUpdated();
		}
  
		public void CancelFriendRequest(Guid friendPlayerId, Action<bool> callBack)
		{
			// The indexer throws KeyNotFoundException for an unknown id. The entry is removed
			// locally before the server answers.
			_friends[friendPlayerId].Unsubscribe();
			_friends.Remove(friendPlayerId);
			OnFriendsUpdated();
			SendRequestOfType(FriendOperationType.AbortInvite, friendPlayerId, callBack);
		}

		public void RemoveFriendRequest(Guid friendPlayerId, Action<bool> callBack)
		{
			_friends[friendPlayerId].Unsubscribe();
			_friends.Remove(friendPlayerId);
			OnFriendsUpdated();
			SendRequestOfType(FriendOperationType.RemoveFriend, friendPlayerId, callBack);
			FriendRemoved(friendPlayerId);
		}

		/// <summary>
		/// Unlike the other operations, the status changes to Friends and the chat channel is
		/// created only inside the response callback.
		/// </summary>
		public void AcceptFriendRequest(Guid friendPlayerId)
		{
			SendRequestOfType(FriendOperationType.AcceptInvite, friendPlayerId, e =>
			{
				var friend = _friends[friendPlayerId];
				SetStatusForFriend(friend, FriendStatus.Friends, false);
				OnFriendsUpdated();
			});

		}

		public void RejectFriendRequest(Guid friendPlayerId, Action<bool> callBack)
		{
			// Reject and block keep the entry but mark it with a local status after unsubscribing;
			// reject also raises FriendRemoved.
			_friends[friendPlayerId].Unsubscribe();
			_friends[friendPlayerId].SetStatus(FriendStatus.RejectedFriend);
			OnFriendsUpdated();
			SendRequestOfType(FriendOperationType.RejectInvite, friendPlayerId, callBack);
			FriendRemoved(friendPlayerId);
		}

		public void BlockPlayerRequest(Guid friendPlayerId, Action<bool> callBack)
		{
			_friends[friendPlayerId].Unsubscribe();
			_friends[friendPlayerId].SetStatus(FriendStatus.BlockedFriend);
			OnFriendsUpdated();
			SendRequestOfType(FriendOperationType.BlockPlayer, friendPlayerId, callBack);
		}

		public void InviteFriendRequest(Guid friendPlayerId, string name, Action<bool> callBack)
		{
			// A known id only switches to OutgoingInvite; an unknown one gets a new entry built
			// from the id and name.
			if (_friends.ContainsKey(friendPlayerId))
				_friends[friendPlayerId].SetStatus(FriendStatus.OutgoingInvite);
			else
			{
				_friends.Add(friendPlayerId, new Friend(new FriendCommon
				{
					FriendPlayerId = friendPlayerId,
					FriendName = name,
					Status = (byte)FriendStatus.OutgoingInvite
				}));
				_friends[friendPlayerId].SetStatus();
			}
			OnFriendsUpdated();
            SendRequestOfType(FriendOperationType.NewInvite, friendPlayerId, callBack);
		}

		/// <summary>
		/// callBack gets true only for response code 0, and the error handler refetches the whole
		/// list. OnFriendOperation fires right after sending, before any response.
		/// </summary>
		private void SendRequestOfType(FriendOperationType type, Guid friendPlayerId, Action<bool> callBack)
		{
			MessageHandler.Instance.SendOperation(new FriendOperationRequest(friendPlayerId, type,
			        s => { callBack(s == 0); },
			        (e, s) => GetFriends())); 

			OnFriendOperation(type);
		}
    }
}
