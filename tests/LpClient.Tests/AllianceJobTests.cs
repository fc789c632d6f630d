using System;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Example;
using GameServer;
using LpClient.AllianceStation.Access;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GameEvents;
using LpClient.GameState;
using Xunit;

namespace LpClient.Tests
{
    [Collection("Start")]
    public class AllianceJobTests
    {
        readonly GalaxyMapStart _start;

        public AllianceJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // Creating an alliance through the popup on a free alliance area's seed and its confirm
        // button, twice: the player leads it, its name shows in the own alliance's data, its area
        // holds the player.
        [Fact]
        public void CreatingAnAllianceThroughItsPopup()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            foreach (var name in new[] { "alpha", "beta" })
            {
                LeaveAlliance();
                var popup = CreateAlliancePopup();
                Assert.Equal("Create an alliance", popup.TitleLabel.text);
                popup.AllianceNameInput.value = name;
                GalaxyMapStart.ReloadingTheMap(() => Confirm(popup));
                Assert.NotEqual(Guid.Empty, ClientCache.OwnPlayer.AllianceId);
                var own = ClientCache.AllianceCache.OwnAllianceData;
                Assert.Equal(name, own.Alliance.Name);
                Assert.Equal(AllianceRoleType.Leader, own.OwnAllianceRole);
                var area = ShowArea((byte)ClientCache.OwnPlayer.AreaId);
                Assert.Contains(area, o => o.Data.Type == (int)GalaxyObjectType.Alliance && o.Data.NewGalaxyObjectCommon.Name == name);
                Assert.Contains(area, o => o.Data.TargetId == ClientCache.OwnPlayer.Id);
            }
            LeaveAlliance();
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // A name too short, confirmed: the name filter refuses it, the popup shows why and nothing
        // is sent.
        [Fact]
        public void ATooShortAllianceNameIsRefused()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            LeaveAlliance();
            var popup = CreateAlliancePopup();
            popup.AllianceNameInput.value = "ab";
            Confirm(popup);
            ExampleStart.Tick(30);
            Assert.True(popup.InvalidLabel.gameObject.activeSelf);
            Assert.Equal("That name is too short.", popup.InvalidLabel.GetComponent<UILabel>().text);
            Assert.True(popup.gameObject.activeSelf);
            Assert.Equal(Guid.Empty, ClientCache.OwnPlayer.AllianceId);
            Assert.Equal(Guid.Empty, ExampleStart.Server.State.Player.AllianceId);
            UnityEngine.Object.Destroy(popup.gameObject);
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // Another alliance's info and members, as its info view reads them.
        [Fact]
        public void ReadingAnAlliancesInfoAndMembers()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            AllianceCommon alliance = null;
            AllianceMemberCommon[] members = null;
            ClientCache.AllianceCache.GetAllianceData(GameServerStandIn.NovaAllianceId).GetAllianceAndMembers((a, m) => { alliance = a; members = m; });
            Assert.True(ExampleStart.TickUntil(() => members != null, 150));
            Assert.Equal("nova", alliance.Name);
            Assert.Contains(members, m => m.PlayerId == GameServerStandIn.NovaLeaderId && m.RoleType == (byte)AllianceRoleType.Leader);
            Assert.Contains(members, m => m.PlayerId == GameServerStandIn.NovaMemberId);
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // Joining an alliance: the player is its member and the planet stands in its area; leaving:
        // neither.
        [Fact]
        public void JoiningAndLeavingAnAlliance()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            LeaveAlliance();
            var joined = false;
            GalaxyMapStart.ReloadingTheMap(() => Events.Fire(new AllianceJoinEvent(GameServerStandIn.NovaAllianceId, false, success => joined = success)));
            Assert.True(joined);
            Assert.Equal(GameServerStandIn.NovaAllianceId, ClientCache.OwnPlayer.AllianceId);
            Assert.Equal(AllianceRoleType.Member, ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRole);
            Assert.Contains(ShowArea((byte)ClientCache.OwnPlayer.AreaId), o => o.Data.TargetId == ClientCache.OwnPlayer.Id);

