/*
 * Builds the chat's scene objects in code: a composition root with its normal and event chat
 * halves, the channel views, the friend list, the two friend panels, the slide-in toggle, the feed
 * and the event invite dialog. BuildSocialObjects is the single entry point. It calls small
 * builders that each create a named child, add its component, fill its fields and return the
 * component, so the caller can store it on the root. Prefabs loaded through Resources.Load get
 * their components added in place. Objects are mostly filled while inactive and activated last, so
 * their components' Awake and OnEnable see complete references.
 */
using LpClient.ChatSystem;
using LpClient.ChatSystem.ChatChannelDisplayers;
using LpClient.ChatSystem.FriendList;
using LpClient.ChatSystem.UiEntries;
using LpClient.Event.EventFriendInvitation;
using LpClient.GameState;
using LpClient.GUI.ExtendedChat;
using LpClient.GUI.Generic;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.UIRevamped;
using LpClient.UIRevamped._Generic;
using UnityEngine;

namespace Example
{
    // "_MergeScene": the chat window (its channels, the friend list and the friend panels).
    public static partial class ExampleStart
    {
        static partial void BuildSocialObjects(GameStateManager manager)
        {
            var rootObject = new GameObject("ChatRoot");
            // An inactive GameObject holds back Awake and OnEnable of components added to it.
            // Keeping the root inactive until the last line means ChatSystemCompositionRoot starts
            // only after every displayer and panel below has been assigned to it.
            rootObject.SetActive(false);
            var root = rootObject.AddComponent<ChatSystemCompositionRoot>();
            root.NormalChat = Child(rootObject, "NormalChat");
            root.EventChat = Child(rootObject, "EventChat");
            root.ChatToggler = ChatToggler(rootObject);

            // Built once and passed to every channel, so the global, alliance, event and friend
            // channels all take their rows from the same ChatMessageEntry prefab.
            var chatEntry = ChatEntryPrefab();
            root.GlobalChannelDisplayer = Channel<GlobalChannelDisplayer>(root.NormalChat, "GlobalChannel", chatEntry);
            // Only the global channel gets a TabController with active and inactive header labels.
            // The alliance channel gets a no-alliance container with its label in their place.
            var tab = Child(root.GlobalChannelDisplayer.gameObject, "GlobalTab").AddComponent<TabController>();
            tab.ActiveHeader = Label(tab.gameObject, "ActiveHeader").transform;
            tab.InactiveHeader = Label(tab.gameObject, "InactiveHeader").transform;
            root.GlobalChannelDisplayer.TabController = tab;

            root.AllianceChannelDisplayer = Channel<AllianceChannelDisplayer>(root.NormalChat, "AllianceChannel", chatEntry);
            root.AllianceChannelDisplayer.DisplayNoAlliance = Child(root.AllianceChannelDisplayer.gameObject, "NoAlliance").transform;
            root.AllianceChannelDisplayer.NoAllianceLabel = Label(root.AllianceChannelDisplayer.DisplayNoAlliance.gameObject, "NoAllianceLabel");

            // The event channel is built by hand instead of through Channel<T> because its header
            // and bubble must be assigned while the object is still inactive. ChannelFields then
            // adds the fields every channel shares, and only after that is the object activated.
            var eventObject = Child(root.EventChat, "EventChannel");
            eventObject.SetActive(false);
            var eventChat = eventObject.AddComponent<EventChannelDisplayer>();
            eventChat.EventChatHeader = Label(eventObject, "EventChatHeader");
            eventChat.EventChatBubble = Child(eventObject, "EventChatBubble");
            Label(eventChat.EventChatBubble, "BubbleLabel");
            ChannelFields(eventChat, chatEntry);
            root.EventChannelDisplayer = eventChat;
            eventObject.SetActive(true);

            // The friend channel hangs directly under the root, not under NormalChat like the
            // global and alliance channels, so activating or hiding NormalChat does not show or
            // hide it. The friend list on the next line does sit in NormalChat.
            root.FriendChannelDisplayer = Channel<FriendChannelDisplayer>(rootObject, "FriendChannel", chatEntry);
            root.FriendListDisplayer = FriendListView(root.NormalChat);
            // Both friend panels are children of the root. The current friend panel comes back
            // active, while the new friend panel stays inactive until the manage button's delegate
            // activates it.
            root.CurrentFriendManagement = CurrentFriendPanel(rootObject);
            root.NewFriendManagement = NewFriendPanel(rootObject);
            // The friend list's manage button opens the panel to search players and answer requests.
            root.FriendListDisplayer.FriendManageButton.onClick.Add(new EventDelegate(() => root.NewFriendManagement.gameObject.SetActive(true)));

            // The feed beside the chat, shown with its container while the chat is extended, and the
            // event's friend invite dialog; closed until opened.
            root.ChatToggler.ExtendedChatContainer.gameObject.SetActive(false);
            // Built under a container that was just deactivated, so the feed's components do not
            // run Awake until that container is shown.
            FeedView(root.ChatToggler.ExtendedChatContainer.gameObject);
            // The invite dialog is created inactive and nothing in this method activates it.
            EventFriendInviteView(rootObject);
            // The chat follows the game's state.
            Child(LpClient.GameEvents.Subscribers.SubscribersManager.Instance.Normal, "ChatInitializationSubscriber").AddComponent<LpClient.GameEvents.Subscribers.ChatInitializationSubscriber>();

            // The chat sits on the galaxy map's UI; it wires itself once the player exists.
            rootObject.SetActive(true);
        }

