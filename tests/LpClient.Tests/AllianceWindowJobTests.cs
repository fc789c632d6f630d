using System;
using System.Linq;
using CommonData.TypeEnums;
using Example;
using GameServer;
using LpClient.GameEvents;
using LpClient.UIRevamped;
using LpClient.UIRevamped.AllianceInfo;
using Xunit;

namespace LpClient.Tests
{
    [Collection("Start")]
    public class AllianceWindowJobTests
    {
        readonly GalaxyMapStart _start;

        public AllianceWindowJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // Out of any alliance, the map's alliance button opens the finder; its find button searches
        // the alliance areas near, the popup offers the alliance found with room (Nova) and its
        // accept joins it: twice, leaving between. In an alliance, the button opens its info and no
        // finder.
        [Fact]
        public void FindingAnAllianceAndJoiningIt()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            for (var run = 0; run < 2; run++)
            {
                AllianceJobTests.LeaveAlliance();
                JoinThroughTheFinder();
                Assert.Equal(GameServerStandIn.NovaAllianceId, ClientCache.OwnPlayer.AllianceId);
                Assert.Equal(GameServerStandIn.NovaAllianceId, ExampleStart.Server.State.Player.AllianceId);
                Assert.Contains(AllianceJobTests.Members(GameServerStandIn.NovaAllianceId), m => m.PlayerId == ClientCache.OwnPlayer.Id);
            }

            UnityEngine.Object.FindObjectOfType<UIRevamped.GalaxyMap.AllianceInfoButton>().DisplayAllianceInfo();
            ExampleStart.Tick(30);
            Assert.Null(UnityEngine.Object.FindObjectOfType<FindAllianceDisplayer>());
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<AllianceInfoView>());
            AllianceJobTests.LeaveAlliance();
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // The map's alliance button opens the info window of the player's alliance: its about part
        // and its members, for his own alliance (its leader, with a member he invited) and for Nova
        // once he joined it. A plain member may manage no one.
        [Fact]
        public void ViewingTheAlliancesInfo()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            AllianceJobTests.OwnAlliance();
            Invite();
            var view = OpenInfo();
            Assert.Equal(ClientCache.AllianceCache.OwnAllianceData.Alliance.Name, view.AllianceAboutDisplayer.AllianceName.text);
            Assert.Equal("2", view.AllianceAboutDisplayer.MemberCount.text);
            var rows = Rows(view);
            Assert.Contains(rows, r => r.NameLabel.text == "wanderer" && r.RoleLabel.text == "Member" && r.ManageButton.isEnabled);
            Assert.Contains(rows, r => r.NameLabel.text == ClientCache.OwnPlayer.Name && r.RoleLabel.text == "Leader" && !r.ManageButton.isEnabled);
            AllianceJobTests.SetRole(GameServerStandIn.LonePlayerId, AllianceRoleType.KickMember);

            AllianceJobTests.LeaveAlliance();
            JoinThroughTheFinder();
            view = OpenInfo();
            Assert.Equal("nova", view.AllianceAboutDisplayer.AllianceName.text);
            var members = AllianceJobTests.Members(GameServerStandIn.NovaAllianceId);
            Assert.Equal(members.Length.ToString(), view.AllianceAboutDisplayer.MemberCount.text);
            rows = Rows(view);
            Assert.Equal(members.Length, rows.Length);
            Assert.Contains(rows, r => r.NameLabel.text == "vega" && r.RoleLabel.text == "Leader");
            Assert.All(rows, r => Assert.False(r.ManageButton.isEnabled));
            AllianceJobTests.LeaveAlliance();
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // The leader opens a member's management from its row in the info window, makes him an
        // officer, then a constructor (each accepted in its popup), then kicks him: the server
        // holds each role and then no such member. The button of the role he holds stays disabled.
        [Fact]
        public void SettingAMembersRoleAndKickingIt()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var allianceId = AllianceJobTests.OwnAlliance();
            Invite();
            var view = OpenInfo();
            Rows(view).Single(r => r.NameLabel.text == "wanderer").ManageMember();
            // The members tab's button shows the members again, in place of his management.
            var tabs = view.AllianceInfoController.MultiTabController.tabs;
            EventDelegate.Execute(tabs[0].GetComponent<UIButton>().onClick);
            Assert.True(view.AllianceMembersDisplayer.gameObject.activeInHierarchy);
            Assert.False(tabs[1].TabContentContainer.gameObject.activeSelf);
            Rows(view).Single(r => r.NameLabel.text == "wanderer").ManageMember();
            var manage = view.GetComponentInChildren<AllianceMemberManageDisplayer>();
            Assert.False(manage.SetMemberButton.isEnabled);