            LeaveAlliance();
            Assert.DoesNotContain(Members(GameServerStandIn.NovaAllianceId), m => m.PlayerId == ClientCache.OwnPlayer.Id);
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // Joining an alliance that is not there: refused, the player stays in none.
        [Fact]
        public void JoiningAnAllianceThatIsNotThereIsRefused()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            LeaveAlliance();
            bool? joined = null;
            Events.Fire(new AllianceJoinEvent(Guid.NewGuid(), false, success => joined = success));
            Assert.True(ExampleStart.TickUntil(() => joined != null, 150));
            Assert.False(joined.Value);
            Assert.Equal(Guid.Empty, ClientCache.OwnPlayer.AllianceId);
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // The leader invites a player in no alliance (who joins), makes it an officer, then kicks
        // it; inviting a player of another alliance and kicking one are refused.
        [Fact]
        public void InvitingAMemberSettingItsRoleAndKickingIt()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var allianceId = OwnAlliance();
            Invite(GameServerStandIn.LonePlayerId);
            Assert.Contains(Members(allianceId), m => m.PlayerId == GameServerStandIn.LonePlayerId && m.RoleType == (byte)AllianceRoleType.Member);
            Invite(GameServerStandIn.NovaMemberId);
            Assert.DoesNotContain(Members(allianceId), m => m.PlayerId == GameServerStandIn.NovaMemberId);

            Assert.True(SetRole(GameServerStandIn.LonePlayerId, AllianceRoleType.Officer));
            Assert.Contains(Members(allianceId), m => m.PlayerId == GameServerStandIn.LonePlayerId && m.RoleType == (byte)AllianceRoleType.Officer);
            Assert.True(SetRole(GameServerStandIn.LonePlayerId, AllianceRoleType.KickMember));
            Assert.DoesNotContain(Members(allianceId), m => m.PlayerId == GameServerStandIn.LonePlayerId);
            Assert.False(SetRole(GameServerStandIn.NovaMemberId, AllianceRoleType.KickMember));
            Assert.Contains(Members(GameServerStandIn.NovaAllianceId), m => m.PlayerId == GameServerStandIn.NovaMemberId);
            LeaveAlliance();
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // A member redeems its alliance's gem donation: the gems are the player's, the donation
        // counts as redeemed.
        [Fact]
        public void RedeemingAGemDonation()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            LeaveAlliance();
            GalaxyMapStart.ReloadingTheMap(() => Events.Fire(new AllianceJoinEvent(GameServerStandIn.NovaAllianceId, false, success => { })));
            Assert.False(ClientCache.GemDonationCache.IsDonationRedeemed(GameServerStandIn.NovaDonationId));
            var gems = ExampleStart.Server.State.Player.Gems;
            ClientCache.GemDonationCache.Redeem(GameServerStandIn.NovaDonationId, 5);
            Assert.True(ExampleStart.TickUntil(() => ExampleStart.Server.State.Player.Gems == gems + 5, 150));
            Assert.True(ClientCache.GemDonationCache.IsDonationRedeemed(GameServerStandIn.NovaDonationId));
            LeaveAlliance();
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // The leader founds a station on a free slot of the alliance, builds it with a
        // contribution, deactivates and activates it and starts its upgrade: the alliance's
        // stations read again show each step; activating a station still under construction is
        // refused.
        [Fact]
        public void FoundingAndManagingAnAllianceStation()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var allianceId = OwnAlliance();
            var slot = ExampleStart.Server.State.Player.GalaxySlotNumber + 1;
            AllianceStationCommon station = null;
            Events.Fire(new AllianceCreateStationEvent { AllianceStationType = AllianceStationType.AllianceBoost, SlotIndex = slot, CallBack = (ok, galaxyObject, created) => station = created });
            Assert.True(ExampleStart.TickUntil(() => station != null, 150));
            Assert.Contains(Stations(allianceId), s => s.Id == station.Id && s.Level == 0 && s.IsUpgrading && s.GalaxySlotNumber == slot);

            Assert.False(Fire(new GameEvents.InheritedGameEvents.AllianceStationEvents.StationActivateEvent(station)));

            // The contribution that the donation panel's event sends.
            short? donated = null;
            var plastic = ExampleStart.Server.State.Player.Plastic;
            Network.PhotonEngine.MessageHandler.Instance.SendOperation(new ContributeToStationUpgradeRequest(station.Id, 100, CurrencyType.Plastic, ResourceUseType.BuyWithResources, 0, PusherChannelWrapper.PusherWrapper.Instance.SocketId, code => donated = code));
            Assert.True(ExampleStart.TickUntil(() => donated != null, 150));
            Assert.Equal(plastic - 100, ExampleStart.Server.State.Player.Plastic);
            station = Stations(allianceId).Single(s => s.Id == station.Id);
            Assert.Equal(1, station.Level);
            Assert.False(station.IsUpgrading);