        // The feed: its fresh, hot and trending lists of posts, and the new post's input.
        static void FeedView(GameObject parent)
        {
            // The feed object goes under the container passed in. The post prefab is loaded once
            // and shared by all three lists.
            var feedObject = Child(parent, "ExtendedChat");
            var feed = feedObject.AddComponent<ExtendedChatDisplay>();
            // Resources.Load returns the prefab asset itself, so the components added here go onto
            // that asset and instances made from it carry them. If the resource is missing, the
            // cast yields null and the AddComponent call on the next line throws.
            var prefab = (GameObject)Resources.Load("Prefabs/Chat/FeedPostEntry");
            var post = prefab.AddComponent<FeedPostEntry>();
            post.UserNameLabel = Label(prefab, "UserName");
            post.PostContentLabel = Label(prefab, "PostContent");
            post.PostScoreLabel = Label(prefab, "PostScore");
            post.ThumbnailSprite = Child(prefab, "Thumbnail").AddComponent<UI2DSprite>();
            post.VoteContainer = Child(prefab, "Vote").transform;
            post.UnVoteContainer = Child(prefab, "UnVote").transform;
            post.LoadingContainer = Child(prefab, "Loading").transform;
            // The fresh, hot and trend lists differ only in their child names; they share the post
            // prefab and the same step.
            feed.FreshPostEntries = FeedList(feedObject, "FreshPosts", prefab);
            feed.HotPostEntries = FeedList(feedObject, "HotPosts", prefab);
            feed.TrendPostEntries = FeedList(feedObject, "TrendPosts", prefab);
            var input = Child(feedObject, "NewPostInput").AddComponent<NewPostInputContainer>();
            input.PostInputLabel = Label(input.gameObject, "PostInputLabel");
            // The input's UIInput sits on the label's own object and is given that same label to
            // write into.
            input.PostInput = input.PostInputLabel.gameObject.AddComponent<UIInput>();
            input.PostInput.label = input.PostInputLabel;
        }

        /// <summary>
        /// Creates a named ListEntries with the given row prefab and a y interval of -80. The chat,
        /// friend and invite lists use -60 instead.
        /// </summary>
        static ListEntries FeedList(GameObject parent, string name, GameObject entryPrefab)
        {
            var entries = Child(parent, name).AddComponent<ListEntries>();
            entries.EntryPrefab = entryPrefab;
            entries.Interval = new Vector3(0, -80, 0);
            return entries;
        }

