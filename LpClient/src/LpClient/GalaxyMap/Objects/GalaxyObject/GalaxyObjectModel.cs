/*
 * Holds the state of one galaxy map object and forwards every change to the IGalaxyObjectView
 * passed to the constructor. Each data setter writes into one private NewGalaxyObjectCommon and
 * then calls the matching Update method on the view. Assigning a whole NewGalaxyObjectCommon
 * copies its six fields through those setters rather than keeping the object, so templates such as
 * LoadingData are not written to by this model. Derived flags combine Type, SubType and
 * coordinates. The owning alliance object is found through MapManager and compared with the own
 * player in ClientCache.
 */
using System;
using Common.Enum;
using Common.Logic;
using Common.Utils;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GameEvents;

namespace LpClient.GalaxyMap.Objects.GalaxyObject
{
    public class GalaxyObjectModel : IGalaxyObjectModel
    {
        /// <summary>
        /// Shared templates: the NewGalaxyObjectCommon setter copies fields out of them instead of
        /// storing them, so assigning one to a model leaves the template unchanged.
        /// </summary>
        public static readonly NewGalaxyObjectCommon BotsData = new NewGalaxyObjectCommon { Type = (byte)GalaxyObjectType.Bots, SubType = (byte)BotsObjectType.Bots };
        public static readonly NewGalaxyObjectCommon OverseerData = new NewGalaxyObjectCommon { Type = (byte)GalaxyObjectType.Bots, SubType = (byte)BotsObjectType.Overseer };
        public static readonly NewGalaxyObjectCommon LoadingData = new NewGalaxyObjectCommon { Type = (byte)GalaxyObjectType.None };
        public static readonly NewGalaxyObjectCommon AllianceSeedData = new NewGalaxyObjectCommon { Type = (byte)GalaxyObjectType.AllianceFreeSlot };
        public static readonly NewGalaxyObjectCommon EmptyData = new NewGalaxyObjectCommon { Type = (byte)GalaxyObjectType.Empty };

        /// <summary>
        /// Receives one Update call per changed value, so it must be non-null before any setter
        /// runs.
        /// </summary>
        private readonly IGalaxyObjectView _galaxyObjectView;

        /// <summary>
        /// Backing store for Type, SubType, Name, Level, TargetId and Custom. It stays null until
        /// Reset or the NewGalaxyObjectCommon setter runs, and reading those properties before then
        /// throws a NullReferenceException.
        /// </summary>
        private NewGalaxyObjectCommon _newGalaxyObjectCommon;
        private AllianceStationCommon _stationCommon;
        private RelicCommon _relicCommon;
        private AllianceMemberCommon _allianceMemberCommon;

        public GalaxyObjectModel(IGalaxyObjectView galaxyObject)
        {
            _galaxyObjectView = galaxyObject;
        }

        /// <summary>
        /// Returns the object to its loading look. The type fields come from LoadingData, and the
        /// three side records are cleared, each firing its own view update. Coordinates are zeroed
        /// with the alliance slot set to NonAllianceSlot, so IsPartOfAnAlliance becomes false and
        /// both alliance lookups return null.
        /// </summary>
        public void Reset()
        {
            NewGalaxyObjectCommon = LoadingData;
            StationCommon = null;
            RelicCommon = null;
            AllianceMemberCommon = null;
            SetCoordinateData(Guid.Empty, 0, 0, (byte)SpecialSlotType.NonAllianceSlot);
            IsEventDoneAndShouldBeShown = false;
        }

        public NewGalaxyObjectCommon NewGalaxyObjectCommon
        {
            get { return _newGalaxyObjectCommon; }
            // Creates the private instance on first use, then copies field by field through the
            // property setters. The view therefore gets UpdateType, UpdateSubType, UpdateName,
            // UpdateLevel, UpdateTargetId and UpdateCustom in that order. A null value throws when
            // its Type is read.
            set
            {
                if (_newGalaxyObjectCommon == null)
                    _newGalaxyObjectCommon = new NewGalaxyObjectCommon();

                Type = value.Type;
                SubType = value.SubType;
                Name = value.Name;
                Level = value.Level;
                TargetId = value.TargetId;
                Custom = value.Custom;
            }
        }

        public AllianceStationCommon StationCommon
        {
            get { return _stationCommon; }
            set
            {
                _stationCommon = value;
                _galaxyObjectView.UpdateStation();
            }
        }

        public RelicCommon RelicCommon
        {
            get { return _relicCommon; }
            set
            {
                _relicCommon = value;
                _galaxyObjectView.UpdateRelic();
            }
        }

        public AllianceMemberCommon AllianceMemberCommon
        {
            get { return _allianceMemberCommon; }
            set
            {
                _allianceMemberCommon = value;
                _galaxyObjectView.UpdateMemberCommon();
            }
        }

