/*
 * Builds the closed reward, achievement, daily task, leaderboard and shop screens at start-up and
 * hooks them to their openers. BuildRewardObjects is the one entry point: it calls each Build or
 * Prefab method, keeps the results in the static properties, then links them into the scene. It
 * gives the gem shop to the build state's user info displayer and adds click handlers whose
 * lambdas read those properties when clicked. Each builder takes a new or loaded object, usually
 * keeps it inactive while it adds components to named children through Child, and shares one entry
 * object among every list that shows the same kind of row. Bar, ChestIcon, LeaderboardTabs and
 * LeaderboardList hold the wiring that repeats.
 */
using System.Linq;
using LpClient.GameState;
using LpClient.GUI.Generic;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.GUI.LeaderboardUI;
using LpClient.Leaderboard;
using LpClient.ChestReward;
using LpClient.Combat.UI;
using LpClient.UIRevamped;
using LpClient.UIRevamped.GemShop;
using LpClient.UIRevamped.RedeemChest;
using UnityEngine;

namespace Example
{
    // The rewards, leaderboards and shop screens of "_MergeScene", closed until the player opens them.
    public static partial class ExampleStart
    {
        // The gem shop (the user info bar's GemShop), opened by the info bar's gem display.
        public static GemShopDisplayer GemShop { get; private set; }

        // The leaderboard screen, opened by the map's leaderboard button.
        public static LeaderboardView Leaderboard { get; private set; }

        // The map's leaderboard button.
        public static UIButton LeaderboardButton { get; private set; }

        // The daily reward window, opened by the station's daily reward button.
        public static LpClient.GUI.DailyRewardUI.DailyRewardDisplayer DailyReward { get; private set; }

        // The achievements' button: its Display spawns the achievement window.
        public static LpClient.Achievement.AchievementButton AchievementButton { get; private set; }

        // The daily tasks' window, opened by the daily tasks' button.
        public static LpClient.DailyTasks.DailyTaskDisplayer DailyTasks { get; private set; }

        // The daily tasks' button, standing where the achievements' button stands.
        public static LpClient.DailyTasks.DailyTaskButton DailyTaskButton { get; private set; }

