// In-process message broker behind the PusherClient stand-in, in place of the Pusher service.
// Other code (the game-server stand-in) publishes channel events here; they reach every subscribed
// channel of that name on the next frame, as messages from a socket would. Presence channels
// learn who joins and leaves.
using System;
using System.Collections.Generic;

namespace PusherClient
{
    public static class PusherBroker
    {
        sealed class Subscription
        {
            public Channel Channel;
            public Guid MemberId;
            public PresenceMember Member;
        }

        static readonly List<Subscription> s_Subscriptions = new List<Subscription>();

        // Sends an event to every subscriber of the channel except the socket given, as Pusher does
        // for a socket_id passed with a trigger.
        public static void Publish(string channelName, string eventName, string data, string excludedSocketId = null)
        {
            PusherDispatcher.Post(() =>
            {
                foreach (var subscription in s_Subscriptions.ToArray())
                {
                    var channel = subscription.Channel;
                    if (channel.Name == channelName && (excludedSocketId == null || channel.SocketId != excludedSocketId))
                    {
                        channel.Deliver(eventName, data);
                    }
                }
            });
        }

        internal static void Join(Channel channel, Guid memberId, PresenceMember member)
        {
            var presence = channel as PresenceChannel;
            if (presence != null)
            {
                foreach (var other in s_Subscriptions.FindAll(s => s.Channel.Name == channel.Name))
                {
                    if (other.Member != null)
                    {
                        presence.AddMember(other.MemberId, other.Member, false);
                    }
                    if (member != null)
                    {
                        ((PresenceChannel)other.Channel).AddMember(memberId, member, true);
                    }
                }
                if (member != null)
                {
                    presence.AddMember(memberId, member, false);
                }
            }
            s_Subscriptions.Add(new Subscription { Channel = channel, MemberId = memberId, Member = member });
        }

        internal static void Leave(Channel channel)
        {
            var subscription = s_Subscriptions.Find(s => s.Channel == channel);
            if (subscription == null)
            {
                return;
            }
            s_Subscriptions.Remove(subscription);
            var others = s_Subscriptions.FindAll(s => s.Channel.Name == channel.Name);
            // A member stays listed while another connection of the same user is still in the channel.
            if (subscription.Member != null && !others.Exists(s => s.Member != null && s.MemberId == subscription.MemberId))
            {
                foreach (var other in others)
                {
                    ((PresenceChannel)other.Channel).RemoveMember(subscription.MemberId);
                }
            }
        }
    }
}
