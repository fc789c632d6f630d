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
        // The gem shop (the user info bar's GemShop), opened by setting it active.
        public static GemShopDisplayer GemShop { get; private set; }

        // The leaderboard screen, opened by setting it active.
        public static LeaderboardView Leaderboard { get; private set; }

        static partial void BuildRewardObjects(GameStateManager manager)
        {
            GemShop = BuildGemShop();
            // The player info bar's gem shop, opened where gems run short.
            var build = manager.BuildStateController.GetComponent<LpClient.GameState.BuildState.BuildStateController>();
            build.SceneContainers[0].GetComponentInChildren<UserInfoDisplayer>(true).GemShop = GemShop;
            UiPrefabs.Add(CompensatePrefab());
            Leaderboard = BuildLeaderboard();
            // A created player's chest subscriber (the tutorial's own shows the tutorial's chests).
            Child(LpClient.GameEvents.Subscribers.SubscribersManager.Instance.Normal, "RewardChestSubscriber").AddComponent<RewardChestSubscriber>().ChestRedeemDisplayerPrefab = RedeemChestPrefab();
            // The currency icon that a claimed chest's contents send flying to the resource bars.
            UiPrefabs.Add(CollectingParticlePrefab());
        }

        // The chest opening popup that the reward chest subscriber spawns: the chest's icon, its
        // contents (points and rewards, each a reward entry), claim and donate buttons' containers and
        // labels, and the donation effect.
        static GameObject RedeemChestPrefab()
        {
            var prefab = (GameObject)Resources.Load("Prefabs/UI/RedeemChestDisplayer");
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
            var entry = (GameObject)Resources.Load("Prefabs/UI/ChestRewardEntry");
            var rewardEntry = entry.AddComponent<RewardEntry>();
            rewardEntry.TextLabel = Child(entry, "Text").AddComponent<UILabel>();
            rewardEntry.ExplainationBubbleContainer = Child(entry, "ExplainationBubble").transform;
            rewardEntry.ExplainationMessage = Child(rewardEntry.ExplainationBubbleContainer.gameObject, "Message").AddComponent<UILabel>();
            displayer.PointList.EntryPrefab = entry;
            displayer.RewardList.EntryPrefab = entry;
            displayer.HasAllianceContainer = Child(prefab, "HasAllianceContainer").transform;
            displayer.NoAllianceContainer = Child(prefab, "NoAllianceContainer").transform;
            displayer.ClaimLabel = Child(displayer.HasAllianceContainer.gameObject, "ClaimLabel").AddComponent<UILabel>();
            displayer.DonateLabel = Child(displayer.HasAllianceContainer.gameObject, "DonateLabel").AddComponent<UILabel>();
            // The claim button of a player in no alliance, its label on it.
            displayer.ClaimLabelNoAlliance = Child(Child(displayer.NoAllianceContainer.gameObject, "ClaimButton"), "ClaimLabel").AddComponent<UILabel>();
            displayer.ClaimLabelNoAlliance.transform.parent.gameObject.AddComponent<UIButton>();
            displayer.RewardLabel = Child(prefab, "RewardLabel").AddComponent<UILabel>();
            var donate = Child(prefab, "DonateChestEffect");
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
            var popup = prefab.AddComponent<SpendGemCompensateDisplayer>();
            popup.MessageLabel = Child(prefab, "Message").AddComponent<UILabel>();
            popup.CostContainer = Child(prefab, "Cost").transform;
            popup.CostLabel = popup.CostContainer.gameObject.AddComponent<UILabel>();
            popup.FreeContainer = Child(prefab, "Free").transform;
            popup.FreeLabel = popup.FreeContainer.gameObject.AddComponent<UILabel>();
            popup.AutoCenter = prefab.AddComponent<LpClient.GUI.Generic.AutoScripts.AutoCenterUIRects>();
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

        // The leaderboard screen: its controller, header, the global, local and friend tabs with their
        // all-time and daily sub-tabs, and the six boards' lists with their entry prefab.
        static LeaderboardView BuildLeaderboard()
        {
            var viewObject = new GameObject("Leaderboard");
            viewObject.SetActive(false);
            var view = viewObject.AddComponent<LeaderboardView>();
            view.LeaderboardController = viewObject.AddComponent<LeaderBoardController>();
            view.HeaderLabel = Child(viewObject, "Header").AddComponent<UILabel>();
            view.GlobalTab = LeaderboardTab(viewObject, "GlobalTab");
            view.LocalTab = LeaderboardTab(viewObject, "LocalTab");
            view.FriendTab = LeaderboardTab(viewObject, "FriendTab");
            view.AllTimes = new[] { LeaderboardTab(viewObject, "GlobalAllTimeTab"), LeaderboardTab(viewObject, "LocalAllTimeTab") };
            view.Dailies = new[] { LeaderboardTab(viewObject, "GlobalDailyTab"), LeaderboardTab(viewObject, "LocalDailyTab") };

            var entryObject = (GameObject)Resources.Load("Prefabs/UI/LeaderboardEntry");
            entryObject.SetActive(false);
            var entry = entryObject.AddComponent<LeaderboardEntry>();
            entry.RankLabel = Child(entryObject, "Rank").AddComponent<UILabel>();
            entry.Name = Child(entryObject, "Name").AddComponent<UILabel>();
            entry.Level = Child(entryObject, "Level").AddComponent<UILabel>();
            entry.Score = Child(entryObject, "Score").AddComponent<UILabel>();
            entry.ExplainLabel = Child(entryObject, "Explain").AddComponent<UILabel>();
            entryObject.SetActive(true);

            view.GlobalList = LeaderboardList(viewObject, "GlobalList", entryObject);
            view.GlobalDailyList = LeaderboardList(viewObject, "GlobalDailyList", entryObject);
            view.LocalList = LeaderboardList(viewObject, "LocalList", entryObject);
            view.LocalDailyList = LeaderboardList(viewObject, "LocalDailyList", entryObject);
            view.FriendList = LeaderboardList(viewObject, "FriendList", entryObject);
            view.AllianceList = LeaderboardList(viewObject, "AllianceList", entryObject);
            return view;
        }

        static TabController LeaderboardTab(GameObject parent, string name)
        {
            var tab = Child(parent, name).AddComponent<TabController>();
            tab.ActiveHeader = Child(tab.gameObject, "ActiveHeader").transform;
            Child(tab.ActiveHeader.gameObject, "Label").AddComponent<UILabel>();
            tab.InactiveHeader = Child(tab.gameObject, "InactiveHeader").transform;
            Child(tab.InactiveHeader.gameObject, "Label").AddComponent<UILabel>();
            return tab;
        }

        static ListLeaderboardEntries LeaderboardList(GameObject parent, string name, GameObject entryPrefab)
        {
            var list = Child(parent, name).AddComponent<ListLeaderboardEntries>();
            list.EntryPrefab = entryPrefab;
            list.Interval = new Vector3(0, -40, 0);
            return list;
        }

        // The gem shop: its header, the loading cover shown while a purchase runs, and the list of packs
        // with its entry prefab (name, description, gems, price, currency, discount, icon).
        static GemShopDisplayer BuildGemShop()
        {
            var shopObject = new GameObject("GemShop");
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
            entry.Icon.Sprites = new System.Collections.Generic.List<GemPackIcon.GemPackIconSprite>();
            shop.ShopEntries.EntryPrefab = entryObject;
            return shop;
        }
    }
}