            manage.SetOfficer();
            Accept();
            Assert.True(ExampleStart.TickUntil(() => manage.AllianceMemberEntry.RoleLabel.text == "Officer", 150));
            Assert.Equal((byte)AllianceRoleType.Officer, Member(allianceId).RoleType);
            Assert.False(manage.SetOfficerButton.isEnabled);

            manage.SetConstructor();
            Accept();
            Assert.True(ExampleStart.TickUntil(() => manage.AllianceMemberEntry.RoleLabel.text == "Constructor", 150));
            Assert.Equal((byte)AllianceRoleType.Constructor, Member(allianceId).RoleType);
            Assert.False(manage.SetConstructorButton.isEnabled);

            manage.KickMember();
            Accept();
            Assert.True(ExampleStart.TickUntil(() => !view.gameObject.activeSelf, 150));
            Assert.Null(Member(allianceId));
            Assert.True(ExampleStart.TickUntil(() => ClientCache.AllianceCache.OwnAllianceData.Members.All(m => m.PlayerId != GameServerStandIn.LonePlayerId), 150), "the client's members not told");
            AllianceJobTests.LeaveAlliance();
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // A member leaves his alliance from its info window: the leave button's popup, cancelled,
        // keeps him in it; accepted, he leaves Nova (joined through the finder), then his own
        // alliance, which he led alone.
        [Fact]
        public void LeavingTheAllianceFromItsInfoWindow()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            AllianceJobTests.LeaveAlliance();
            JoinThroughTheFinder();
            Assert.True(ExampleStart.TickUntil(() => Badge() == "You are a member of the alliance.", 60), Badge());
            var view = OpenInfo();
            Assert.True(view.AllianceAboutDisplayer.LeaveButton.gameObject.activeSelf);
            EventDelegate.Execute(view.AllianceAboutDisplayer.LeaveButton.onClick);
            Assert.Equal("Leave alliance", Popup().TitleLabel.text);
            EventDelegate.Execute(Popup().CancelButton.onClick);
            ExampleStart.Tick(30);
            Assert.Equal(GameServerStandIn.NovaAllianceId, ClientCache.OwnPlayer.AllianceId);
            Assert.Equal(GameServerStandIn.NovaAllianceId, ExampleStart.Server.State.Player.AllianceId);

            LeaveThroughTheInfoWindow(view);
            Assert.DoesNotContain(AllianceJobTests.Members(GameServerStandIn.NovaAllianceId), m => m.PlayerId == ClientCache.OwnPlayer.Id);

            AllianceJobTests.OwnAlliance();
            LeaveThroughTheInfoWindow(OpenInfo());
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // The leader hands the lead on to a member from his management (accepted in its popup):
        // the map shows one leader, the new one, as the server holds it, and the player's badge an
        // officer's. The new leader leaves: the lead comes back to him.
        [Fact]
        public void HandingTheLeadOn()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var allianceId = AllianceJobTests.OwnAlliance();
            Invite();
            Assert.True(ExampleStart.TickUntil(() => Badge() == "You lead the alliance.", 60), Badge());
            var view = OpenInfo();
            Rows(view).Single(r => r.NameLabel.text == "wanderer").ManageMember();
            var manage = view.GetComponentInChildren<AllianceMemberManageDisplayer>();
            Assert.True(manage.SetLeaderButton.isEnabled);
            manage.SetLeader();
            Accept();
            Assert.True(ExampleStart.TickUntil(() => !view.gameObject.activeSelf, 150));
            Assert.Equal((byte)AllianceRoleType.Leader, Member(allianceId).RoleType);
            Assert.Equal((byte)AllianceRoleType.Officer, AllianceJobTests.Members(allianceId).Single(m => m.PlayerId == ClientCache.OwnPlayer.Id).RoleType);
            Assert.True(ExampleStart.TickUntil(() => Leaders().SequenceEqual(new[] { GameServerStandIn.LonePlayerId }), 150), "not one leader on the map");
            Assert.True(ExampleStart.TickUntil(() => Badge() == "You are an officer of the alliance.", 60), Badge());

            // The new leader (not online) leaves: the lead comes back to the player.
            ExampleStart.Server.LeaveAlliance(GameServerStandIn.LonePlayerId);
            Assert.True(ExampleStart.TickUntil(() => Badge() == "You lead the alliance.", 60), Badge());
            AllianceJobTests.LeaveAlliance();
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // The tooltip of the player's role badge in the map's info bar.
        static string Badge()
        {
            return UnityEngine.Object.FindObjectOfType<RoleBadgeIcon>().RoleBadgeToolTip.text;
        }

