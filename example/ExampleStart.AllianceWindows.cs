using LpClient.GameState;
using LpClient.GameState.GalaxyMapState;
using LpClient.GUI.Generic;
using LpClient.UIRevamped._Generic;
using LpClient.UIRevamped.AllianceInfo;
using System.Linq;
using UnityEngine;

namespace Example
{
    // "_MergeScene"'s alliance windows: the map's alliance button, the alliance finder that it opens
    // for a player in no alliance, and the alliance info window (about, members, a member's
    // management) that it opens for his own alliance, as does an alliance sun's info button.
    public static partial class ExampleStart
    {
        static partial void BuildAllianceWindowObjects(GameStateManager manager)
        {
            // The finder: its texts, those of its two search buttons (for alliances, for alliance seeds)
            // among them, and the buttons' click lists.
            var finderPrefab = (GameObject)Resources.Load("Prefabs/UI/FindAllianceDisplayer");
            var finder = finderPrefab.AddComponent<FindAllianceDisplayer>();
            finder.HeaderText = Child(finderPrefab, "Header").AddComponent<UILabel>();
            finder.TitleText = Child(finderPrefab, "Title").AddComponent<UILabel>();
            finder.DescriptionText = Child(finderPrefab, "Description").AddComponent<UILabel>();
            finder.FindAllianceButtonText = Child(finderPrefab, "FindAllianceButtonText").AddComponent<UILabel>();
            finder.CreateAllianceButtonText = Child(finderPrefab, "CreateAllianceButtonText").AddComponent<UILabel>();
            Child(finderPrefab, "FindAllianceButton").AddComponent<UIButton>().onClick.Add(new EventDelegate(finder.FindAlliances));
            Child(finderPrefab, "FindSeedsButton").AddComponent<UIButton>().onClick.Add(new EventDelegate(finder.FindSeeds));

            // The map's alliance button (shown to a player who may join an alliance, read as it is
            // enabled), among the map's scene objects: enabled again each time the map's state shows.
            // Its wrapper's click list opens the finder (or the player's alliance's info).
            var galaxyMap = manager.GalaxyMapStateController.GetComponent<GalaxyMapStateController>();
            var allianceButtonObject = Child(galaxyMap.SceneContainers[0].gameObject, "AllianceInfoButton");
            allianceButtonObject.SetActive(false);
            var allianceButton = allianceButtonObject.AddComponent<LpClient.UIRevamped.GalaxyMap.AllianceInfoButton>();
            allianceButton.FindAllianceDisplayerPrefab = finderPrefab;
            allianceButton.ButtonWrapper = Child(allianceButtonObject, "ButtonWrapper");
            allianceButton.ButtonWrapper.AddComponent<UIButton>().onClick.Add(new EventDelegate(allianceButton.DisplayAllianceInfo));
            allianceButtonObject.SetActive(true);

            Object.FindObjectOfType<LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes.AllianceStationShape>().AllianceInfoContainer = AllianceInfoWindow();

            // The map's info bar, as the station's (its gem shop the same; gathered resources fly to
            // the station's bars), with the badge of the player's alliance role (the alliance's role
            // pushes draw it anew), among the map's scene objects: shown in the map's state only.
            UserInfo(galaxyMap.SceneContainers[0].gameObject, false);
            var user = galaxyMap.SceneContainers[0].GetComponentInChildren<LpClient.UIRevamped.UserInfoDisplayer>(true);
            user.GemShop = GemShop;
            var badge = Child(user.gameObject, "RoleBadge");
            badge.AddComponent<UIWidget>();
            user.RoleBadgeDisplay = badge.AddComponent<LpClient.UIRevamped.RoleBadgeIcon>();
            user.RoleBadgeDisplay.Sprite = badge.AddComponent<UI2DSprite>();
            user.RoleBadgeDisplay.RoleBadgeToolTip = Child(badge, "ToolTip").AddComponent<UILabel>();
            user.RoleBadgeDisplay.RoleBadges = new[] { CommonData.TypeEnums.AllianceRoleType.Leader, CommonData.TypeEnums.AllianceRoleType.TemporaryLeader, CommonData.TypeEnums.AllianceRoleType.Officer, CommonData.TypeEnums.AllianceRoleType.Constructor, CommonData.TypeEnums.AllianceRoleType.Member }
                .Select(role => new LpClient.UIRevamped.RoleBadgeIcon.RoleBadge { Role = role }).ToArray();
        }

