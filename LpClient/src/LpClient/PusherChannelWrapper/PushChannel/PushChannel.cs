namespace LpClient.PusherChannelWrapper.PushChannel
{
    /// <summary>
    /// Base for channel wrappers; subscribes in the constructor and tracks the subscription.
    /// </summary>
    public abstract class PushChannel
    {
        protected readonly ChannelAdapter Channel;

        #region Constructors

        protected PushChannel(PusherWrapper pusher, string channelName, string auth = "")
        {
            Channel = pusher.Subscribe(channelName, auth);

            // IsSubscribed is set after the handlers run, so listeners inside OnChannelSubscribed
            // still see false.
            Channel.OnChannelSubscribed += () =>
                                               {
                                                   OnChannelSubscribed();
                                                   IsSubscribed = true;
                                               };

        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns true if the channel is subscribed, false if otherwise
        /// </summary>
        public bool IsSubscribed { get; protected set; }

        #endregion

        #region Delegates and events

        //Called when the channel is successfully subscribed
        public event ChannelConnectedDelegate OnChannelSubscribed = () => { };

        #endregion

        #region Delegate definitions

        public delegate void ChannelConnectedDelegate();

        #endregion

        #region Methods

        /// <summary>
        /// Unsubscribe the channel, releasing any resources allocated for it
        /// Use this method if you don't need to be notified of future updates from the server
        /// </summary>
        public void Unsubscribe()
        {
            // The guard makes repeated calls harmless and skips channels whose subscription was
            // never confirmed.
            if (IsSubscribed)
            {
                IsSubscribed = false;
                Channel.UnsubscribeChannel();
            }
        }

        /// <summary>
        /// Remove the channel completely, unsubscribing it and releasing any resources allocated for it
        /// Note that you won't be able to get any updates from a channel after removing it
        /// </summary>
        public void Remove()
        {
            // Does not reset IsSubscribed, so a later Unsubscribe still calls UnsubscribeChannel
            // on the removed channel.
            Channel.RemoveChannel();
        }

        #endregion
    }
}
