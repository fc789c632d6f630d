/*
 * A chat channel for one cluster; its name is derived from the cluster id, it passes no auth
 * string, and it keeps the id for callers.
 */
using System;
using Common.Logic;

namespace LpClient.PusherChannelWrapper.PushChannel
{
    public class ClusterPushChannel : ChatPushChannel
    {
        public ClusterPushChannel(PusherWrapper pusher, Guid clusterId)
            : base(pusher, PusherChannelResolver.GetClusterChatChannelName(clusterId), string.Empty)
        {
            this.ClusterId = clusterId;
        }

        #region Getters & Setters
        public Guid ClusterId { get; private set; }
        #endregion
    }
}
