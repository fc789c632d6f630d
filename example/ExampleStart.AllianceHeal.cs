/*
 * Adds the heal and raid progress parts to the station view. BuildStationView calls this with the
 * relation manager and interaction handler it has already wired. A building selection handler and
 * a heal drone manager are placed beside the interaction handler, and the heal buttons on the
 * actions call handler methods. A raid progress panel is built with one template list entry.
 * HealDroneGroupPrefab builds its template once and keeps it in a static field, and DoubleBar
 * wires a two-sprite bar while the bar is inactive.
 */
using LpClient.GUI.AllianceStationUI;
using LpClient.GUI.RaidProgressUI;
using LpClient.NewInputSystem.SceneHandlers;
using System.Linq;
using UnityEngine;

namespace Example
{
    // The alliance station view's heal: its building selection, the heals' drones, the selected
    // building's start heal and heal buttons, which call the station's interaction handler; the
    // view's raid progress panel, which its progress button opens (its raids read, the station's
    // heals and healths refresh for its defenders).
    public static partial class ExampleStart
    {
        static void BuildStationHeal(UIPlayerStationRelationManager relation, AllianceStationInteractionHandler handler)
        {
            // The station's buildings selected in the view (a tap selects one; nothing moves them
            // unless the layout may be edited).
            var selection = Child(handler.transform.parent.gameObject, "BuildingManagementHandler");
            selection.SetActive(false);
            var buildings = selection.AddComponent<LpClient.NewInputSystem.BuildingManagementHandler>();
            // Building visuals are read on the enabled layer BuildingLayer.
            buildings.BuildingVisualLayer = new LpClient.Utility.UnityDataClasses.UnityLayer { isEnabled = true, layer = BuildingLayer };
            // The result is null unless Camera.main exists and has a CameraGestureInputHandler on
            // it.
            buildings.GestureHandler = Camera.main.GetComponent<LpClient.NewInputSystem.CameraGestureInputHandler>();
            selection.SetActive(true);
            // The heals' drones.
            Child(handler.transform.parent.gameObject, "HealDroneManager").AddComponent<LpClient.Combat.SocialAttack.HealDroneManager>().HealDroneGroup = HealDroneGroupPrefab();
            var actions = relation.stationBuildingActions;
            // These are Unity UI Buttons, so clicks are connected with AddListener rather than the
            // onClick.Add used for UIButton.
            actions.HealStartButton.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(handler.StartHeal);
            var heal = actions.HealButton.gameObject.AddComponent<HealButton>();
            heal.Button = heal.gameObject.AddComponent<UnityEngine.UI.Button>();
            heal.Button.onClick.AddListener(handler.Heal);

            var panel = Child(relation.gameObject, "RaidProgress");
            // The panel stays hidden until the progress button activates it. Nothing here hides it
            // again.
            panel.SetActive(false);
            var entries = Child(panel, "RaidEntries").AddComponent<RaidEntryDisplayer>();
            entries.Content = Child(entries.gameObject, "Content");
            entries.PlayerAllianceRaidProgressBar = DoubleBar(entries.Content, "ProgressBar");
            entries.PlayerAllianceRaidTimeleft = Timer(entries.Content, "TimeLeft");
            entries.CenterStatusText = Child(entries.Content, "CenterStatus").AddComponent<UILabel>();
            entries.PlayerAllianceRaidStatus = Child(entries.Content, "Status").AddComponent<UILabel>();
            entries.HeaderLabel = Child(entries.gameObject, "Header").AddComponent<UILabel>();
            entries.AllianceNameHeader = Child(entries.gameObject, "NameHeader").AddComponent<UILabel>();
            entries.AllianceTimeLeftHeader = Child(entries.gameObject, "TimeLeftHeader").AddComponent<UILabel>();
            entries.AllianceProgressHeader = Child(entries.gameObject, "ProgressHeader").AddComponent<UILabel>();
            entries.RaidListEntries = Child(entries.Content, "Raids").AddComponent<LpClient.GUI.Generic.CollectionEntries.ListEntries>();
            var entry = new GameObject("RaidProgressEntry");
            // The entry template is kept inactive and becomes the list's EntryPrefab.
            entry.SetActive(false);
            var raid = entry.AddComponent<RaidProgressEntry>();
            raid.AttackerNameLabel = Child(entry, "AttackerName").AddComponent<UILabel>();
            raid.ProgressLabel = DoubleBar(entry, "Progress");
            raid.TimeLeft = Timer(entry, "TimeLeft");
            entries.RaidListEntries.EntryPrefab = entry;
            // The container controller sits on the panel and holds the entry displayer.
            panel.AddComponent<RaidProgressContainerController>().RaidEntryDisplayer = entries;
            var progress = relation.ProgressButton.gameObject.AddComponent<UIButton>();
            progress.onClick.Add(new EventDelegate(() => panel.SetActive(true)));
        }

        /// <summary>
        /// This is null until the first call, and after that every caller shares the same group.
        /// </summary>
        static GameObject _healDroneGroup;

        // A healed building's group of drone places, with its drone (the view's and the attack's
        // heal drone managers place it by each healed building).
        static GameObject HealDroneGroupPrefab()
        {
            // The group is built only once, and later calls return the same object.
            if (_healDroneGroup == null)
            {
                var drone = new GameObject("HealDrone");
                drone.SetActive(false);
                drone.AddComponent<LpClient.Combat.SocialAttack.HealDrone>().SpriteRenderer = drone.AddComponent<SpriteRenderer>();
                _healDroneGroup = new GameObject("HealDroneGroup");
                _healDroneGroup.SetActive(false);
                var group = _healDroneGroup.AddComponent<LpClient.Combat.SocialAttack.HealDroneGroup>();
                group.Border = Child(_healDroneGroup, "Border");
                group.Effect = Child(_healDroneGroup, "Effect");
                group.HealDronePrefab = drone;
                // There is one DronePosition child for each allowed drone. For example, with
                // MaxDronesHealingBuilding at 3 the children are DronePosition0 to DronePosition2,
                // and at 0 the array is empty.
                group.HealDronePositions = Enumerable.Range(0, Common.Constants.Conf.Instance.AllianceRaidConstant.MaxDronesHealingBuilding)
                    .Select(i => Child(_healDroneGroup, "DronePosition" + i).transform).ToArray();
            }
            return _healDroneGroup;
        }

        static LpClient.GUI.DoubleBarPanelClip DoubleBar(GameObject parent, string name)
        {
            var barObject = Child(parent, name);
            // Both sprites are wired while the bar is inactive, and the bar is reactivated before
            // it is returned.
            barObject.SetActive(false);
            var bar = barObject.AddComponent<LpClient.GUI.DoubleBarPanelClip>();
            bar.BarGraphic = Child(barObject, "Bar").AddComponent<UI2DSprite>();
            bar.SecondBarGraphic = Child(barObject, "SecondBar").AddComponent<UI2DSprite>();
            barObject.SetActive(true);
            return bar;
        }
    }
}
