/*
 * Turns chat activity into metrics while the component is enabled. Each friend-list operation is
 * logged by its type, and each sent chat message is logged with its length under its channel.
 * Handlers are added in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using LpClient.ChatSystem.ChatEvents;
using LpClient.ChatSystem.FriendList;
using LpClient.GameEvents;

namespace LpClient.Metrics
{
	/// <summary>
	/// Subscribes to our events and logs them as metrics
	/// </summary>
	public class ChatMetricsSubscriber : MonoBehaviour
	{
		void OnEnable()
		{
			FriendList.Instance.OnFriendOperation += HandleOnFriendOperation;
			Events.AddListener<SendChatEvent>(HandleEvent);
		}

		void OnDisable()
		{
			FriendList.Instance.OnFriendOperation -= HandleOnFriendOperation;
			Events.RemoveListener<SendChatEvent>(HandleEvent);
		}

		private void HandleOnFriendOperation(CommonData.TypeEnums.FriendOperationType friendOperationType)
		{
			MetricsWrapper.LogMetrics(string.Format("friendlist:operation:{0}", friendOperationType));
		}

		void HandleEvent(SendChatEvent e)
		{
			// The metric value is the message length, so an empty message logs 0.
			MetricsWrapper.LogMetrics($"chat:{e.ChannelType}:messageLength", e.Message.Length);
		}
	}
}