        // The dialog that invites friends to the event in view, with its friend row prefab.
        static void EventFriendInviteView(GameObject parent)
        {
            var dialogObject = Child(parent, "EventFriendInvite");
            // The dialog stays inactive here, so EventFriendInviteController's Awake waits until
            // the dialog is first shown.
            dialogObject.SetActive(false);
            var dialog = dialogObject.AddComponent<EventFriendInviteController>();
            dialog.Header = Label(dialogObject, "Header");
            dialog.InputLabel = Label(dialogObject, "Input");
            dialog.SearchButton = Child(dialogObject, "SearchButton").AddComponent<UIButton>();
            Label(dialog.SearchButton.gameObject, "Label");
            var prefab = (GameObject)Resources.Load("Prefabs/Event/FriendInviteEntry");
            var row = prefab.AddComponent<FriendInviteEntry>();
            row.NameLabel = Label(prefab, "Name");
            row.InviteButton = Child(prefab, "InviteButton").AddComponent<UIButton>();
            Label(row.InviteButton.gameObject, "Label");
            // Every invite row's button calls Invite on that row's own FriendInviteEntry. The row
            // prefab is then given to the Entries list with a -60 step, like the chat lists.
            row.InviteButton.onClick.Add(new EventDelegate(row.Invite));
            dialog.FriendInviteEntries = Child(dialogObject, "Entries").AddComponent<ListEntries>();
            dialog.FriendInviteEntries.EntryPrefab = prefab;
            dialog.FriendInviteEntries.Interval = new Vector3(0, -60, 0);
        }

        // The chat's slide-in button, with the unread counts of its tabs.
        static ChatToggleButton ChatToggler(GameObject root)
        {
            var togglerObject = Child(root, "ChatToggleButton");
            // The button is kept inactive while ChatToggleButton and ChatToggleButtonNotification
            // get their fields. The containers they reference are created under the root, not
            // under the button, so deactivating the button never deactivates the chat.
            togglerObject.SetActive(false);
            var toggler = togglerObject.AddComponent<ChatToggleButton>();
            toggler.ChatClientContainer = Child(root, "ChatClientContainer").transform;
            // The client container gets a TweenPosition that is added disabled, so the container
            // does not move until the tween is enabled.
            toggler.ChatClientContainer.gameObject.AddComponent<TweenPosition>().enabled = false;
            toggler.DisableChatCollider = Child(root, "DisableChatCollider").transform;
            toggler.ChatLogContainer = Child(root, "ChatLogContainer").transform;
            // The chat log container's widget is given a width of 300. The extended chat
            // container's widget keeps its default size.
            toggler.ChatLogContainer.gameObject.AddComponent<UIWidget>().width = 300;
            toggler.ExtendedChatContainer = Child(root, "ExtendedChatContainer").transform;
            toggler.ExtendedChatContainer.gameObject.AddComponent<UIWidget>();
            toggler.PrivateChatChannelPanel = Child(root, "PrivateChatChannelPanel").transform;
            var notification = togglerObject.AddComponent<ChatToggleButtonNotification>();
            notification.FriendTab = Child(root, "FriendTab").transform;
            notification.AllianceTab = Child(root, "AllianceTab").transform;
            notification.FriendRequestContainer = Child(root, "FriendRequestContainer").transform;
            // Each count's container is the count label's own transform, so showing or hiding a
            // container shows or hides its label. The same pattern repeats for the total,
            // alliance, friend and request counts.
            notification.TotalCountLabel = Label(togglerObject, "TotalCount");
            notification.TotalCountContainer = notification.TotalCountLabel.transform;
            notification.AllianceCountLabel = Label(togglerObject, "AllianceCount");
            notification.AllianceCountContainer = notification.AllianceCountLabel.transform;
            notification.FriendSummedCount = Label(togglerObject, "FriendCount");
            notification.FriendSummedContainer = notification.FriendSummedCount.transform;
            notification.RequestCountLabel = Label(togglerObject, "RequestCount");
            notification.RequestCountContainer = notification.RequestCountLabel.transform;
            // The button slides the chat in and out; a swipe right that starts on it (its sprite's
            // size at the screen's left edge) opens the chat, and while the chat shows extends it
            // with the feed.
            togglerObject.AddComponent<UISprite>();
            // ToggleChat runs on every click of the button. The swipe handler below gets the same
            // toggler, so both the click and the swipe drive one ChatToggleButton.
            togglerObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(toggler.ToggleChat));
            // The chat's feed button folds the feed in and out again.
            Child(toggler.ChatClientContainer.gameObject, "ExtendedChatButton").AddComponent<UIButton>().onClick.Add(new EventDelegate(toggler.ToggleExtendedChat));
            // The swipe handler is a sibling under the root and needs only the toggler reference.
            Child(root, "ChatSwipeHandler").AddComponent<ChatSwipeHandler>().ToggleHandler = toggler;
            // Activated only after the notification fields and both buttons are in place.
            togglerObject.SetActive(true);
            return toggler;
        }

