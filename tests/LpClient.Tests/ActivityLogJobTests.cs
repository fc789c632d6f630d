using System.Linq;
using System.Text.RegularExpressions;
using Example;
using GameServer;
using LpClient.GameState;
using LpClient.UIRevamped.ActivityLog;
using Xunit;

namespace LpClient.Tests
{
    // The activity log from the galaxy map: opened with its button, its rows, an attack's replay from
    // its row, and the loot that captured planets send to the station.
    [Collection("Start")]
    public class ActivityLogJobTests
    {
        readonly GalaxyMapStart _start;

        public ActivityLogJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        static ActivityLogDisplayer Log
        {
            get { return Initialization.MergeSceneInstaller.Instance.ActivityLogDisplayer; }
        }

        // The row of the attacker's attack, its details shown: the oldest (the state's attacks come before
        // any pushed since).
        static ActivityLogEntry AttackRow(string attackerName)
        {
            return Log.Entries.GetAllEntries().OfType<ActivityLogEntry>().Where(r => r.TextLabel.text == "Your station held off an attack.").Reverse()
                .First(r => { r.ShowMoreClick(); return Log.ExtraDisplayer.AttackerName.text == attackerName; });
        }

        // A time as the client writes it (the two largest units), and how long ago.
        internal static readonly Regex Time = new Regex(@"^\d+ (d|h|min|s) (\d+ (h|min|s) )?$");
        static readonly Regex Ago = new Regex(@"^\d+ (d|h|min|s) (\d+ (h|min|s) )?ago$");

        // The log's button opens it (a second press while it slides is ignored) and clears its count;
        // its rows read the attack and the invite with how long ago they came, the invite's join button.
        [Fact]
        public void OpeningTheLogShowsItsRowsInWords()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var slider = Log.ToggleSlidingButton;
            var open = slider.State;

            EventDelegate.Execute(Log.ActivityLogButton.onClick);
            EventDelegate.Execute(Log.ActivityLogButton.onClick);
            ExampleStart.Tick(30);

            Assert.NotEqual(open, slider.State);
            Assert.False(Log.NotificationCount.gameObject.activeSelf);
            var rows = Log.Entries.GetAllEntries().OfType<ActivityLogEntry>().ToList();
            var activity = ExampleStart.Server.State.PlayerActivity;
            Assert.True(rows.Count >= activity.Attacks.Length + activity.Activities.Count(a => a.Type == (byte)CommonData.EntityCommons.PlayerActivityType.Alliance));
            Assert.Contains(rows, r => r.TextLabel.text == "Your station held off an attack.");
            Assert.Contains(rows, r => r.TextLabel.text == "Nova invites you to join Star Wardens." && r.ActionButtonLabel.text == "Join");
            Assert.All(rows, r => Assert.EndsWith(" ago", r.TimeLabel.text));
            // In the time units, the two largest: "2539 d 3 h ago", "4 min 57 s ago".
            Assert.All(rows, r => Assert.Matches(Ago, r.TimeLabel.text));
            EventDelegate.Execute(Log.ActivityLogButton.onClick);
            ExampleStart.Tick(30);
            Assert.Equal(open, slider.State);
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // The map's home button: the station shows.
        internal static void GoHome()
        {
            ExampleStart.StationHomeButton.GetComponent<GUI.SceneFlow.HomeButton>().SetHomeGalaxyObject();
            ExampleStart.StationHomeButton.GetComponent<GUI.SceneFlow.LoadSceneOnClickGUI>().OnClick();
            Assert.True(ExampleStart.TickUntil(() => GameStateManager.Instance.CurrentState() == GameState.GameState.Build && !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 900), "the station did not show");
        }

        // The attack on the station, from its row's details: its replay (the server's recorded battle)
        // plays to its end, again from the restart panel, whose home button leaves it. An attack
        // recorded with another replay version offers no replay.
        [Fact]
        public void AnAttacksReplayPlaysFromTheLogToItsEndAndLeaves()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var attack = ExampleStart.Server.State.PlayerActivity.Attacks.Single(a => a.AttackerId == PlayerStateBuilder.OrionId && !a.AttackerWon);
            Assert.Equal(ClientVersion.REPLAY_VERSION, attack.ReplayVersion);

