/*
 * Wires the raid reward window onto the "RaidRewards" object under the given loot object. It
 * attaches the displayer and its header label, then turns the loaded "RaidRewardEntry" resource
 * into a reward entry by adding a label, icon, timer or button component to each named child.
 * Finally it hands that entry to Entries for the window's list. The window is left inactive, so it
 * shows only once something else turns it on.
 */
using UnityEngine;

namespace Example
{
    // Raid rewards: the window of the won or lost raids' rewards that the raid's loot ship brings to
    // the own station, with its entry (the raided target, the result, the time left, the claim).
    public static partial class ExampleStart
    {
        static LpClient.UIRevamped.RaidReward.RaidRewardDisplayer RaidRewardWindow(GameObject lootObject)
        {
            var window = Child(lootObject, "RaidRewards");
            // The window is switched off before any component is added and is never switched back
            // on here, so Unity defers the displayer's Awake and OnEnable until whatever opens the
            // window activates it.
            window.SetActive(false);
            var displayer = window.AddComponent<LpClient.UIRevamped.RaidReward.RaidRewardDisplayer>();
            displayer.HeaderLabel = Child(window, "Header").AddComponent<UILabel>();
            var entry = (GameObject)Resources.Load("Prefabs/LootDelivery/RaidRewardEntry");
            // The entry stays inactive while every field is filled. Unity gives components added
            // to an inactive object Awake and OnEnable only when it becomes active, so the entry's
            // start-up code finds every reference set.
            entry.SetActive(false);
            var rewardEntry = entry.AddComponent<LpClient.UIRevamped.RaidReward.RaidRewardEntry>();
            rewardEntry.SuccessContainer = Child(entry, "Success").transform;
            rewardEntry.FailureContainer = Child(entry, "Failure").transform;
            rewardEntry.LevelLabel = Child(entry, "Level").AddComponent<UILabel>();
            rewardEntry.TargetAllianceNameLabel = Child(entry, "TargetAllianceName").AddComponent<UILabel>();
            rewardEntry.TimeLeft = Child(entry, "TimeLeft").AddComponent<LpClient.NewInputSystem.InputProcessingWrapper.UI.TimerDisplay>();
            // The timer's text label sits on the TimeLeft object itself, so the timer writes into
            // its own object.
            rewardEntry.TimeLeft._timerText = rewardEntry.TimeLeft.gameObject.AddComponent<UILabel>();
            rewardEntry.ChestTypeIcon = Child(entry, "ChestIcon").AddComponent<LpClient.UIRevamped.ChestTypeIcons>();
            // Both icon tables start empty: this method registers no chest icon entries and no
            // relic sprites.
            rewardEntry.ChestTypeIcon.ChestIcons = new LpClient.UIRevamped.ChestTypeIcons.EventChestRewardIcon[0];
            rewardEntry.ChestTypeIcon.Sprite = rewardEntry.ChestTypeIcon.gameObject.AddComponent<UI2DSprite>();
            rewardEntry.TypeLabel = Child(entry, "Type").AddComponent<UILabel>();
            rewardEntry.StationIcon = StationBuildingIcon(entry, "StationIcon");
            rewardEntry.RelicIcon = Child(entry, "RelicIcon").AddComponent<LpClient.UIRevamped.RelicBuildingIcon>();
            rewardEntry.RelicIcon.Sprites = new System.Collections.Generic.List<LpClient.UIRevamped.RelicBuildingIcon.RelicBuildingIconSprite>();
            rewardEntry.RelicIcon.Sprite = rewardEntry.RelicIcon.gameObject.AddComponent<UI2DSprite>();
            rewardEntry.ExpiringLabel = Child(entry, "ExpiringLabel").AddComponent<UILabel>();
            rewardEntry.ClaimLabel = Child(entry, "ClaimLabel").AddComponent<UILabel>();
            // The button goes on the claim label's own object, so a click on the label calls
            // ClaimReward on this entry.
            rewardEntry.ClaimLabel.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(rewardEntry.ClaimReward));
            rewardEntry.SucceededLabel = Child(entry, "SucceededLabel").AddComponent<UILabel>();
            rewardEntry.FailedLabel = Child(entry, "FailedLabel").AddComponent<UILabel>();
            entry.SetActive(true);
            // Entries receives the entry only after it is active again, with the window's
            // "Entries" child as its place.
            displayer.RaidRewardEntries = Entries(window, "Entries", entry);
            return displayer;
        }
    }
}