        /// <summary>
        /// The order of steps matters. GemShop must exist before the info bar takes it, and
        /// Leaderboard and DailyTasks must be set before their buttons are clicked, because the
        /// click lambdas read the static properties at click time instead of holding the objects.
        /// The relic objects are built last, after everything here exists.
        /// </summary>
        static partial void BuildRewardObjects(GameStateManager manager)
        {
            GemShop = BuildGemShop();
            // The player info bar's gem shop, opened where gems run short.
            var build = manager.BuildStateController.GetComponent<LpClient.GameState.BuildState.BuildStateController>();
            // The true argument lets GetComponentInChildren search inactive children too. Only the
            // first scene container is searched, and if no UserInfoDisplayer is found there the
            // next line throws a NullReferenceException.
            var userInfo = build.SceneContainers[0].GetComponentInChildren<UserInfoDisplayer>(true);
            userInfo.GemShop = GemShop;
            UiPrefabs.Add(CompensatePrefab());
            Leaderboard = BuildLeaderboard();
            // The map's leaderboard button: its click list opens the leaderboard screen.
            var map = manager.GalaxyMapStateController.GetComponent<LpClient.GameState.GalaxyMapState.GalaxyMapStateController>();
            LeaderboardButton = Child(map.UiContainer, "LeaderboardButton").AddComponent<UIButton>();
            // The lambda reads Leaderboard when the button is clicked, so the button opens
            // whatever the property holds at that moment.
            LeaderboardButton.onClick.Add(new EventDelegate(() => Leaderboard.gameObject.SetActive(true)));
            // A created player's chest subscriber (the tutorial's own shows the tutorial's chests).
            Child(LpClient.GameEvents.Subscribers.SubscribersManager.Instance.Normal, "RewardChestSubscriber").AddComponent<RewardChestSubscriber>().ChestRedeemDisplayerPrefab = RedeemChestPrefab();
            // The currency icon that a claimed chest's contents send flying to the resource bars.
            UiPrefabs.Add(CollectingParticlePrefab());
            DailyReward = BuildDailyReward();
            UiPrefabs.Add(AchievementPrefab());
            // The button object is created inactive and activated only after its label and
            // container are set, so its Awake and OnEnable, which Unity defers for inactive
            // objects, run with those fields in place.
            var achievementButton = new GameObject("AchievementButton");
            achievementButton.SetActive(false);
            AchievementButton = achievementButton.AddComponent<LpClient.Achievement.AchievementButton>();
            AchievementButton.TotalCountLabel = Child(achievementButton, "TotalCount").AddComponent<UILabel>();
            // The count's container is the label's own transform, so hiding the container hides
            // the label with it.
            AchievementButton.TotalCountContainer = AchievementButton.TotalCountLabel.transform;
            achievementButton.SetActive(true);
            DailyTasks = BuildDailyTasks();
            // The daily tasks' button (its unredeemed chests' count, the new completion's notice): its
            // click list marks the tasks checked and opens their window.
            var dailyTaskButton = new GameObject("DailyTaskButton");
            dailyTaskButton.SetActive(false);
            DailyTaskButton = dailyTaskButton.AddComponent<LpClient.DailyTasks.DailyTaskButton>();
            DailyTaskButton.ChestUnredeemedContainer = Child(dailyTaskButton, "ChestUnredeemed").transform;
            // The unredeemed amount label sits on its container's own object, the same layout as
            // the achievement count.
            DailyTaskButton.ChestUnredeemedAmount = DailyTaskButton.ChestUnredeemedContainer.gameObject.AddComponent<UILabel>();
            DailyTaskButton.NewCompletionNotice = Child(dailyTaskButton, "NewCompletion").transform;
            var dailyTaskClick = dailyTaskButton.AddComponent<UIButton>().onClick;
            // NGUI runs an onClick list in the order its delegates were added, so CheckTask always
            // runs before the daily tasks window is shown.
            dailyTaskClick.Add(new EventDelegate(DailyTaskButton.CheckTask));
            dailyTaskClick.Add(new EventDelegate(() => DailyTasks.gameObject.SetActive(true)));
            dailyTaskButton.SetActive(true);
            // The session's play time, which the play time task counts.
            new GameObject("GameSessionTimer").AddComponent<LpClient.GameSystems.GameSessionTimer.GameSessionTimer>();
            // The relics' requests (activate, deactivate, sell, a relic's raid).
            Child(LpClient.GameEvents.Subscribers.SubscribersManager.Instance.Normal, "RelicManagementSubscriber").AddComponent<LpClient.GameEvents.Subscribers.Alliance.RelicManagementSubscriber>();
            BuildRelicObjects(manager);
        }