        // The players that the map shows as leaders in the player's alliance area.
        static Guid[] Leaders()
        {
            return AllianceJobTests.ShowArea((byte)ClientCache.OwnPlayer.AreaId)
                .Where(o => o.Data.Type == (int)GalaxyObjectType.Player && o.Data.AllianceMemberCommon != null && o.Data.AllianceMemberCommon.RoleType == (byte)AllianceRoleType.Leader)
                .Select(o => o.Data.TargetId).ToArray();
        }

        // The open info window's leave button and its popup's accept, until the map shows again:
        // the player in no alliance on both sides.
        static void LeaveThroughTheInfoWindow(AllianceInfoView view)
        {
            EventDelegate.Execute(view.AllianceAboutDisplayer.LeaveButton.onClick);
            GalaxyMapStart.ReloadingTheMap(Accept);
            Assert.False(view.gameObject.activeSelf);
            Assert.Equal(Guid.Empty, ClientCache.OwnPlayer.AllianceId);
            Assert.Equal(Guid.Empty, ExampleStart.Server.State.Player.AllianceId);
            Assert.False(ClientCache.AllianceCache.OwnAllianceData.IsInAlliance);
        }

        // The map's alliance button, out of any alliance: the finder; its find button and the join
        // popup's accept, until the map shows again.
        static void JoinThroughTheFinder()
        {
            UnityEngine.Object.FindObjectOfType<UIRevamped.GalaxyMap.AllianceInfoButton>().DisplayAllianceInfo();
            var finder = UnityEngine.Object.FindObjectOfType<FindAllianceDisplayer>();
            Assert.Equal("Find alliance", finder.FindAllianceButtonText.text);
            var earlier = Popup();
            StationJobTests.Press(finder.transform.Find("FindAllianceButton"));
            GenericPopupTwoButton popup = null;
            Assert.True(ExampleStart.TickUntil(() => (popup = Popup()) != null && !ReferenceEquals(popup, earlier), 600), "no alliance offered");
            Assert.Equal("Join alliance", popup.TitleLabel.text);
            GalaxyMapStart.ReloadingTheMap(() => EventDelegate.Execute(popup.AcceptButton.onClick));
        }

        // The lone player invited (he joins at once), until the own alliance's members hold him.
        static void Invite()
        {
            AllianceJobTests.Invite(GameServerStandIn.LonePlayerId);
            Assert.True(ExampleStart.TickUntil(() => ClientCache.AllianceCache.OwnAllianceData.Members.Any(m => m.PlayerId == GameServerStandIn.LonePlayerId), 300), "the invited member not heard of");
        }

        // The map's alliance button, in an alliance: its info window, once it shows a row for each
        // member that the server holds, with his role (not the rows that it showed before).
        static AllianceInfoView OpenInfo()
        {
            var members = AllianceJobTests.Members(ClientCache.OwnPlayer.AllianceId);
            var roles = members.Select(m => Localization.LocalizationManager.Instance.GetAllianceRoleLocalizationData((AllianceRoleType)m.RoleType).RoleName).OrderBy(r => r).ToArray();
            UnityEngine.Object.FindObjectOfType<UIRevamped.GalaxyMap.AllianceInfoButton>().DisplayAllianceInfo();
            var view = UnityEngine.Object.FindObjectOfType<AllianceInfoView>();
            Assert.NotNull(view);
            Assert.True(ExampleStart.TickUntil(() => Rows(view).Select(r => r.RoleLabel.text).OrderBy(r => r).SequenceEqual(roles) && view.AllianceAboutDisplayer.MemberCount.text == members.Length.ToString(), 150), "the members not shown");
            return view;
        }

        static AllianceMemberEntry[] Rows(AllianceInfoView view)
        {
            return view.AllianceMembersDisplayer.MemberEntries.GetComponentsInChildren<AllianceMemberEntry>();
        }

        // The open popup accepted (one that a later popup replaced is no longer under the UI root).
        static void Accept()
        {
            EventDelegate.Execute(Popup().AcceptButton.onClick);
        }

        static GenericPopupTwoButton Popup()
        {
            return UnityEngine.Object.FindObjectsOfType<GenericPopupTwoButton>().SingleOrDefault(p => p.transform.parent != null);
        }

        // The lone player among the alliance's members as the server holds them.
        static CommonData.EntityCommons.AllianceMemberCommon Member(Guid allianceId)
        {
            return AllianceJobTests.Members(allianceId).SingleOrDefault(m => m.PlayerId == GameServerStandIn.LonePlayerId);
        }
    }
}