        /// <summary>
        /// Builds any channel displayer the same way: it creates the child inactive, adds T, fills
        /// the shared fields, then activates the child so that T's Awake sees them. For example,
        /// Channel&lt;GlobalChannelDisplayer&gt;(NormalChat, "GlobalChannel", prefab) returns an
        /// active GlobalChannel child under NormalChat.
        /// </summary>
        static T Channel<T>(GameObject parent, string name, GameObject entryPrefab) where T : ChatChannelDisplayer
        {
            var channelObject = Child(parent, name);
            channelObject.SetActive(false);
            var channel = channelObject.AddComponent<T>();
            ChannelFields(channel, entryPrefab);
            channelObject.SetActive(true);
            return channel;
        }

        // What every channel view holds: its header, its input line, its entry list and scroll view.
        static void ChannelFields(ChatChannelDisplayer channel, GameObject entryPrefab)
        {
            // The header and input labels are direct children of the channel object. The input's
            // UIInput is added to the label's own object and targets that label.
            channel.HeaderLabel = Label(channel.gameObject, "Header");
            channel.ChatInputLabel = Label(channel.gameObject, "ChatInput");
            channel.ChatInputLabel.gameObject.AddComponent<UIInput>().label = channel.ChatInputLabel;
            // The UIScrollView sits on the channel container, and the Entries list is created
            // inside it. The list takes the shared chat prefab and a -60 y step.
            channel.ChatChannelContainer = Child(channel.gameObject, "ChannelContainer").transform;
            channel.ScrollView = channel.ChatChannelContainer.gameObject.AddComponent<UIScrollView>();
            var entries = Child(channel.ChatChannelContainer.gameObject, "Entries").AddComponent<ListEntries>();
            entries.EntryPrefab = entryPrefab;
            entries.Interval = new Vector3(0, -60, 0);
            channel.EntriesDisplayer = entries;
        }