            Assert.True(Fire(new GameEvents.InheritedGameEvents.AllianceStationEvents.StationDeactivateEvent(station)));
            Assert.Equal((int)StationState.Inactive, Stations(allianceId).Single(s => s.Id == station.Id).State);
            Assert.True(Fire(new GameEvents.InheritedGameEvents.AllianceStationEvents.StationActivateEvent(station)));
            Assert.Equal((int)StationState.Active, Stations(allianceId).Single(s => s.Id == station.Id).State);

            var upgrading = false;
            Events.Fire(new GameEvents.InheritedGameEvents.AllianceStationEvents.StationStartUpgradeEvent(station, () => upgrading = true));
            Assert.True(ExampleStart.TickUntil(() => upgrading, 150));
            Assert.True(Stations(allianceId).Single(s => s.Id == station.Id).IsUpgrading);
            LeaveAlliance();
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // A built station's buildings: one placed, upgraded, moved (the station's build scene's
        // move event) and healed; the station's buildings and heals read again show it; healing a
        // building the station does not hold is refused.
        [Fact]
        public void AStationsBuildingsPlacedUpgradedMovedAndHealed()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var allianceId = OwnAlliance();
            AllianceStationCommon station = null;
            NewGalaxyObjectCommon stationObject = null;
            Events.Fire(new AllianceCreateStationEvent { AllianceStationType = AllianceStationType.AllianceBoost, SlotIndex = ExampleStart.Server.State.Player.GalaxySlotNumber + 1, CallBack = (ok, galaxyObject, created) => { station = created; stationObject = galaxyObject; } });
            Assert.True(ExampleStart.TickUntil(() => station != null, 150));
            var buildingId = Guid.NewGuid();
            Assert.Equal(0, Send(callBack => new CreateStationBuildingRequest(buildingId, station.Id, BuildingType.Turret, new UnityEngine.Vector2(2f, 3f), callBack)));
            Assert.Equal(0, Send(callBack => new UpgradeStationBuildingRequest(buildingId, station.Id, callBack)));

            // The station stands selected on the map while its scene moves the building.
            ClientCache.CurrentSelectedNewGalaxyObjectCommon = stationObject;
            var building = StationBuildings(allianceId, station.Id).Single(b => b.Id == buildingId);
            building.PositionX = 5f;
            Events.Fire(new GameEvents.InheritedGameEvents.AllianceStationEvents.StationBuildingMoveEvent(building, false, false, (moved, b) => { }));
            Assert.True(ExampleStart.TickUntil(() => StationBuildings(allianceId, station.Id).Single(b => b.Id == buildingId).PositionX == 5f, 150));
            Assert.Equal(2, StationBuildings(allianceId, station.Id).Single(b => b.Id == buildingId).Level);

