// Stand-in for PusherClient's Channel and PresenceChannel: event bindings, client triggers and
// the member list of a presence channel, fed by the in-process PusherBroker.
using System;
using System.Collections.Generic;

namespace PusherClient
{
    public class Channel
    {
        readonly Pusher _pusher;
        readonly Dictionary<string, List<Action<string>>> _listeners = new Dictionary<string, List<Action<string>>>();

        internal Channel(string name, Pusher pusher)
        {
            Name = name;
            _pusher = pusher;
        }

        public event SubscriptionEventHandler Subscribed = delegate { };

        public string Name { get; private set; }
        public bool IsSubscribed { get; private set; }

        internal string Auth { get; set; }
        internal string SocketId { get; set; }

        public void BindEvent(string eventName, Action<string> listener)
        {
            List<Action<string>> listeners;
            if (!_listeners.TryGetValue(eventName, out listeners))
            {
                listeners = new List<Action<string>>();
                _listeners.Add(eventName, listeners);
            }
            listeners.Add(listener);
        }

        public void Trigger(string eventName, string message, Action callBack)
        {
            // No check is made that the event name starts with client- or that the channel is
            // private or presence, unlike the Pusher service, which rejects such client events.
            _pusher.Trigger(this, eventName, message, callBack);
        }

        public void Unsubscribe()
        {
            Leave();
        }

        public void Remove()
        {
            _pusher.Remove(this);
        }

        internal void OnSubscribed()
        {
            IsSubscribed = true;
            Subscribed(this);
        }

        internal virtual void Leave()
        {
            if (IsSubscribed)
            {
                IsSubscribed = false;
                PusherBroker.Leave(this);
            }
        }

        internal void Deliver(string eventName, string data)
        {
            List<Action<string>> listeners;
            if (IsSubscribed && _listeners.TryGetValue(eventName, out listeners))
            {
                foreach (var listener in listeners.ToArray())
                {
                    listener(data);
                }
            }
        }
    }

    public class PresenceMember
    {
        public string Name { get; set; }
    }

    public class PresenceChannel : Channel
    {
        readonly Dictionary<Guid, PresenceMember> _members = new Dictionary<Guid, PresenceMember>();

        internal PresenceChannel(string name, Pusher pusher) : base(name, pusher)
        {
        }

        public event MemberEventHandler MemberAdded = delegate { };

        public event MemberEventHandler MemberRemoved = delegate { };

        public Dictionary<Guid, PresenceMember> Members
        {
            get { return _members; }
        }

        internal void AddMember(Guid id, PresenceMember member, bool notify)
        {
            _members[id] = member;
            if (notify)
            {
                MemberAdded(this);
            }
        }

        internal void RemoveMember(Guid id)
        {
            if (_members.Remove(id))
            {
                MemberRemoved(this);
            }
        }

        internal override void Leave()
        {
            base.Leave();
            _members.Clear();
        }
    }
}