        // The chat line prefab: a player's message, or a notice in the middle with its action button.
        static GameObject ChatEntryPrefab()
        {
            // Every call loads the same asset path. BuildSocialObjects calls this once and hands
            // the result to all the channels.
            var prefab = (GameObject)Resources.Load("Prefabs/Chat/ChatMessageEntry");
            var entry = prefab.AddComponent<ChatMessageEntry>();
            // SelfWidget is a UIWidget on the prefab's root, separate from the Background and
            // MetricButton widgets that sit on children.
            entry.SelfWidget = prefab.AddComponent<UIWidget>();
            entry.NormalChatContainer = Child(prefab, "NormalChat").transform;
            entry.NameLabel = Label(entry.NormalChatContainer.gameObject, "Name");
            entry.MessageLabel = Label(entry.NormalChatContainer.gameObject, "Message");
            entry.TimeAgoLabel = Label(prefab, "TimeAgo");
            entry.Background = Child(prefab, "Background").AddComponent<UIWidget>();
            entry.MetricButtonWidget = Child(prefab, "MetricButton").AddComponent<UIWidget>();
            entry.MetricButtonWidget.gameObject.AddComponent<UIButton>();
            // The row has two AutoFit resizers. One wraps the normal chat container that holds the
            // name and message; the other wraps the activity container that holds the activity
            // label.
            entry.MessageAutoFitResizer = AutoFit(entry.NormalChatContainer.gameObject);
            entry.ActivityContainer = Child(prefab, "Activity").transform;
            entry.ActivityLabel = Label(entry.ActivityContainer.gameObject, "ActivityLabel");
            entry.AllianceAutoFitResizer = AutoFit(entry.ActivityContainer.gameObject);
            // The action button carries its own UIWidget alongside the UIButton, and its label is
            // a child of the button.
            entry.ActionButtonContainer = Child(prefab, "ActionButtonContainer").transform;
            entry.ActionButton = Child(entry.ActionButtonContainer.gameObject, "ActionButton").AddComponent<UIButton>();
            entry.ActionButton.gameObject.AddComponent<UIWidget>();
            entry.ActionButtonLabel = Label(entry.ActionButton.gameObject, "ActionButtonLabel");
            // The lost alliance points and the gem donation each get a container with an Amount
            // label, but only the gem donation container gets a widget.
            entry.LostAlliancePointContainer = Child(prefab, "LostAlliancePoint").transform;
            entry.LostAlliancePointAmount = Label(entry.LostAlliancePointContainer.gameObject, "Amount");
            entry.GemDonationContainer = Child(prefab, "GemDonation").transform;
            entry.GemDonationContainer.gameObject.AddComponent<UIWidget>();
            entry.GemDonationAmount = Label(entry.GemDonationContainer.gameObject, "Amount");
            entry.ShowMoreButtonSprite = Child(prefab, "ShowMore").AddComponent<UI2DSprite>();
            return prefab;
        }

        // The friend list under the chat, with its friend row prefab.
        static FriendListDisplayer FriendListView(GameObject parent)
        {
            // The list object carries both FriendListDisplayer and its UIScrollView. The manage
            // button and the notification count are children of it.
            var listObject = Child(parent, "FriendList");
            var list = listObject.AddComponent<FriendListDisplayer>();
            list.ScrollView = listObject.AddComponent<UIScrollView>();
            list.FriendManageButton = Child(listObject, "FriendManageButton").AddComponent<UIButton>();
            Label(list.FriendManageButton.gameObject, "Label");
            list.NotificationCount = Label(listObject, "NotificationCount");
            // The FriendListEntries gets its -60 step now, but it gets its prefab only after the
            // row is built below.
            var entries = Child(listObject, "Entries").AddComponent<FriendListEntries>();
            entries.Interval = new Vector3(0, -60, 0);

            var prefab = (GameObject)Resources.Load("Prefabs/Chat/FriendEntry");
            // The friend row holds a name, the last message, a time, a pending request text, a
            // manage object kept as a plain GameObject, an online status sprite, and the join and
            // cancel controls.
            var row = prefab.AddComponent<FriendEntry>();
            row.NameLabel = Label(prefab, "Name");
            row.MessageLabel = Label(prefab, "Message");
            row.TimeAgoLabel = Label(prefab, "TimeAgo");
            row.PendingRequestLabel = Label(prefab, "PendingRequest");
            row.ManagemenButton = Child(prefab, "ManageButton");
            row.OnlineStatusSprite = Child(prefab, "OnlineStatus").AddComponent<UISprite>();
            row.JoinEventButton = Child(prefab, "JoinEventButton").AddComponent<UIButton>();
            Label(row.JoinEventButton.gameObject, "Label");
            // The join and cancel buttons call JoinEvent and CancelRequest on the row's own
            // FriendEntry.
            row.JoinEventButton.onClick.Add(new EventDelegate(row.JoinEvent));
            row.CancelContainer = Child(prefab, "Cancel").transform;
            row.CancelNameLabel = Label(row.CancelContainer.gameObject, "Name");
            var cancel = Child(row.CancelContainer.gameObject, "CancelButton").AddComponent<UIButton>();
            Label(cancel.gameObject, "Label");
            cancel.onClick.Add(new EventDelegate(row.CancelRequest));
            // The status colours are fixed here: green for online, grey for offline.
            row.OnlineColor = Color.green;
            row.OfflineColor = Color.gray;
            entries.EntryPrefab = prefab;
            list.EntriesDisplay = entries;
            return list;
        }