        // The daily reward window: the batch's days and the progress marks (a reward entry each),
        // the progress bar, its explanation, the header and the claim button with its label.
        static LpClient.GUI.DailyRewardUI.DailyRewardDisplayer BuildDailyReward()
        {
            var windowObject = new GameObject("DailyReward");
            // The window object is new and stays inactive; nothing in this method activates it, so
            // it appears only when another part of the program turns it on.
            windowObject.SetActive(false);
            var window = windowObject.AddComponent<LpClient.GUI.DailyRewardUI.DailyRewardDisplayer>();
            // One loaded entry object is wired once and then serves as the prefab for both the
            // batch list and the progress list.
            var entryObject = (GameObject)Resources.Load("Prefabs/UI/DailyRewardEntry");
            var entry = entryObject.AddComponent<LpClient.GUI.DailyRewardUI.DailyRewardEntry>();
            entry.AmountLabel = Child(entryObject, "Amount").AddComponent<UILabel>();
            entry.ChestIcon = ChestIcon(entryObject, "ChestIcon");
            entry.CurrencyIcon = CurrencyIcon(entryObject, "CurrencyIcon");
            // The missed-day variants of the chest and currency icons sit beside the normal ones,
            // each built from its own named child.
            entry.ChestIconMissed = ChestIcon(entryObject, "ChestIconMissed");
            entry.CurrencyIconMissed = CurrencyIcon(entryObject, "CurrencyIconMissed");
            entry.Lock = Child(entryObject, "Lock").transform;
            entry.RedeemedCheck = Child(entryObject, "RedeemedCheck").transform;
            entry.CurrentDayReward = Child(entryObject, "CurrentDayReward").transform;
            entry.Content = Child(entryObject, "Content").AddComponent<UI2DSprite>();
            entry.Border = Child(entryObject, "Border").AddComponent<UI2DSprite>();
            entry.BorderNormalChest = Child(entryObject, "BorderNormalChest").AddComponent<UI2DSprite>();
            entry.BorderSpecialChest = Child(entryObject, "BorderSpecialChest").AddComponent<UI2DSprite>();
            // No additional outer sprites are registered for the entry.
            entry.AdditionalOuters = new UI2DSprite[0];
            entry.ExplainationMessage = Child(entryObject, "ExplainationMessage").AddComponent<UILabel>();
            window.BatchEntries = Child(windowObject, "BatchEntries").AddComponent<ListEntries>();
            window.BatchEntries.EntryPrefab = entryObject;
            window.ProgressEntries = Child(windowObject, "ProgressEntries").AddComponent<ListEntries>();
            window.ProgressEntries.EntryPrefab = entryObject;
            window.ProgressBar = Bar(windowObject, "ProgressBar");
            // The progress bar object carries a plain UIWidget besides the fill script that Bar
            // adds.
            window.ProgressBar.gameObject.AddComponent<UIWidget>();
            window.ClaimButton = Child(windowObject, "ClaimButton").AddComponent<UIButton>();
            // A click on the claim button calls RedeemReward on the window. Its "Label" child gets
            // a UILabel that no field keeps.
            window.ClaimButton.onClick.Add(new EventDelegate(window.RedeemReward));
            Child(window.ClaimButton.gameObject, "Label").AddComponent<UILabel>();
            window.BarExplainationText = Child(windowObject, "BarExplanation").AddComponent<UILabel>();
            window.Header = Child(windowObject, "Header").AddComponent<UILabel>();
            return window;
        }

        // The achievement window that the achievement button spawns: its header, the platform's
        // achievements button and the list, an entry an achievement (name, description, reward,
        // progress and its bar, stars, the claim button, whose click list claims the entry's tier).
        static GameObject AchievementPrefab()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/UI/AchievementDisplayer");
            // The loaded achievement window is switched off and returned still inactive. Unlike
            // the shared row objects, it is never switched back on here.
            prefab.SetActive(false);
            var window = prefab.AddComponent<LpClient.Achievement.AchievementDisplayer>();
            window.Header = Child(prefab, "Header").AddComponent<UILabel>();
            window.GooglePlayAchievement = Child(prefab, "GooglePlayAchievement").transform;
            window.Collection = Child(prefab, "Collection").AddComponent<ListEntries>();
            var entryObject = (GameObject)Resources.Load("Prefabs/UI/AchievementEntry");
            var entry = entryObject.AddComponent<LpClient.Achievement.AchievementEntry>();
            entry.Name = Child(entryObject, "Name").AddComponent<UILabel>();
            entry.Description = Child(entryObject, "Description").AddComponent<UILabel>();
            entry.RewardAmount = Child(entryObject, "RewardAmount").AddComponent<UILabel>();
            entry.CurrentProgress = Child(entryObject, "CurrentProgress").AddComponent<UILabel>();
            entry.ProgressBar = Bar(entryObject, "ProgressBar");
            entry.ClaimButton = Child(entryObject, "ClaimButton").AddComponent<UIButton>();
            entry.ClaimButton.onClick.Add(new EventDelegate(entry.ClaimReward));
            // The claim button's label is its "Label" child, while the click handler sits on the
            // button object itself.
            entry.ClaimButtonLabel = Child(entry.ClaimButton.gameObject, "Label").AddComponent<UILabel>();
            entry.Claimable = Child(entryObject, "Claimable").transform;
            entry.NonClaimable = Child(entryObject, "NonClaimable").transform;
            // The stars are stored by position, so index 0 holds "Star1", index 1 "Star2" and
            // index 2 "Star3".
            entry.Stars = new[] { Child(entryObject, "Star1").transform, Child(entryObject, "Star2").transform, Child(entryObject, "Star3").transform };
            window.Collection.EntryPrefab = entryObject;
            return prefab;
        }