        public Guid TargetId
        {
            get { return _newGalaxyObjectCommon.TargetId; }
            set
            {
                _newGalaxyObjectCommon.TargetId = value;
                _galaxyObjectView.UpdateTargetId();
            }
        }

        public String Name
        {
            // Returns GetName's localized, cached name rather than the stored Name field, except
            // for Player and PlayerAlliance types, where GetName hands back the stored Name.
            get { return _newGalaxyObjectCommon.GetName(); }
            set
            {
                _newGalaxyObjectCommon.Name = value;
                _galaxyObjectView.UpdateName();
            }
        }

        public Byte Type
        {
            get { return _newGalaxyObjectCommon.Type; }
            set
            {
                _newGalaxyObjectCommon.Type = value;
                _galaxyObjectView.UpdateType();
            }
        }

        public Byte SubType
        {
            get { return _newGalaxyObjectCommon.SubType; }
            set
            {
                _newGalaxyObjectCommon.SubType = value;
                _galaxyObjectView.UpdateSubType();
            }
        }

        public Byte Custom
        {
            get { return _newGalaxyObjectCommon.Custom; }
            set
            {
                _newGalaxyObjectCommon.Custom = value;
                _galaxyObjectView.UpdateCustom();
            }
        }

        public Byte Level
        {
            get { return _newGalaxyObjectCommon.Level; }
            set
            {
                _newGalaxyObjectCommon.Level = value;
                _galaxyObjectView.UpdateLevel();
            }
        }

        /// <summary>
        /// All four values are written before a single UpdateCoordinate call, so the view reads a
        /// complete position. Assigning the auto-properties below directly does not notify the view
        /// at all.
        /// </summary>
        public void SetCoordinateData(Guid clusterId, Byte areaIndex, Byte slotIndex, Byte allianceSlotNumber)
        {
            ClusterId = clusterId;
            AreaIndex = areaIndex;
            SlotIndex = slotIndex;
            AllianceSlotNumber = allianceSlotNumber;

            _galaxyObjectView.UpdateCoordinate();
        }

        public Guid ClusterId{ get; set; }
        public Byte AreaIndex{ get; set; }
        public Byte SlotIndex{ get; set; }
        public Byte AllianceSlotNumber{ get; set; }

        public bool IsAllianceSun
        {
            get { return Type == (byte)GalaxyObjectType.AllianceStation && SubType == (byte)AllianceStationType.Sun; }
        }

        public bool IsOverflowRelic
        {
            // True only for a relic placed at the special overflow slot index rather than a normal
            // slot.
            get { return Type == (byte)GalaxyObjectType.Relic && SlotIndex == (byte)SpecialSlotType.OverflowRelicSlot; }
        }

        public bool IsPartOfAnAlliance
        {
            get { return AllianceSlotNumber != (byte)SpecialSlotType.NonAllianceSlot; }
        }

        public bool IsPartOfOwnAlliance
        {
            get
            {
                // The master alliance object's TargetId is compared with the own player's
                // AllianceId. A non-alliance slot has no master, so the result is false.
                IGalaxyObjectView master = GetMasterAllianceObject;
                return master != null && ClientCache.OwnPlayer.AllianceId == master.Data.TargetId;
            }
        }

        public bool IsOwnGalaxyObject
        {
            get { return TargetId == ClientCache.OwnPlayer.Id; }
        }

        public bool IsManageableByAllianceBuilder
        {
            // True for alliance stations other than the Sun, and for every relic.
            get { return (Type == (byte)GalaxyObjectType.AllianceStation && SubType != (byte)AllianceStationType.Sun)
                || Type == (byte)GalaxyObjectType.Relic; }
        }

        public IGalaxyObjectView GetMasterAllianceObject
        {
            get 
            {
                // Null for non-alliance slots. Otherwise the lookup uses only ClusterId and
                // AreaIndex; SlotIndex plays no part.
                return AllianceSlotNumber != (byte)SpecialSlotType.NonAllianceSlot ? MapManager.Instance.ObjectRepositoryExtension.GetAllianceObject(ClusterId, AreaIndex) : null; 
            }
        }

        public IGalaxyObjectView GetAllianceSunObject
        {
            get
            {
                return AllianceSlotNumber != (byte)SpecialSlotType.NonAllianceSlot ? MapManager.Instance.ObjectRepositoryExtension.GetAllianceSunObject(ClusterId, AreaIndex) : null; 
            }
        }

        public EventType GetEventType
        {
            // Non-event objects give EventType.None; for events the SubType byte is converted
            // through EventLogic.
            get { return Type == (byte)GalaxyObjectType.Event ? EventLogic.ConvertToEventType((EventSubType)SubType) : EventType.None; }
        }

        /// <summary>
        /// Cleared by Reset; nothing else in this class reads it.
        /// </summary>
        public bool IsEventDoneAndShouldBeShown { get; set; }
    }
}
