/*
 * Logs whether each friend search succeeded or failed, using the search event of the required
 * NewFriendManagement component on the same object. The handler is added in OnEnable and removed
 * in OnDisable.
 */
using UnityEngine;
using LpClient.ChatSystem.FriendList;

namespace LpClient.Metrics.ChatSystem
{
	[RequireComponent(typeof(NewFriendManagement))]
	public class FriendDisplayMetricsSubscriber : MonoBehaviour
	{
		private NewFriendManagement _newFriendManagement;

		void OnEnable()
		{
			// RequireComponent ensures that the component exists. OnDisable unsubscribes from the
			// same cached instance.
			_newFriendManagement = GetComponent<NewFriendManagement>();
			_newFriendManagement.OnSearchRequest += HandleOnSearchRequest;
		}

		private void OnDisable()
		{
			_newFriendManagement.OnSearchRequest -= HandleOnSearchRequest;
		}

		private void HandleOnSearchRequest(bool success)
		{
			if (success)
			{
				MetricsWrapper.LogMetrics("friendlist:search:success");
			}
			else
			{
				MetricsWrapper.LogMetrics("friendlist:search:fail");
			}
		}
	}
}