        // The daily tasks' window: the completion bar, five task entries, the bronze, silver and
        // gold chests (each with its claim button), five stars and the header.
        static LpClient.DailyTasks.DailyTaskDisplayer BuildDailyTasks()
        {
            var windowObject = new GameObject("DailyTasks");
            // The new window stays inactive, like the other screens built here, until something
            // opens it.
            windowObject.SetActive(false);
            var window = windowObject.AddComponent<LpClient.DailyTasks.DailyTaskDisplayer>();
            window.CompletionBar = Bar(windowObject, "CompletionBar");
            window.Header = Child(windowObject, "Header").AddComponent<UILabel>();
            // Both arrays have five slots filled by one loop, so TaskEntries[i] and Stars[i]
            // always come from children with the same number: at i = 3 the entry is on "Task3" and
            // the star is "Star3".
            window.TaskEntries = new LpClient.DailyTasks.DailyTaskEntry[5];
            window.Stars = new Transform[5];
            for (int i = 0; i < 5; i++)
            {
                var task = Child(windowObject, "Task" + i).AddComponent<LpClient.DailyTasks.DailyTaskEntry>();
                task.TaskDescription = Child(task.gameObject, "Description").AddComponent<UILabel>();
                task.TaskExtraDescription = Child(task.gameObject, "ExtraDescription").AddComponent<UILabel>();
                task.TaskPoint = Child(task.gameObject, "Point").AddComponent<UILabel>();
                task.TaskBonusContainer = Child(task.gameObject, "Bonus").transform;
                // The bonus point label lives on the bonus container's own object.
                task.TaskBonusPoint = task.TaskBonusContainer.gameObject.AddComponent<UILabel>();
                task.TaskCompleted = Child(task.gameObject, "Completed").transform;
                task.TaskIncomplete = Child(task.gameObject, "Incomplete").transform;
                window.TaskEntries[i] = task;
                window.Stars[i] = Child(windowObject, "Star" + i).transform;
            }
            // Three chest entries, Chest0 to Chest2. Each has three state children (Unredeemed,
            // Locked, Redeemed) with their own chest icon named "Icon", and an explanation label
            // only in the locked and redeemed states.
            window.ChestEntries = new LpClient.DailyTasks.DailyTaskChestEntry[3];
            for (int i = 0; i < 3; i++)
            {
                var chest = Child(windowObject, "Chest" + i).AddComponent<LpClient.DailyTasks.DailyTaskChestEntry>();
                chest.RedeemButton = Child(chest.gameObject, "RedeemButton").AddComponent<UIButton>();
                chest.ChestUnRedeemed = Child(chest.gameObject, "Unredeemed").transform;
                chest.ChestLocked = Child(chest.gameObject, "Locked").transform;
                chest.ChestRedeemed = Child(chest.gameObject, "Redeemed").transform;
                chest.ChestIconUnredeemed = ChestIcon(chest.ChestUnRedeemed.gameObject, "Icon");
                chest.ChestIconLocked = ChestIcon(chest.ChestLocked.gameObject, "Icon");
                chest.ChestIconRedeemed = ChestIcon(chest.ChestRedeemed.gameObject, "Icon");
                chest.ExplainLocked = Child(chest.ChestLocked.gameObject, "Explain").AddComponent<UILabel>();
                chest.ExplainRedeemed = Child(chest.ChestRedeemed.gameObject, "Explain").AddComponent<UILabel>();
                window.ChestEntries[i] = chest;
            }
            return window;
        }