        // The info window: its controller and its tabs, the member list (tab 0) and a member's
        // management (tab 1); the about part above them, with the leave button.
        static GameObject AllianceInfoWindow()
        {
            var window = (GameObject)Resources.Load("Prefabs/UI/AllianceInfoContainer");
            var view = window.AddComponent<AllianceInfoView>();
            view.AllianceInfoController = window.AddComponent<AllianceInfoController>();
            var tabs = window.AddComponent<MultiTabController>();
            view.AllianceInfoController.MultiTabController = tabs;

            view.AllianceAboutDisplayer = Child(window, "About").AddComponent<AllianceAboutDisplayer>();
            view.AllianceAboutDisplayer.AllianceName = Child(view.AllianceAboutDisplayer.gameObject, "Name").AddComponent<UILabel>();
            view.AllianceAboutDisplayer.AllianceLevel = Child(view.AllianceAboutDisplayer.gameObject, "Level").AddComponent<UILabel>();
            view.AllianceAboutDisplayer.AlliancePoints = Child(view.AllianceAboutDisplayer.gameObject, "Points").AddComponent<UILabel>();
            view.AllianceAboutDisplayer.AllianceCredits = Child(view.AllianceAboutDisplayer.gameObject, "Credits").AddComponent<UILabel>();
            view.AllianceAboutDisplayer.MemberCount = Child(view.AllianceAboutDisplayer.gameObject, "MemberCount").AddComponent<UILabel>();
            // Its leave button (shown on the player's own alliance): the leave popup.
            view.AllianceAboutDisplayer.LeaveButton = Button(view.AllianceAboutDisplayer.gameObject, "LeaveButton");
            view.AllianceAboutDisplayer.LeaveButton.onClick.Add(new EventDelegate(view.AllianceAboutDisplayer.LeaveAlliance));

            var membersTab = Tab(window, "MembersTab", tabs);
            view.AllianceMembersDisplayer = membersTab.TabContentContainer.gameObject.AddComponent<AllianceMembersDisplayer>();
            view.AllianceMembersDisplayer.MemberEntries = Child(membersTab.TabContentContainer.gameObject, "Entries").AddComponent<LpClient.GUI.Generic.CollectionEntries.TableEntries>();
            view.AllianceMembersDisplayer.MemberEntries.EntryPrefab = MemberEntry((GameObject)Resources.Load("Prefabs/UI/AllianceMemberEntry")).gameObject;

            var manageTab = Tab(window, "ManageTab", tabs);
            var manage = manageTab.gameObject.AddComponent<AllianceMemberManageDisplayer>();
            manage.AllianceInfoController = view.AllianceInfoController;
            manage.AllianceMemberEntry = MemberEntry(Child(manageTab.TabContentContainer.gameObject, "Member"));
            var content = manageTab.TabContentContainer.gameObject;
            manage.SetLeaderButton = RoleButton(content, "SetLeaderButton");
            manage.SetOfficerButton = RoleButton(content, "SetOfficerButton");
            manage.SetConstructorButton = RoleButton(content, "SetConstructorButton");
            manage.SetMemberButton = RoleButton(content, "SetMemberButton");
            manage.KickMemberButton = Button(content, "KickMemberButton");
            manage.DoneButton = Button(content, "DoneButton");

            tabs.tabs = new[] { membersTab, manageTab };
            return window;
        }

        // A tab of the window, its content and its button.
        static TabController Tab(GameObject window, string name, MultiTabController tabs)
        {
            var tab = Child(window, name).AddComponent<TabController>();
            tab.multiTabController = tabs;
            tab.TabContentContainer = Child(tab.gameObject, "Content").transform;
            tab.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(tab.SelectSelf));
            return tab;
        }

        // A member's row: its labels, its background and its manage button.
        static AllianceMemberEntry MemberEntry(GameObject row)
        {
            var entry = row.AddComponent<AllianceMemberEntry>();
            entry.NameLabel = Child(row, "Name").AddComponent<UILabel>();
            entry.LevelLabel = Child(row, "Level").AddComponent<UILabel>();
            entry.RoleLabel = Child(row, "Role").AddComponent<UILabel>();
            entry.AchievementPointsLabel = Child(row, "AchievementPoints").AddComponent<UILabel>();
            entry.AllianceCreditsLabel = Child(row, "AllianceCredits").AddComponent<UILabel>();
            entry.Background = Child(row, "Background").AddComponent<UI2DSprite>();
            entry.ManageButton = Button(row, "ManageButton");
            Child(entry.ManageButton.gameObject, "Icon").AddComponent<UI2DSprite>();
            return entry;
        }

        // A role button, whose colour follows whether it is enabled.
        static UIButton RoleButton(GameObject parent, string name)
        {
            var button = Button(parent, name);
            button.gameObject.AddComponent<ButtonDisabledColor>();
            return button;
        }

        // A button with its label.
        static UIButton Button(GameObject parent, string name)
        {
            var button = Child(parent, name).AddComponent<UIButton>();
            Child(button.gameObject, "Label").AddComponent<UILabel>();
            return button;
        }
    }
}