            AttackRow("Vega");
            Assert.False(Log.ExtraDisplayer.ReplayButton.gameObject.activeSelf);
            // Its details: the attacker's level, how long ago (a day before the state's time), the
            // loot; the close button closes them.
            var vega = ExampleStart.Server.State.PlayerActivity.Attacks.Single(a => a.AttackerId == PlayerStateBuilder.VegaId);
            Assert.Equal(PlayerStateBuilder.SocialPlayerLevel(vega.AttackerId).ToString(), Log.ExtraDisplayer.AttackerLevel.text);
            Assert.Matches(@"^\d+ d (\d+ h )?ago$", Log.ExtraDisplayer.Time.text);
            Assert.Equal(vega.CreditLoot.ToString(), Log.ExtraDisplayer.CreditLoot.text);
            Assert.Equal(vega.ExoLoot.ToString(), Log.ExtraDisplayer.ExoLoot.text);
            EventDelegate.Execute(Log.ExtraDisplayer.CloseButton.onClick);
            Assert.False(Log.ExtraDisplayer.gameObject.activeSelf);
            AttackRow(attack.AttackerName);
            Assert.True(Log.ExtraDisplayer.ReplayButton.gameObject.activeSelf);
            EventDelegate.Execute(Log.ExtraDisplayer.ReplayButton.onClick);

            Assert.True(ExampleStart.TickUntil(() => Combat.UI.CombatUiManager.Instance != null && Combat.UI.CombatUiManager.Instance.RestartUi.activeSelf, 3000), "the replay did not end");
            Assert.Equal(attack.BattleId, GameEvents.ClientCache.LastReplayCommon.BattleId);
            Assert.Equal(exceptions, _start.Exceptions.Count);

            // Play again: the same battle plays once more to its end.
            var restart = Combat.UI.CombatUiManager.Instance.RestartUi;
            restart.GetComponent<Combat.UI.RestartUi>().RestartButton.OnButtonPress();
            Assert.True(ExampleStart.TickUntil(() => Combat.UI.CombatUiManager.Instance != null && Combat.UI.CombatUiManager.Instance.RestartUi != restart && Combat.UI.CombatUiManager.Instance.RestartUi.activeSelf, 3000), "the replay did not end again");
            Assert.Equal(exceptions, _start.Exceptions.Count);

            var home = Combat.UI.CombatUiManager.Instance.RestartUi.transform.Find("HomeButton");
            home.GetComponent<GUI.SceneFlow.HomeButton>().SetHomeGalaxyObject();
            home.GetComponent<GUI.SceneFlow.LoadSceneOnClickGUI>().OnClick();
            Assert.True(ExampleStart.TickUntil(() => GameStateManager.Instance.CurrentState() == GameState.GameState.Build, 900), "the station did not show");
            Assert.False(attack.AttackerWon);
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // At the station the loot ships of the captured planets come: each brings its resource (up to
        // the storage), the server adding the same; the ship then leaves until its next delivery, not
        // yet due at the next visit, which brings nothing on either side.
        [Fact]
        public void LootShipsBringTheCapturedPlanetsLoot()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            GoHome();
            var manager = LootDelivery.LootDeliveryManager.Instance;

            foreach (var type in new[] { CommonData.TypeEnums.LootShipType.Credit, CommonData.TypeEnums.LootShipType.Alloy })
            {
                Assert.True(ExampleStart.TickUntil(() => manager.GetLootShip(type) != null, 150), "no " + type + " ship");
                var button = manager.GetLootShip(type).GetComponent<LootDelivery.LootDeliveryShip>().DeliveryButton;
                var before = GameEvents.ClientCache.OwnPlayer.GetResources();
                var serverBefore = ExampleStart.Server.State.Player.GetResources();

                button.Deliver();
                ExampleStart.Tick(10);

                Assert.Null(manager.GetLootShip(type));
                Assert.True(ResourceLogic.GetResource(GameEvents.ClientCache.OwnPlayer.GetResources(), type) > ResourceLogic.GetResource(before, type));
                Assert.Equal(ResourceLogic.GetResource(GameEvents.ClientCache.OwnPlayer.GetResources(), type) - ResourceLogic.GetResource(before, type),
                    ResourceLogic.GetResource(ExampleStart.Server.State.Player.GetResources(), type) - ResourceLogic.GetResource(serverBefore, type));
            }
            var resources = GameEvents.ClientCache.OwnPlayer.GetResources();
            var serverResources = ExampleStart.Server.State.Player.GetResources();
            _start.AtGalaxyMap();
            GoHome();
            ExampleStart.Tick(150);
            Assert.Null(manager.GetLootShip(CommonData.TypeEnums.LootShipType.Credit));
            Assert.Null(manager.GetLootShip(CommonData.TypeEnums.LootShipType.Alloy));
            Assert.Equal(resources.Credit, GameEvents.ClientCache.OwnPlayer.Credit);
            Assert.Equal(resources.Alloy, GameEvents.ClientCache.OwnPlayer.Alloy);
            Assert.Equal(serverResources.Credit, ExampleStart.Server.State.Player.Credit);
            Assert.Equal(serverResources.Alloy, ExampleStart.Server.State.Player.Alloy);
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }
    }
}
