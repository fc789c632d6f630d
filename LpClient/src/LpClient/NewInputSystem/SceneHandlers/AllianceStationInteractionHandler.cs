/*
 * Drives an alliance station or relic scene. ApplyRelation must run first: it stores the station
 * data and permissions, chooses the interaction object by the selected galaxy object type, and
 * sets up the UI, raid-ending handling and raid refreshing. Public actions then forward to that
 * interaction, with activate and deactivate behind a confirmation popup. Health refreshing runs
 * only while an ongoing raid that concerns the viewer exists, as decided in HandleRaidRefreshed.
 * All refreshing stops when the game leaves the Outside and View states, and refresh results and
 * global events arrive through listeners registered in Awake.
 */
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Enum;
using LpClient.AllianceStation;
using LpClient.AllianceStation.Access;
using LpClient.BuildingSystem.Building;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents;
using LpClient.GUI;
using LpClient.GUI.AllianceStationUI;
using LpClient.GUI.Toast;
using LpClient.UIRevamped;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.NewInputSystem.SceneHandlers
{
    public class AllianceStationInteractionHandler : BaseSceneBuildingHandler
    {
        /// <summary>
        /// Initialised to an empty delegate, so Attack can raise it with no subscribers.
        /// </summary>
        public event System.Action OnAttackStart = delegate { };

        public UIPlayerStationRelationManager UIHandler;
        public AllianceStationStateDisplay StateDisplay;
        public Transform StartRaidAnimation;
        public Transform DroneAmountContainer;

        /// <summary>
        /// Delay in seconds before the state reloads after a successful raid start.
        /// </summary>
        public float AnimationLength = 4.0f;

        protected CapabilityCollection Collection;
        
        public AllianceStationCommon StationCommon { get; private set; }

        /// <summary>
        /// Reads Collection, so ApplyRelation must have run; it is true only for the Internal
        /// alliance status.
        /// </summary>
        protected bool IsDefender
        {
            get { return Collection.PermissionData.AllianceStatus == AllianceState.Internal; }
        }

        [Header("Raid Timer")]
        public AllianceRaidTimer RaidTimer;
        /// <summary>
        /// Shown while a raid start waits for its reply; ApplyRelation hides it.
        /// </summary>
        public Transform OverlayDeactivate;

        /// <summary>
        /// Set by ApplyRelation. It stays null, or keeps its previous value, when the selected
        /// object is neither a station nor a relic, and the forwarding actions need it to be
        /// non-null.
        /// </summary>
        private IStationInteraction _stationInteraction;
        /// <summary>
        /// True from ApplyRelation until the first health refresh, so only that refresh is applied
        /// as initial.
        /// </summary>
        private bool _initializing;
        /// <summary>
        /// Notified once on attack start and then dropped.
        /// </summary>
        private ViewState.ViewRaidEndingHandlerBase _raidEndingHandler;

        protected StationHealthRefresher HealthRefresher;
        protected StationRaidRefresher RaidRefresher;

        private StationStateInfoController _stationStateInfoController;

        /// <summary>
        /// Expects a StationStateInfoView on the same GameObject.
        /// </summary>
        protected virtual void Awake()
        {
            var stationStateInfoView = GetComponent<StationStateInfoView>();
            _stationStateInfoController = new StationStateInfoController(stationStateInfoView);

            HealthRefresher = new StationHealthRefresher(this);
            RaidRefresher = new StationRaidRefresher(this);

            HealthRefresher.OnStationHealthRefresh += HandleStationBuildingHealthRefresh;

            Events.AddListener<GameStatePreSwitchEvent>(HandleGameStatePreSwitch);
            Events.AddListener<StationRaidRefreshedEvent>(HandleRaidRefreshed);
        }

        private void HandleGameStatePreSwitch(GameStatePreSwitchEvent e)
        {
            // Refreshing continues between Outside and View: Outside to View keeps it, but View to
            // any other state stops it.
            if (e.FromState == GameState.GameState.Outside || e.FromState == GameState.GameState.View)
            {
                if (e.ToState != GameState.GameState.Outside && e.ToState != GameState.GameState.View)
                {
                    StopRefreshing();
                }
            }
        }

        private void HandleStationBuildingHealthRefresh(BuildingHealthStateCommon[] commons)
        {
            // The flag is passed before it is cleared, so the first refresh after ApplyRelation is
            // applied with true and later ones with false.
            BuildingManager.instance.ApplyHealthStates(_initializing, commons);

            if (_initializing)
            {
                _initializing = false;
            }
        }

        public void HandleAttackStart()
        {
            // Clearing the field after the call makes a second attack start do nothing.
            if (_raidEndingHandler != null)
            {
                _raidEndingHandler.OnAttackStart();
            }
            _raidEndingHandler = null;
        }

        public void ApplyRelation(CapabilityCollection collection, AllianceStationCommon station)
        {
            // Hides the raid-start overlay before anything else is set up.
            OverlayDeactivate.SetState(false);
            _initializing = true;
            if (GameEvents.ClientCache.CurrentSelectedNewGalaxyObjectCommon.Type == (int)GalaxyObjectType.AllianceStation)
            {
                _stationInteraction = new AllianceStationInteraction(this);
            }
            else if (GameEvents.ClientCache.CurrentSelectedNewGalaxyObjectCommon.Type == (int)GalaxyObjectType.Relic)
            {
                _stationInteraction = new RelicInteraction(this);
            }
            StationCommon = station;
            Collection = collection;
            UIHandler.DisplayUI(collection);
            StateDisplay.DisplayState(station);
            RaidTimer.CheckTimer();
            if (_buildingManagement != null)
            {
                // Moving needs the final EditLayout permission, while the arrow shows whenever the
                // role alone grants it.
                _buildingManagement.AllowMove = Collection.GetFinalPermission(Permission.EditLayout);
                _buildingManagement.ShowMovableArrow = PermissionMap.HasPermission(Permission.EditLayout,
                                                                                                Collection.PermissionData.RoleStatus);
            }
            // Raid tracking is set up only for an inactive or pending station viewed by an
            // alliance member; a NonAlliance viewer skips it.
            if (Collection.PermissionData.StationStateStatus == StationState.NotActive ||
                Collection.PermissionData.StationStateStatus == StationState.PendingActivate)
            {
                if (Collection.PermissionData.AllianceStatus != AllianceState.NonAlliance)
                {
                    if (Collection.PermissionData.AllianceStatus == AllianceState.Internal)
                    {
                        // Internal viewers get a defender handler over all station defence raids.
                        // Others get an attacker handler for their first own attack raid, or none
                        // if they have no such raid.
                        _raidEndingHandler = new ViewState.ViewDefenderRaidEndingHandler(StationCommon.Id, Collection.Data.StationDefRaids, RaidRefresher, HealthRefresher);
                    }
                    else
                    {
                        if (Collection.Data.OwnAttackRaids != null)
                        {


                            var raid = Collection.Data.OwnAttackRaids.FirstOrDefault();
                            if (raid != null)
                            {
                                _raidEndingHandler = new ViewState.ViewAttackerRaidEndingHandler(StationCommon.Id, raid, RaidRefresher, HealthRefresher);
                            }
                        }
                    }
                    // Evaluates the known raids once before periodic refreshing starts.
                    HandleRaidRefreshed(true, collection.Data.StationDefRaids);
                    StartRefreshingRaids();
                }
            }
            _stationStateInfoController.SetState(Collection.PermissionData.StationStateStatus, Collection.PermissionData.AllianceStatus, StationCommon);
            // Drone amounts are shown to defenders only.
            DroneAmountContainer.SetState(IsDefender);
        }

        public virtual void StartHeal()
        {
            _stationInteraction.StartHeal();
        }

        public virtual void Heal()
        {
            _stationInteraction.Heal();
        }

        public virtual void DeactivateStation()
        {
            // The interaction is called only from the accept button of the confirmation popup.
            var ui = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnTwoButtonPopup(PopupType.StationDeactivateConfirm);
            ui.AcceptButton.onClick.Add(new EventDelegate(() =>
            {
                _stationInteraction.DeactivateStation();
            }));
        }

        public virtual void ActivateStation()
        {
            var ui = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnTwoButtonPopup(PopupType.StationActivateConfirm);
            ui.AcceptButton.onClick.Add(new EventDelegate(() =>
            {
                _stationInteraction.ActivateStation();
            }));
        }

        public virtual void ShowCannotDeactivate()
        {
            SingletonMonoBehaviourSimple<Toaster>.Instance.CreateNotificationToast(ToastType.CannotDeactivateMultipleStations);
        }

        public virtual void StartRaid()
        {
            _stationInteraction.StartRaid();
        }

        public virtual void Attack()
        {
            OnAttackStart();
        }

        public virtual void ViewStationRaidProgress(System.Action<bool, AllianceRaidCommon[]> callBack)
        {
            _stationInteraction.ViewStationRaidProgress(callBack);
        }

        public void RefreshStationBuildingHealths()
        {
            HealthRefresher.RefreshHeals();
            HealthRefresher.RefreshHealthStates();
        }

        protected virtual void StartRefreshingRaids()
        {
            // Each periodic result is evaluated as a non-initial refresh.
            RaidRefresher.StartRefresh(StationCommon, raids =>
            {
                HandleRaidRefreshed(false, raids);
            });
        }

        protected virtual void StopRefreshing()
        {
            if (RaidRefresher != null)
            {
                RaidRefresher.StopRefresh();
            }
            if (HealthRefresher != null)
            {
                HealthRefresher.StopRefresh();
            }
        }

        void HandleRaidRefreshed(StationRaidRefreshedEvent e)
        {
            HandleRaidRefreshed(false, e.Raids);
        }

        public virtual void HandleRaidRefreshed(bool isInitializing, AllianceRaidCommon[] allianceRaidCommons)
        {
            bool hasOngoingDefenderRaid = false;

            // A raid counts if it targets this station, is not completed, and either the viewer
            // defends or the raid's attacker is the viewer's own alliance. For example, an outside
            // viewer ignores a raid by a third alliance.
            foreach (var allianceRaidCommon in allianceRaidCommons)
            {
                if (allianceRaidCommon.TargetId == StationCommon.Id && !allianceRaidCommon.IsCompleted)
                {
                    if (IsDefender ||
                        allianceRaidCommon.AttackerAllianceId == GameEvents.ClientCache.AllianceCache.OwnAllianceData.AllianceId)
                    {
                        hasOngoingDefenderRaid = true;
                    }
                }
            }
            if (hasOngoingDefenderRaid)
            {
                // Health refreshing starts with the defender flag while such a raid exists, and
                // stops otherwise.
                HealthRefresher.StartRefresh(StationCommon, IsDefender);
            }
            else
            {
                HealthRefresher.StopRefresh();
            }
        }
    }
}