        /// <summary>
        /// Adds the fill bar script to the named child of parent and puts its graphic sprite on
        /// that child's "Graphic" child, returning the bar for the caller to store.
        /// </summary>
        static LpClient.UIRevamped._Generic.BarScaleInstaFill Bar(GameObject parent, string name)
        {
            var bar = Child(parent, name).AddComponent<LpClient.UIRevamped._Generic.BarScaleInstaFill>();
            bar.BarGraphic = Child(bar.gameObject, "Graphic").AddComponent<UI2DSprite>();
            return bar;
        }

        /// <summary>
        /// Adds a chest type icon to the named child, with no icon entries and a sprite on the same
        /// object. The chest popup and the raid entry write out the same setup inline.
        /// </summary>
        static ChestTypeIcons ChestIcon(GameObject parent, string name)
        {
            var icon = Child(parent, name).AddComponent<ChestTypeIcons>();
            icon.ChestIcons = new ChestTypeIcons.EventChestRewardIcon[0];
            icon.Sprite = icon.gameObject.AddComponent<UI2DSprite>();
            return icon;
        }

        // The chest opening popup that the reward chest subscriber spawns: the chest's icon, its
        // contents (points and rewards, each a reward entry), claim and donate buttons' containers and
        // labels, and the donation effect.
        static GameObject RedeemChestPrefab()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/UI/RedeemChestDisplayer");
            // The loaded popup is switched off and stays off when returned.
            prefab.SetActive(false);
            var displayer = prefab.AddComponent<RedeemChestDisplayer>();
            displayer.ChestTypeIcon = Child(prefab, "ChestTypeIcon").AddComponent<ChestTypeIcons>();
            displayer.ChestTypeIcon.ChestIcons = new ChestTypeIcons.EventChestRewardIcon[0];
            displayer.ChestTypeIcon.Sprite = displayer.ChestTypeIcon.gameObject.AddComponent<UI2DSprite>();
            displayer.MessageLabel = Child(prefab, "Message").AddComponent<UILabel>();
            displayer.VictoryAnimation = Child(prefab, "VictoryAnimation").transform;
            displayer.ChestDisplayContainer = Child(prefab, "ChestDisplayContainer").transform;
            displayer.PointList = Child(displayer.ChestDisplayContainer.gameObject, "PointList").AddComponent<ListEntries>();
            displayer.RewardList = Child(displayer.ChestDisplayContainer.gameObject, "RewardList").AddComponent<ListEntries>();
            // One reward entry object is the row prefab for the point list, the reward list and
            // the donation effect's reward list.
            var entry = (GameObject)Resources.Load("Prefabs/UI/ChestRewardEntry");
            var rewardEntry = entry.AddComponent<RewardEntry>();
            rewardEntry.TextLabel = Child(entry, "Text").AddComponent<UILabel>();
            rewardEntry.ExplainationBubbleContainer = Child(entry, "ExplainationBubble").transform;
            rewardEntry.ExplainationMessage = Child(rewardEntry.ExplainationBubbleContainer.gameObject, "Message").AddComponent<UILabel>();
            displayer.PointList.EntryPrefab = entry;
            displayer.RewardList.EntryPrefab = entry;
            displayer.HasAllianceContainer = Child(prefab, "HasAllianceContainer").transform;
            displayer.NoAllianceContainer = Child(prefab, "NoAllianceContainer").transform;
            // The claim and donate buttons of a player in an alliance and the claim button of a
            // player in none, each its label on it.
            displayer.ClaimLabel = Child(Child(displayer.HasAllianceContainer.gameObject, "ClaimButton"), "ClaimLabel").AddComponent<UILabel>();
            // The UIButton goes on the claim label's parent transform, not on the label, so the
            // whole button object takes the click. Both claim buttons, with and without an
            // alliance, call the same Confirm.
            displayer.ClaimLabel.transform.parent.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(displayer.Confirm));
            displayer.DonateLabel = Child(Child(displayer.HasAllianceContainer.gameObject, "DonateButton"), "DonateLabel").AddComponent<UILabel>();
            // The donate button calls ConfirmDonation instead of Confirm.
            displayer.DonateLabel.transform.parent.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(displayer.ConfirmDonation));
            displayer.ClaimLabelNoAlliance = Child(Child(displayer.NoAllianceContainer.gameObject, "ClaimButton"), "ClaimLabel").AddComponent<UILabel>();
            displayer.ClaimLabelNoAlliance.transform.parent.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(displayer.Confirm));
            displayer.RewardLabel = Child(prefab, "RewardLabel").AddComponent<UILabel>();
            var donate = Child(prefab, "DonateChestEffect");
            // The donation effect starts hidden, and its Container field is its own transform.
            donate.SetActive(false);
            displayer.DonateChestEffect = donate.AddComponent<DonateChestEffect>();
            displayer.DonateChestEffect.RewardList = Child(donate, "RewardList").AddComponent<ListEntries>();
            displayer.DonateChestEffect.RewardList.EntryPrefab = entry;
            displayer.DonateChestEffect.CenterGlow = Child(donate, "CenterGlow").AddComponent<UIWidget>();
            displayer.DonateChestEffect.ChatToggleButton = Child(donate, "ChatToggleButton").AddComponent<UIWidget>();
            displayer.DonateChestEffect.Container = donate.transform;
            return prefab;
        }

        // The confirmation that offers gems for missing resources: its message, gem cost, the
        // missing resources (a currency entry each).
        static GameObject CompensatePrefab()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/UI/SpendGemCompensateContainer");
            // Unlike the other loaded prefabs, this one is never switched off here, so its
            // components are added with its active state unchanged.
            var popup = prefab.AddComponent<SpendGemCompensateDisplayer>();
            popup.MessageLabel = Child(prefab, "Message").AddComponent<UILabel>();
            popup.CostContainer = Child(prefab, "Cost").transform;
            // The cost and free labels sit on their containers' own objects.
            popup.CostLabel = popup.CostContainer.gameObject.AddComponent<UILabel>();
            popup.FreeContainer = Child(prefab, "Free").transform;
            popup.FreeLabel = popup.FreeContainer.gameObject.AddComponent<UILabel>();
            popup.AutoCenter = prefab.AddComponent<LpClient.GUI.Generic.AutoScripts.AutoCenterUIRects>();
            // Both auto-centre scripts start with no rects. One is on the popup root; the other is
            // on the "Currencies" child, which also carries the currency group displayer.
            popup.AutoCenter.Rects = new UIRect[0];
            popup.CurrencyAutoCenter = Child(prefab, "Currencies").AddComponent<LpClient.GUI.Generic.AutoScripts.AutoCenterUIRects>();
            popup.CurrencyAutoCenter.Rects = new UIRect[0];
            popup.CurrencyDisplayer = popup.CurrencyAutoCenter.gameObject.AddComponent<LpClient.UIRevamped.Currency.CurrencyGroupDisplayer>();
            popup.CurrencyDisplayer.CurrencyEntries = Child(popup.CurrencyAutoCenter.gameObject, "Entries").AddComponent<ListEntries>();
            var entry = (GameObject)Resources.Load("Prefabs/UI/CurrencyInfoEntry");
            var currency = entry.AddComponent<LpClient.UIRevamped.Currency.CurrencyInfoEntry>();
            currency.Icon = Child(entry, "Icon").AddComponent<LpClient.UIRevamped.Currency.CurrencyIcon>();
            currency.Icon.Sprites = new System.Collections.Generic.List<LpClient.UIRevamped.Currency.CurrencyIcon.CurrencyIconSprite>();
            currency.AmountLabel = Child(entry, "Amount").AddComponent<UILabel>();
            popup.CurrencyDisplayer.CurrencyEntries.EntryPrefab = entry;
            return prefab;
        }

        // The leaderboard screen: its controller, header, the global, local and friend tabs (one
        // selected at a time by their tab bar) each showing its content: the global and local ones
        // their all-time and daily sub-tabs over their two boards, the friend one its board; the
        // alliance board and the entry prefab.
        static LeaderboardView BuildLeaderboard()
        {
            var viewObject = new GameObject("Leaderboard");
            viewObject.SetActive(false);
            var view = viewObject.AddComponent<LeaderboardView>();
            // The controller sits on the view's own object next to the view.
            view.LeaderboardController = viewObject.AddComponent<LeaderBoardController>();
            view.HeaderLabel = Child(viewObject, "Header").AddComponent<UILabel>();

            var entryObject = (GameObject)Resources.Load("Prefabs/UI/LeaderboardEntry");
            // The shared leaderboard row is switched off while its labels are added and back on
            // once done, so all six boards get the same active, fully wired prefab.
            entryObject.SetActive(false);
            var entry = entryObject.AddComponent<LeaderboardEntry>();
            entry.RankLabel = Child(entryObject, "Rank").AddComponent<UILabel>();
            entry.Name = Child(entryObject, "Name").AddComponent<UILabel>();
            entry.Level = Child(entryObject, "Level").AddComponent<UILabel>();
            entry.Score = Child(entryObject, "Score").AddComponent<UILabel>();
            entry.ExplainLabel = Child(entryObject, "Explain").AddComponent<UILabel>();
            entryObject.SetActive(true);

            var globalContent = Child(viewObject, "GlobalContent");
            var localContent = Child(viewObject, "LocalContent");
            var friendContent = Child(viewObject, "FriendContent");
            view.GlobalList = LeaderboardList(globalContent, "GlobalList", entryObject);
            view.GlobalDailyList = LeaderboardList(globalContent, "GlobalDailyList", entryObject);
            view.LocalList = LeaderboardList(localContent, "LocalList", entryObject);
            view.LocalDailyList = LeaderboardList(localContent, "LocalDailyList", entryObject);
            view.FriendList = LeaderboardList(friendContent, "FriendList", entryObject);
            // The alliance board sits directly under the view, outside all three tab contents, so
            // no tab switching shows or hides it.
            view.AllianceList = LeaderboardList(viewObject, "AllianceList", entryObject);

            // Tabs pair with contents by position: the tab at index 1, "LocalTab", controls
            // localContent.
            var tabs = LeaderboardTabs(viewObject, "Tabs", new[] { "GlobalTab", "LocalTab", "FriendTab" }, globalContent, localContent, friendContent);
            view.GlobalTab = tabs[0];
            view.LocalTab = tabs[1];
            view.FriendTab = tabs[2];
            // Each Times bar lists the all-time tab first and the daily tab second. That is why
            // index 0 goes to AllTimes and index 1 to Dailies, global before local in both.
            var globalTimes = LeaderboardTabs(globalContent, "Times", new[] { "GlobalAllTimeTab", "GlobalDailyTab" }, view.GlobalList.gameObject, view.GlobalDailyList.gameObject);
            var localTimes = LeaderboardTabs(localContent, "Times", new[] { "LocalAllTimeTab", "LocalDailyTab" }, view.LocalList.gameObject, view.LocalDailyList.gameObject);
            view.AllTimes = new[] { globalTimes[0], localTimes[0] };
            view.Dailies = new[] { globalTimes[1], localTimes[1] };
            return view;
        }

        // A tab bar: its MultiTabController over one tab a content, the tabs its children, each
        // with its button.
        static TabController[] LeaderboardTabs(GameObject parent, string name, string[] tabNames, params GameObject[] contents)
        {
            var bar = Child(parent, name).AddComponent<MultiTabController>();
            // Select passes each tab name with its index, so contents needs at least as many
            // entries as tabNames or contents[i] throws IndexOutOfRangeException. ToArray runs the
            // lambda at once, so every tab exists before the method returns.
            bar.tabs = tabNames.Select((tabName, i) =>
            {
                var tab = Child(bar.gameObject, tabName).AddComponent<TabController>();
                tab.ActiveHeader = Child(tab.gameObject, "ActiveHeader").transform;
                // The header labels get a UILabel that no field keeps.
                Child(tab.ActiveHeader.gameObject, "Label").AddComponent<UILabel>();
                tab.InactiveHeader = Child(tab.gameObject, "InactiveHeader").transform;
                Child(tab.InactiveHeader.gameObject, "Label").AddComponent<UILabel>();
                tab.TabContentContainer = contents[i].transform;
                // A click on a tab calls SelectSelf on that tab.
                tab.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(tab.SelectSelf));
                return tab;
            }).ToArray();
            // Returns the same array stored in the MultiTabController, so callers index into the
            // bar's own tabs.
            return bar.tabs;
        }

        static ListLeaderboardEntries LeaderboardList(GameObject parent, string name, GameObject entryPrefab)
        {
            var list = Child(parent, name).AddComponent<ListLeaderboardEntries>();
            list.EntryPrefab = entryPrefab;
            // All six boards get this same Interval and the one shared entry prefab.
            list.Interval = new Vector3(0, -40, 0);
            return list;
        }

        // The gem shop: its header, the loading cover shown while a purchase runs, and the list of packs
        // with its entry prefab (name, description, gems, price, currency, discount, icon).
        static GemShopDisplayer BuildGemShop()
        {
            var shopObject = new GameObject("GemShop");
            // The shop object is new and inactive, and the loading cover inside it is hidden too,
            // so the pack list opens without the cover.
            shopObject.SetActive(false);
            var shop = shopObject.AddComponent<GemShopDisplayer>();
            shop.Header = Child(shopObject, "Header").AddComponent<UILabel>();
            shop.LoadingContainer = Child(shopObject, "LoadingContainer").transform;
            shop.LoadingContainer.gameObject.SetActive(false);
            shop.ShopEntries = Child(shopObject, "ShopEntries").AddComponent<ListEntries>();

            var entryObject = (GameObject)Resources.Load("Prefabs/UI/GemShopEntry");
            var entry = entryObject.AddComponent<GemShopEntry>();
            entry.Name = Child(entryObject, "Name").AddComponent<UILabel>();
            entry.Description = Child(entryObject, "Description").AddComponent<UILabel>();
            entry.GemAmount = Child(entryObject, "GemAmount").AddComponent<UILabel>();
            entry.Price = Child(entryObject, "Price").AddComponent<UILabel>();
            entry.Currency = Child(entryObject, "Currency").AddComponent<UILabel>();
            entry.DiscountGraphics = Child(entryObject, "DiscountGraphics").transform;
            entry.PercentOff = Child(entryObject, "PercentOff").AddComponent<UILabel>();
            entry.Icon = Child(entryObject, "Icon").AddComponent<GemPackIcon>();
            // The pack icon starts with an empty sprite list.
            entry.Icon.Sprites = new System.Collections.Generic.List<GemPackIcon.GemPackIconSprite>();
            shop.ShopEntries.EntryPrefab = entryObject;
            return shop;
        }
    }
}
