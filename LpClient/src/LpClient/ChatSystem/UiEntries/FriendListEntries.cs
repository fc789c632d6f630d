/*
 * Lays out the friends panel: current friends first, then, only when there are pending requests, a
 * vertical gap followed by the pending entries.
 */
using LpClient.ChatSystem.FriendList;
using LpClient.GUI.Generic.CollectionEntries;
using System.Collections.Generic;
using UnityEngine;

namespace LpClient.ChatSystem.UiEntries
{
	public class FriendListEntries : ListEntries
	{
		public UILabel PendingRequestsLabel;

		public Vector3 PendingRequestLabelOffset = new Vector3(0, -100, 0);

		public void DisplayFriends(List<Friend> currentFriends, List<Friend> waitingForConfirmation)
		{
			ClearEntries();
			DisplayCollection(currentFriends.ToArray());

			if (waitingForConfirmation.Count > 0)
			{
				// With the default offset the next entry starts 100 units lower; an empty pending
				// list adds no gap.
				NextPos += PendingRequestLabelOffset;

				DisplayAdditional(waitingForConfirmation);
			}
		}
	}
}
