using System.Linq;
using Common.Tutorial;
using LpClient.Combat.Tutorial.CombatTutorial;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.Mvc;
using LpClient.Tutorial.PopupSystem;
using LpClient.UIRevamped.RedeemChest;
using UnityEngine;

namespace Example
{
    // The end of a new device's tutorial: the second overseer's chest, the player's creation
    // (the popup where the player names himself, the tutorial's chest subscriber) and the station
    // that the created player comes home to.
    public static partial class ExampleStart
    {
        // The tutorial's chest subscriber, which shows the overseer's chest as the tutorial's
        // configuration fills it, in its own popup whose claim button the tutorial points at.
        static void TutorialChestSubscriber()
        {
            var prefab = RedeemChestPrefab();
            prefab.name = "TutorialRedeemChestDisplayer";
            var subscriber = Child(LpClient.GameEvents.Subscribers.SubscribersManager.Instance.Tutorial, "TutorialChestSubscriber");
            subscriber.AddComponent<LpClient.ChestReward.RewardChestTutorialSubscriber>().ChestRedeemDisplayerPrefab = prefab;
        }

        // The arrow that the attack's tutorial points at the chest's claim button.
        static GameObject RedeemArrow(SecondOverseerCombatTutorial tutorial)
        {
            return (GameObject)typeof(LpClient.Combat.Tutorial.CombatTutorial.CombatTutorialManager).GetField("RedeemButtonTutorialArrow", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(tutorial);
        }

        // A new device from the second overseer's attack won. It starts in the Attack state where
        // the attack's tutorial (SecondOverseerCombatTutorial) left its last step: SecondOverseerTapPlanet
        // has shown the end (CombatUiManager.ShowEndUi(true, ...) and CampaignDialogueEndedEvent,
        // so the tutorial's chest subscriber shows the overseer's chest) and the guidance went on
        // to HandleEndingTutorialArrow, which puts the arrow on the chest's claim button (a second
        // and a half later; the attack's AttackSceneEndEvent, won, stops it if it comes sooner).
        // The player claims the chest, taps on past Sini's praise, names himself in the creation
        // popup (a name too short first, which the popup refuses with its reason and sends
        // nowhere), and the created player comes home to his station. True when each came as the
        // tutorial's code has it, with no exception logged on the way.
        static bool FollowPlayerCreation(System.Func<int> exceptions)
        {
            var creations = 0;
            Application.logMessageReceived += (message, stackTrace, type) => creations += message.Contains("GameServer: request CreatePlayer") ? 1 : 0;
            var tutorial = Object.FindObjectOfType<SecondOverseerCombatTutorial>();
            RedeemChestDisplayer chest = null;
            var shown = TickUntil(() => (chest = Object.FindObjectOfType<RedeemChestDisplayer>()) != null && RedeemArrow(tutorial) != null && RedeemArrow(tutorial).activeSelf, 600);
            Tick(SettleFrames);
            var claim = chest != null ? chest.NoAllianceContainer.GetComponentInChildren<UIButton>() : null;
            Log("tutorial: the second overseer's chest " + (shown ? "shown" : "not shown") + ", rewards " + (chest != null ? string.Join(", ", chest.RewardList.GetAllEntries().Cast<LpClient.Combat.UI.RewardEntry>().Select(e => e.Amount + " " + e.Type)) : "none")
                + (shown && RedeemArrow(tutorial).GetComponent<LpClient.NewInputSystem.InputProcessingWrapper.UI.NGUIWidgetFollowing>().TargetWidget == claim.transform ? ", the arrow on its claim button" : ", no arrow on its claim button")
                + ", the end panel " + (tutorial.AttackEndingPanel.gameObject.activeInHierarchy ? "shown" : "not shown") + ", " + TutorialCheckpoint.FinishedSecondOverseerAttack
                + (ClientCache.CheckpointManager.CheckpointIsReached(TutorialCheckpoint.FinishedSecondOverseerAttack) ? " reached" : " not reached") + ", exceptions " + exceptions());
            if (!shown || exceptions() != 0)
            {
                return false;
            }

            // The player claims the chest (the claim button's own handler, then what the tutorial
            // added to it), and Sini praises him.
            var before = Object.FindObjectOfType<CharacterPopup>();
            chest.Confirm();
            EventDelegate.Execute(claim.onClick);
            CharacterPopup popup = null;
            var praised = TickUntil(() => (popup = Object.FindObjectOfType<CharacterPopup>()) != null && popup != before && popup.Message.text != "", 300);
            Tick(SettleFrames);
            Log("tutorial: the chest claimed, Sini's message \"" + (popup != null ? popup.Message.text : "") + "\", the end panel " + (tutorial.AttackEndingPanel.gameObject.activeSelf ? "shown" : "hidden") + ", the arrow " + (RedeemArrow(tutorial) == null ? "gone" : "left"));
            if (!praised)
            {
                return false;
            }
            EventDelegate.Execute(popup.Next.onClick);
            UserCreateView view = null;
            var asked = TickUntil(() => (view = Object.FindObjectOfType<UserCreateView>()) != null && view.gameObject.activeInHierarchy, 300);
            Tick(SettleFrames);
            Log("tutorial: the player's creation popup " + (asked ? "open" : "not open") + (view != null ? " with \"" + view.TitleLabel.text + "\", \"" + view.UserNameLabel.text + "\", names up to " + view.UserNameInput.characterLimit + " letters" : ""));
            if (!asked)
            {
                return false;
            }

            // A name too short: the popup tells why and nothing is sent.
            view.UserNameInput.value = "Ab";
            view.Submit();
            Tick(SettleFrames);
            Log("tutorial: the name \"" + view.UserNameInput.value + "\" refused with \"" + view.InvalidLabel.GetComponent<UILabel>().text + "\", creation requests " + creations + ", popup " + (view.gameObject.activeInHierarchy ? "open" : "closed"));
            if (creations != 0 || !view.gameObject.activeInHierarchy)
            {
                return false;
            }

            // A good name: the player is created, the game starts anew as the created player and
            // goes home to his station.
            view.UserNameInput.value = "NewCommander";
            view.Submit();
            var created = TickUntil(() => ClientCache.IsPlayerCreated, 300);
            var home = TickUntilLoaded(GameState.Build, 900);
            Tick(SettleFrames);
            var station = LpClient.BuildingSystem.Building.BuildingManager.instance.BuildingVisualMap.Count;
            Log("tutorial: the player created as \"" + Server.State.Player.Name + "\" on the server (creation requests " + creations + "), " + (home ? "home in Build" : "not home")
                + " with the " + station + " buildings of his station, own player \"" + (ClientCache.OwnPlayer != null ? ClientCache.OwnPlayer.Name : "") + "\", popup " + (view.gameObject.activeInHierarchy ? "open" : "closed") + ", exceptions " + exceptions());
            if (!created || !home || exceptions() != 0)
            {
                return false;
            }
            var toMap = GoTo(GameState.GalaxyMap, s_StationMapButton.GalaxyMapButtonOnClick);
            Tick(SettleFrames);
            var next = ClientCache.CheckpointManager.GetNextCheckPoint();
            var player = ClientCache.OwnPlayer;
            var planet = LpClient.GalaxyMap.Manager.MapSystem.MapManager.Instance.ObjectRepository.GetMapObject(player.ClusterId, player.AreaId, player.GalaxySlotNumber);
            Log("tutorial: the created player on the map" + (toMap ? "" : " not") + ", his planet named \"" + (planet != null ? planet.NameText.text : "") + "\", the server's checkpoints "
                + string.Join(", ", Server.State.TutorialCheckpoints.Select(c => (TutorialCheckpoint)c)) + ", next checkpoint " + (next.HasValue ? next.Value.ToString() : "none") + ", his campaign at step " + player.CurrentCampaignStep
                + " (the server's " + Server.State.Player.CurrentCampaignStep + "), exceptions " + exceptions());
            return toMap && exceptions() == 0;
        }
    }
}
