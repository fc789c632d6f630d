/*
 * Displays a private chat with one friend. It points the inherited displayer at that friend's
 * channel, fills the header and input texts, draws the messages and subscribes to the friend's
 * new-message event.
 */
using LpClient.ChatSystem.ChatChannels;
using LpClient.ChatSystem.FriendList;
using LpClient.Localization;
using LpClient.Utility;

namespace LpClient.ChatSystem.ChatChannelDisplayers
{
    public class FriendChannelDisplayer : ChatChannelDisplayer
    {
        public override ChannelType ChannelType
        {
            get { return ChannelType.Friend; }
        }

        public void DisplayPrivateChat(Friend friend)
        {
            ChatChannel = friend.ChatChannel;

            ChatChannelContainer.SetState(true);

            HeaderLabel.text = friend.Name;
            ChatInputLabel.text = LocalizationManager.Instance.UITexts.ChatInputInitialText;
			
            UpdateMessages();


            // The subscription is made after the first draw, so only messages that arrive later
            // trigger further calls to UpdateMessages.
            friend.OnMessageAdded += UpdateMessages;
        }


    }
}