        // The contact card of a player picked in the chat.
        static CurrentFriendManagement CurrentFriendPanel(GameObject parent)
        {
            // Filled while inactive like the other panels, then activated before it returns,
            // unlike the new friend panel.
            var panelObject = Child(parent, "CurrentFriendManagement");
            panelObject.SetActive(false);
            var panel = panelObject.AddComponent<CurrentFriendManagement>();
            panel.Name = Label(panelObject, "Name");
            panel.Level = Label(panelObject, "Level");
            panel.RemoveLabel = Label(panelObject, "RemoveLabel");
            panel.BlockLabel = Label(panelObject, "BlockLabel");
            panel.InviteToAllianceLabel = Label(panelObject, "InviteToAllianceLabel");
            panel.InviteSentLabel = Label(panelObject, "InviteSentLabel");
            panel.InviteToAllianceButton = Child(panelObject, "InviteToAllianceButton").AddComponent<UIButton>();
            // Only the enabled invite button gets ButtonDisabledColor. The disabled invite button
            // is a separate UIButton with no extra component.
            panel.InviteToAllianceButton.gameObject.AddComponent<ButtonDisabledColor>();
            panel.DisabledInviteToAllianceButton = Child(panelObject, "DisabledInviteToAllianceButton").AddComponent<UIButton>();
            panel.BlockButton = Child(panelObject, "BlockButton").AddComponent<UIButton>();
            panel.RemoveButton = Child(panelObject, "RemoveButton").AddComponent<UIButton>();
            panelObject.SetActive(true);
            return panel;
        }

        // The panel to search players and answer friend requests; closed until opened.
        static NewFriendManagement NewFriendPanel(GameObject parent)
        {
            var panelObject = Child(parent, "NewFriendManagement");
            panelObject.SetActive(false);
            var panel = panelObject.AddComponent<NewFriendManagement>();
            panel.NoFriendRequestLabel = Label(panelObject, "NoFriendRequest");
            panel.NoneFoundContainer = Child(panelObject, "NoneFound");
            panel.NoneFoundLabel = Label(panel.NoneFoundContainer, "NoneFoundLabel");
            panel.RequestEntries = Child(panelObject, "RequestEntries").AddComponent<ListEntries>();
            // Request rows come from FriendRequestPrefab, and search rows come from the
            // FriendSearchEntry prefab built inline below.
            panel.RequestEntries.EntryPrefab = FriendRequestPrefab();
            panel.SearchEntries = Child(panelObject, "SearchEntries").AddComponent<ListEntries>();
            var searchRow = (GameObject)Resources.Load("Prefabs/Chat/FriendSearchEntry");
            var search = searchRow.AddComponent<FriendSearchEntry>();
            search.NameLabel = Label(searchRow, "Name");
            search.RequestButton = Child(searchRow, "RequestButton").AddComponent<UIButton>();
            Label(search.RequestButton.gameObject, "Label");
            // Each search row's request button calls Request on that row.
            search.RequestButton.onClick.Add(new EventDelegate(search.Request));
            panel.SearchEntries.EntryPrefab = searchRow;
            panel.SearchInputLabel = Label(panelObject, "SearchInput");
            panel.SearchLoadingContainer = Child(panelObject, "SearchLoading").transform;
            // The search scroll view is added to the SearchEntries object itself, not to the
            // panel.
            panel.SearchScrollView = panel.SearchEntries.gameObject.AddComponent<UIScrollView>();
            panel.Header = Label(panelObject, "Header");
            panel.SearchTab = Tab(panelObject, "SearchTab");
            panel.RequestTab = Tab(panelObject, "RequestTab");
            // The tabs' bar: the search's rows or the requests' rows shown.
            panel.SearchTab.TabContentContainer = panel.SearchEntries.transform;
            panel.RequestTab.TabContentContainer = panel.RequestEntries.transform;
            // The tabs are listed search first, then requests. Each tab's own button also calls
            // SelectSelf, through Tab.
            panelObject.AddComponent<MultiTabController>().tabs = new[] { panel.SearchTab, panel.RequestTab };
            // The notice for a query that is too short is a container with a Label child.
            panel.QueryStringTooShort = Child(panelObject, "QueryStringTooShort").transform;
            panel.QueryStringTooShortLabel = Label(panel.QueryStringTooShort.gameObject, "Label");
            return panel;
        }