            Assert.True(Fire(new GameEvents.InheritedGameEvents.AllianceStationEvents.StationBuildingHealStartEvent(0) { StationCommon = station, StationBuildingCommon = building }));
            // The station's heals, as its view's refresher reads them, hold the heal.
            StationBuildingHealDataCommon[] heals = null;
            Events.Fire(new GameEvents.InheritedGameEvents.AllianceStationEvents.StationBuildingHealRefreshEvent(station, h => heals = h));
            Assert.True(ExampleStart.TickUntil(() => heals != null, 150));
            Assert.Contains(heals, h => h.StationBuildingHeal.BuildingId == buildingId);
            Assert.False(Fire(new GameEvents.InheritedGameEvents.AllianceStationEvents.StationBuildingHealStartEvent(0) { StationCommon = station, StationBuildingCommon = new BuildingCommon { Id = Guid.NewGuid() } }));
            LeaveAlliance();
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // The leader selects his alliance's station that a lost raid destroyed on the map, presses
        // its repair button and accepts: the map shows the station under repair, as do the
        // alliance's stations read again.
        [Fact]
        public void RepairingADestroyedStationFromTheMap()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var allianceId = OwnAlliance();
            var station = DestroyedStation(PlayerStateBuilder.DestroyedStationId);
            var button = RepairButton(station);
            Assert.True(button.gameObject.activeInHierarchy);
            button.OnClick();
            var popup = UnityEngine.Object.FindObjectOfType<UIRevamped.GenericPopupTwoButton>();
            Assert.NotNull(popup);
            Assert.Equal(("Repair station", "Start repairing this station?"), (popup.TitleLabel.text, popup.MessageLabel.text));
            EventDelegate.Execute(popup.AcceptButton.onClick);
            Assert.True(ExampleStart.TickUntil(() => station.Data.StationCommon.State == (int)StationState.Repairing, 150));
            Assert.Equal((int)StationState.Repairing, Stations(allianceId).Single(s => s.Id == PlayerStateBuilder.DestroyedStationId).State);
            LeaveAlliance();
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // A member of an alliance selects its station that a lost raid destroyed: no repair is
        // offered to him (only its leader and officers start one), the station stays destroyed.
        [Fact]
        public void AMemberIsOfferedNoRepair()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            LeaveAlliance();
            GalaxyMapStart.ReloadingTheMap(() => Events.Fire(new AllianceJoinEvent(GameServerStandIn.NovaAllianceId, false, success => { })));
            var station = DestroyedStation(GameServerStandIn.NovaDestroyedStationId);
            Assert.Equal((int)StationState.Destroyed, station.Data.StationCommon.State);
            Assert.False(RepairButton(station).gameObject.activeInHierarchy);
            GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.CancelSelecting();
            Assert.Equal((int)StationState.Destroyed, Stations(GameServerStandIn.NovaAllianceId).Single(s => s.Id == GameServerStandIn.NovaDestroyedStationId).State);
            LeaveAlliance();
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // The leader views from the map a station of Nova's that a lost raid destroyed: the view
        // shows it, with no raid to start on it and no attack.
        [Fact]
        public void ViewingADestroyedStationOffersNoRaid()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            OwnAlliance();
            var relation = ViewNovasStation(GameServerStandIn.NovaDestroyedStationId);
            Assert.False(relation.StartRaidButton.Button.gameObject.activeSelf);
            Assert.False(relation.AttackRaidButton.Button.isEnabled);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            _start.AtGalaxyMap();
            Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));
            LeaveAlliance();
        }

        // A station of the own alliance that a lost raid destroyed, as the map shows it.
        internal static GalaxyMap.Objects.GalaxyObject.GalaxyObject DestroyedStation(Guid stationId)
        {
            GalaxyMap.Objects.GalaxyObject.GalaxyObject station = null;
            Assert.True(ExampleStart.TickUntil(() =>
            {
                station = ShowArea((byte)ClientCache.OwnPlayer.AreaId).FirstOrDefault(o => o.Data.TargetId == stationId);
                return station != null && station.Data.StationCommon != null;
            }, 300));
            return station;
        }

        // A station selected on the map: the repair button of the selection's buttons.
        static GalaxyMap.UI.MapInitRepairButton RepairButton(GalaxyMap.Objects.GalaxyObject.GalaxyObject station)
        {
            GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.Select(station.transform);
            ExampleStart.Tick(2);
            return UnityEngine.Object.FindObjectOfType<GalaxyMap.Objects.GalaxyObject.GalaxyObjectActions>().InitRepairButton.GetComponent<GalaxyMap.UI.MapInitRepairButton>();
        }

        // The leader's alliance has its bank from its founding and the warp gate that his state
        // brings; after a station visit his squads are known. He views another alliance's station from the map and
        // starts a raid on it there (its members take part); the view shows again with its raid
        // attack button, which he presses, and deploys: the attack runs in the alliance attack
        // mode, reports its damage and ends on the server, won (the raids achievement advanced); the station's buildings read
        // again show the damage, the raid stands won and the station destroyed; its loot ship is
        // fetched.
        [Fact]
        public void AttackingARaidedStationDamagesItsBuildings()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            OwnAlliance();
            VisitStation(_start);
            AllianceRaidCommon raid;
            Func<int> raidsWon = () => ClientCache.AchievementController.GetAchievements().Single(a => a.Type == AchievementType.Raids).CurrentProgress;
            var won = raidsWon();
            var end = WonRaidAttack(GameServerStandIn.NovaStationId, out raid);
            // The won raid advances the raids achievement.
            Assert.Equal(won + 1, raidsWon());

            BuildingHealthStateCommon[] healths = null;
            Network.PhotonEngine.MessageHandler.Instance.SendOperation(new GetBuildingDamagesAttackerRequest(raid.TargetId, raid.AllianceRaidId, (code, h) => healths = h));
            Assert.True(ExampleStart.TickUntil(() => healths != null, 150));
            var core = StationBuildings(GameServerStandIn.NovaAllianceId, raid.TargetId).Single();
            Assert.Contains(healths, h => h.Id == core.Id && h.Health < Common.Constants.Conf.Instance.GetBuildingConstant(core.Type).MaxHealth[core.Level]);
            AllianceRaidCommon[] raids = null;
            Network.PhotonEngine.MessageHandler.Instance.SendOperation(new GetRaidsAttackerRequest(ClientCache.OwnPlayer.AllianceId, (code, r) => raids = r));
            Assert.True(ExampleStart.TickUntil(() => raids != null, 150));
            Assert.Contains(raids, r => r.AllianceRaidId == raid.AllianceRaidId && r.IsCompleted);
            Assert.Equal((int)StationState.Destroyed, Stations(GameServerStandIn.NovaAllianceId).Single(s => s.Id == raid.TargetId).State);
            // The won raid's loot ship, fetched as the server answers it.
            Assert.True(ExampleStart.TickUntil(() => LootDelivery.LootDeliveryController.Instance.RaidLootData != null
                && LootDelivery.LootDeliveryController.Instance.RaidLootData.Keys.Any(s => s.LootShipId == raid.AllianceRaidId), 150), "no loot ship fetched");
            EventDelegate.Execute(end.HomeButton.onClick);
            Assert.True(ExampleStart.TickUntil(() => GameStateManager.Instance.CurrentState() == GameState.GameState.Build, 600), "the station did not show");
            ClaimRaidReward(raid.AllianceRaidId);
            Assert.Equal(exceptions, _start.Exceptions.Count);
            _start.AtGalaxyMap();
            Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));
            LeaveAlliance();
        }

        // At the station the won raid's loot ship stands; delivered, its window lists the raid's
        // reward, whose claim opens the raid's chest (with its victory effect) for its contents, on both sides.
        static void ClaimRaidReward(Guid raidId)
        {
            LootDelivery.LootDeliveryButton ship = null;
            Assert.True(ExampleStart.TickUntil(() => (ship = UnityEngine.Object.FindObjectsOfType<LootDelivery.LootDeliveryButton>().FirstOrDefault(b => b.Ship != null && b.Ship.ShipType == LootDelivery.LootDeliveryShipType.Raid && b.gameObject.activeInHierarchy)) != null, 600), "no raid loot ship at the station");
            ship.Deliver();
            // The window lists every won raid's reward not yet claimed: this raid's entry is claimed.
            var data = typeof(UIRevamped.RaidReward.RaidRewardEntry).GetField("_data", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            UIRevamped.RaidReward.RaidRewardEntry entry = null;
            Assert.True(ExampleStart.TickUntil(() => (entry = UnityEngine.Object.FindObjectsOfType<UIRevamped.RaidReward.RaidRewardEntry>().SingleOrDefault(e => e.gameObject.activeInHierarchy && ((RaidRewardCommon)data.GetValue(e)).RaidId == raidId)) != null, 30), "no raid reward listed");
            var reward = (RaidRewardCommon)data.GetValue(entry);
            Assert.Equal("Alliance boost", entry.TypeLabel.text);
            var contents = new Common.Logic.ChestLogic(reward.ChestId, reward.PlanetLevel, CommonData.TypeEnums.ChestType.RaidWinner).RewardsData.Where(r => r.RewardType == CommonData.TypeEnums.RewardType.Credit).Sum(r => r.Amount);
            Assert.True(contents > 0);
            var credits = ClientCache.OwnPlayer.Credit;
            var serverCredits = ExampleStart.Server.State.Player.Credit;
            EventDelegate.Execute(entry.ClaimLabel.GetComponent<UIButton>().onClick);
            var popup = UnityEngine.Object.FindObjectOfType<UIRevamped.RedeemChest.RedeemChestDisplayer>();
            // The won raid's chest shows its victory effect.
            Assert.True(popup.VictoryAnimation.gameObject.activeSelf);
            // In an alliance, the chest may be donated to it instead.
            Assert.True(popup.HasAllianceContainer.gameObject.activeSelf);
            Assert.Equal("Donate", popup.DonateLabel.text);
            DailyRewardJobTests.PressClaim(popup);
            // Both add the credits up to the station's storage.
            var gained = Math.Min(contents, CollectorCalculator.GetMaxPlayerStorage(ExampleStart.Server.State.Buildings).Credit - serverCredits);
            Assert.True(gained > 0);
            Assert.True(ExampleStart.TickUntil(() => ExampleStart.Server.State.Player.Credit == serverCredits + gained, 90), "the raid's chest was not opened");
            Assert.True(ExampleStart.TickUntil(() => ClientCache.OwnPlayer.Credit == credits + gained, 30), "the client did not add the chest's credits");
            Assert.DoesNotContain(reward, LootDelivery.LootDeliveryController.Instance.RaidLootData.Values.SelectMany(l => l.RaidRewards));
        }

        // The leader of an own alliance with the warp gate that his state brings, his squads known
        // from a station visit, views a station of Nova's, starts a raid on it there, presses its
        // raid attack button once the view shows again and deploys a squad on the deployment ring:
        // the view's buttons.
        internal static GUI.AllianceStationUI.UIPlayerStationRelationManager RaidAttack(Guid stationId, out AllianceRaidCommon raid)
        {
            var relation = ViewNovasStation(stationId);
            Assert.True(ExampleStart.TickUntil(() => relation.StartRaidButton.Button.isEnabled, 150), "no raid offered");
            relation.StartRaidButton.Button.SendMessage("OnClick");
            // The view shows again once the raid's start has played.
            AllianceRaidCommon started = null;
            Assert.True(ExampleStart.TickUntil(() => (started = ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRaidCache.AttackerRaid) != null && started.TargetId == stationId && relation.AttackRaidButton.Button.isEnabled, 450), "no raid attack offered");
            Assert.Equal(stationId, started.TargetId);
            Assert.Equal(("Start raid", "Attack"), (relation.StartRaidButton.ButtonLabel.text, relation.AttackRaidButton.ButtonLabel.text));
            raid = started;
            relation.AttackRaidButton.Button.SendMessage("OnClick");
            Combat.AttackScene scene = null;
            Assert.True(ExampleStart.TickUntil(() => (scene = UnityEngine.Object.FindObjectOfType<Combat.AttackScene>()) != null && scene.AttackComponentInitializerComponent.SquadButtonManager.SquadButtons.Count > 0, 600), "the attack did not load");
            Assert.Equal(global::Combat.GameMode.AllianceAttack, ClientCache.CombatGameMode);
            ExampleStart.Tick(5);
            // A tap on the deployment ring, just outside the station's radius.
            var ring = Common.Constants.Conf.Instance.GetStationConstant(AllianceStationType.AllianceBoost).Radius[1] * 1.04f;
            var tap = new NewInputSystem.InputProcessingWrapper.GestureInfo { touchLocation = UnityEngine.Camera.main.WorldToScreenPoint(new UnityEngine.Vector3(ring, 0f, 0f)) };
            typeof(Combat.DeterministicSimulation.CombatActionListener).GetMethod("HandleTap", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(UnityEngine.Object.FindObjectOfType<Combat.DeterministicSimulation.CombatActionListener>(), new object[] { tap });
            return relation;
        }

        // A raid attack that wins: its end screen.
        internal static Combat.UI.EndUi WonRaidAttack(Guid stationId, out AllianceRaidCommon raid)
        {
            RaidAttack(stationId, out raid);
            Combat.UI.EndUi end = null;
            Assert.True(ExampleStart.TickUntil(() => !Combat.UI.CombatUiManager.Instance.CombatUi.activeSelf && (end = UnityEngine.Object.FindObjectOfType<Combat.UI.EndUi>()) != null, 1800), "the attack did not end");
            Assert.True(end.WinEffect.gameObject.activeSelf);
            return end;
        }

        // A raid attack retreated from (lost); the end screen's attack again brings back the
        // station's view, where the raid attack waits for its cooldown and, pressed, starts none.
        internal static void RetreatAndAttackAgain(GUI.AllianceStationUI.UIPlayerStationRelationManager relation)
        {
            ExampleStart.Tick(30);
            var retreat = Combat.UI.CombatUiManager.Instance.RetreatButton.GetComponent<Combat.UI.GenericButton>();
            retreat.OnButtonPress();
            ExampleStart.Tick(5);
            retreat.OnButtonPress();
            Combat.UI.EndUi end = null;
            Assert.True(ExampleStart.TickUntil(() => !Combat.UI.CombatUiManager.Instance.CombatUi.activeSelf && (end = UnityEngine.Object.FindObjectOfType<Combat.UI.EndUi>()) != null, 1800), "the attack did not end");
            Assert.False(end.WinEffect.gameObject.activeSelf);

            var attackId = ClientCache.AllianceAttackStartCommon.AttackId;
            EventDelegate.Execute(end.AttackAgainButton.onClick);
            Assert.True(ExampleStart.TickUntilLoaded(GameState.GameState.View, 600), "the view did not show again");
            Assert.True(ExampleStart.TickUntil(() => relation.AttackRaidButton.AttackCooldownContainer.gameObject.activeSelf, 150), "no cooldown shown");
            Assert.False(relation.AttackRaidButton.Button.isEnabled);
            relation.AttackRaidButton.Button.SendMessage("OnClick");
            ExampleStart.Tick(30);
            Assert.Equal(GameState.GameState.View, GameStateManager.Instance.CurrentState());
            Assert.Equal(attackId, ClientCache.AllianceAttackStartCommon.AttackId);
        }

        // The player's station entered from the map (its scene start hands his squads on), then
        // back at the map unless asked to stay.
        internal static void VisitStation(GalaxyMapStart start, bool back = true)
        {
            ExampleStart.StationHomeButton.GetComponent<GUI.SceneFlow.HomeButton>().SetHomeGalaxyObject();
            ExampleStart.StationHomeButton.GetComponent<GUI.SceneFlow.LoadSceneOnClickGUI>().OnClick();
            Assert.True(GameStateManager.Instance.CurrentState() == GameState.GameState.Build || ExampleStart.TickUntilLoaded(GameState.GameState.Build, 600), "the station did not load");
            Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));
            if (back)
            {
                start.AtGalaxyMap();
                Assert.True(ExampleStart.TickUntil(() => !GameStateManager.Instance.LoadingManager.IsShowingLoading(), 300));
            }
        }

        // A station of Nova's selected on the map and viewed (by a member of Nova or another
        // alliance): the view's buttons for it.
        internal static GUI.AllianceStationUI.UIPlayerStationRelationManager ViewNovasStation(Guid stationId)
        {
            var areaId = (byte)Common.Logic.ClusterLogic.GetReservedAreaIds(ClientCache.OwnPlayer.ClusterId, AreaType.Alliance).Last();
            var station = ShowArea(areaId).First(o => o.Data.TargetId == stationId);
            GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.Select(station.transform);
            ExampleStart.Tick(2);
            UnityEngine.Object.FindObjectOfType<GalaxyMap.UI.MapViewButton>().OnClick();
            Assert.True(ExampleStart.TickUntilLoaded(GameState.GameState.View, 600), "the view did not load");
            GUI.AllianceStationUI.UIPlayerStationRelationManager relation = null;
            Assert.True(ExampleStart.TickUntil(() => (relation = UnityEngine.Object.FindObjectOfType<GUI.AllianceStationUI.UIPlayerStationRelationManager>()) != null, 150));
            return relation;
        }

        // A request sent as the client sends it: its answer's code.
        static short Send(Func<Action<short>, global::Combat.Network.Requests.NetworkRequestBase> request)
        {
            short? code = null;
            Network.PhotonEngine.MessageHandler.Instance.SendOperation(request(c => code = c));
            Assert.True(ExampleStart.TickUntil(() => code != null, 150));
            return code.Value;
        }

        // A station's buildings as the alliance's data reads them from the server.
        static BuildingCommon[] StationBuildings(Guid allianceId, Guid stationId)
        {
            BuildingCommon[] buildings = null;
            ClientCache.AllianceCache.GetAllianceData(allianceId).GetStationBuildings(stationId, b => buildings = b);
            Assert.True(ExampleStart.TickUntil(() => buildings != null, 150));
            return buildings;
        }

        // A station event sent through the synchronous handler: whether it succeeded.
        static bool Fire(GameEvents.InheritedGameEvents.AllianceStationEvents.StationEvent stationEvent)
        {
            bool? done = null;
            stationEvent.callBack = success => done = success;
            stationEvent.ReverseCallBack = (code, sub) => done = false;
            Events.Fire(stationEvent);
            ExampleStart.TickUntil(() => done != null, 90);
            ExampleStart.Tick(5);
            return done == true;
        }

        // An alliance's stations as the server holds them now.
        internal static AllianceStationCommon[] Stations(Guid allianceId)
        {
            AllianceStationCommon[] stations = null;
            Network.PhotonEngine.MessageHandler.Instance.SendOperation(new GetAllianceStationsRequest(allianceId, (code, s) => stations = s));
            Assert.True(ExampleStart.TickUntil(() => stations != null, 150));
            return stations;
        }

        // The leader of an own alliance (founded through the popup if need be): its id.
        internal static Guid OwnAlliance()
        {
            if (ClientCache.OwnPlayer.AllianceId == Guid.Empty || ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRole != AllianceRoleType.Leader)
            {
                LeaveAlliance();
                var popup = CreateAlliancePopup();
                popup.AllianceNameInput.value = "own";
                GalaxyMapStart.ReloadingTheMap(() => Confirm(popup));
            }
            return ClientCache.OwnPlayer.AllianceId;
        }

        // The create alliance popup's confirm button pressed.
        static void Confirm(UIRevamped.CreateAlliancePopupDisplayer popup)
        {
            EventDelegate.Execute(popup.transform.Find("ConfirmButton").GetComponent<UIButton>().onClick);
        }

        // The invite that the friend list's button sends.
        internal static void Invite(Guid playerId)
        {
            var answered = false;
            Network.PhotonEngine.MessageHandler.Instance.SendOperation(new Common.ClientRequests.Alliance.InviteToAllianceRequest(playerId, code => answered = true));
            ExampleStart.TickUntil(() => answered, 60);
            ExampleStart.Tick(5);
        }

        // The role event that the member management's buttons fire: whether it succeeded.
        internal static bool SetRole(Guid playerId, AllianceRoleType role)
        {
            bool? done = null;
            Events.Fire(new AllianceSetPlayerRoleEvent { PlayerId = playerId, NewRole = role, callBack = success => done = success, ReverseCallBack = (code, sub) => done = false });
            Assert.True(ExampleStart.TickUntil(() => done != null, 150));
            ExampleStart.Tick(5);
            return done.Value;
        }

        // An alliance's members as the server holds them now.
        internal static AllianceMemberCommon[] Members(Guid allianceId)
        {
            AllianceMemberCommon[] members = null;
            Network.PhotonEngine.MessageHandler.Instance.SendOperation(new GetAllianceMembersRequest(allianceId, (code, m) => members = m));
            Assert.True(ExampleStart.TickUntil(() => members != null, 150));
            return members;
        }

        // The first free alliance area's seed selected and its create alliance button clicked: its popup.
        static UIRevamped.CreateAlliancePopupDisplayer CreateAlliancePopup()
        {
            var seed = Common.Logic.ClusterLogic.GetReservedAreaIds(ClientCache.OwnPlayer.ClusterId, AreaType.Alliance)
                .Select(areaId => ShowArea(areaId).FirstOrDefault(o => o.Data.Type == (int)GalaxyObjectType.AllianceFreeSlot))
                .FirstOrDefault(o => o != null);
            Assert.NotNull(seed);
            GalaxyMap.Manager.MapCameraHandler.MapTouchHandler.Instance.Select(seed.transform);
            ExampleStart.Tick(2);
            var button = UnityEngine.Object.FindObjectOfType<GalaxyMap.UI.MapCreateAllianceButton>();
            Assert.NotNull(button);
            button.OnClick();
            var popup = UnityEngine.Object.FindObjectOfType<UIRevamped.CreateAlliancePopupDisplayer>();
            Assert.NotNull(popup);
            return popup;
        }

        // The camera panned to an area of the player's cluster until the map shows its objects.
        internal static GalaxyMap.Objects.GalaxyObject.GalaxyObject[] ShowArea(byte areaId)
        {
            var clusterId = ClientCache.OwnPlayer.ClusterId;
            var centre = GalaxyMap.Manager.MapSystem.MapManager.Instance.AreaHandler.GetCoordinatePosition(clusterId, areaId, 253).Value;
            var camera = UnityEngine.Camera.main.transform;
            camera.position = new UnityEngine.Vector3(centre.x, centre.y, camera.position.z);
            GalaxyMap.Objects.GalaxyObject.GalaxyObject[] objects = null;
            ExampleStart.TickUntil(() =>
            {
                objects = UnityEngine.Object.FindObjectsOfType<GalaxyMap.Objects.GalaxyObject.GalaxyObject>()
                    .Where(o => o.Data.ClusterId == clusterId && o.Data.AreaIndex == areaId && o.Data.Type != (int)GalaxyObjectType.Loading).ToArray();
                return objects.Length > 0;
            }, 300);
            return objects;
        }

        // Out of any alliance, back at the map.
        internal static void LeaveAlliance()
        {
            if (ClientCache.OwnPlayer.AllianceId == Guid.Empty)
            {
                return;
            }
            GalaxyMapStart.ReloadingTheMap(() => Events.Fire(new AllianceLeaveEvent { CallBack = success => { } }));
            Assert.Equal(Guid.Empty, ClientCache.OwnPlayer.AllianceId);
        }
    }
}