        // A widget fitted around its own children.
        static AutoFit AutoFit(GameObject target)
        {
            // Target is a new UIWidget on the same object as the AutoFit, so the resizer and the
            // widget it targets share one object.
            var fit = target.AddComponent<AutoFit>();
            fit.Target = target.AddComponent<UIWidget>();
            return fit;
        }

        // An activity log row: its text and time, its action button (its click list the row's
        // ActionClick, which a disabled button answers too) and show-more button.
        static GameObject ActivityLogEntryPrefab()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/UI/ActivityLogEntry");
            var row = prefab.AddComponent<LpClient.UIRevamped.ActivityLog.ActivityLogEntry>();
            row.TextLabel = Label(prefab, "Text");
            row.TimeLabel = Label(prefab, "Time");
            row.ActionButton = Child(prefab, "ActionButton").AddComponent<UIButton>();
            row.ActionButtonLabel = Label(row.ActionButton.gameObject, "Label");
            row.ActionButton.onClick.Add(new EventDelegate(row.ActionClick));
            // The show-more button is kept only as a transform; no UIButton is added to it here.
            row.ShowMoreButton = Child(prefab, "ShowMoreButton").transform;
            return prefab;
        }

        // A friend request row: the player's name with accept, reject (their click lists the row's
        // Accept and Refuse) and block buttons.
        static GameObject FriendRequestPrefab()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/Chat/FriendRequestEntry");
            var row = prefab.AddComponent<FriendRequestEntry>();
            row.NameLabel = Label(prefab, "Name");
            // Each button is the label's own transform, so the UIButton goes onto the label object
            // and the label itself is the click area. The block label gets no UIButton here.
            row.AcceptButtonLabel = Label(prefab, "AcceptButton");
            row.AcceptButton = row.AcceptButtonLabel.transform;
            row.AcceptButton.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(row.Accept));
            row.RejectButtonLabel = Label(prefab, "RejectButton");
            row.RejectButton = row.RejectButtonLabel.transform;
            row.RejectButton.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(row.Refuse));
            row.BlockButtonLabel = Label(prefab, "BlockButton");
            row.BlockButton = row.BlockButtonLabel.transform;
            // The Accepted and Blocked containers are separate children of the row.
            row.AcceptedContainer = Child(prefab, "Accepted").transform;
            row.BlockedContainer = Child(prefab, "Blocked").transform;
            return prefab;
        }

        /// <summary>
        /// Builds a tab with active and inactive header labels and a UIButton whose click calls
        /// SelectSelf on the same TabController.
        /// </summary>
        static TabController Tab(GameObject parent, string name)
        {
            var tab = Child(parent, name).AddComponent<TabController>();
            tab.ActiveHeader = Label(tab.gameObject, "ActiveHeader").transform;
            tab.InactiveHeader = Label(tab.gameObject, "InactiveHeader").transform;
            tab.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(tab.SelectSelf));
            return tab;
        }

        /// <summary>
        /// The shorthand both builders use: a UILabel added to the object that Child returns for
        /// the given name.
        /// </summary>
        static UILabel Label(GameObject parent, string name)
        {
            return Child(parent, name).AddComponent<UILabel>();
        }
    }
}
