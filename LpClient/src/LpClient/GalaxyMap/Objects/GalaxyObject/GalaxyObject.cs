using Common;
using Common.Enum;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Objects.Alliance;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;
using LpClient.GameEvents;
using LpClient.Localization;
using LpClient.UIRevamped;
using LpClient.Utility;
using LpClient.Utility.Generic;
using LpClient.Utility.Pooling;
using System;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Objects.GalaxyObject.EventObject;
using LpClient.GalaxyMap.Objects.GalaxyObject.Module.BuildingProperties;
using LpClient.GalaxyMap.Objects.GalaxyObject.PlanetTarget;
using LpClient.GalaxyMap.Objects.Event;
using UnityEngine;

namespace LpClient.GalaxyMap.Objects.GalaxyObject
{
    /// <summary>
    /// Map view of one galaxy object; its look is handled by the shape chosen for its type in
    /// UpdateType.
    /// </summary>
    public class GalaxyObject : PoolObject, IGalaxyObjectView
    {
        public GameObject Graphics;
        public BoxCollider2D Collider;
        public SpriteRenderer SpriteRenderer;
        public SpriteColorFX.SpriteColorMasks3 SpriteColorMasks3;
        public Animator Animator;
        public GameObject HighlightGraphics;
        public GameObject IndicatorGraphics;

        public TextMesh NameText;
        public TextMesh NameTextShadow;
        public TextMesh LevelText;

        public GameObject LeaderSign;
        public SpriteRenderer RoleBadge;

        public GameObject InfoContainer;
        public GameObject UnderContruction;
        public AllianceSlotManager AllianceSlotManager;
        public EventSlotManager EventSlotManager;
        public Color CapturedColor;

        public Color FriendPlayerColor;
        public Color OwnPlayerColor;
        public GameObject OverriddenGraphics;
        public GameObject OverriddenIndicatorGraphics;

        [Header("Component Prefabs")]
        public GameObject EventTimerPrefab;

        public GameObject EventHealthBarPrefab;
        public MapBuildingProperties BuildingProperties;

        [Header("Planet Target")]
        public PlanetTargetAnimationController PlanetTargetController;

        [Header("Tracking")]
        public bool TrackingOn;

        public string ClusterId;
        public int AreaId;
        public int Slot;

        public string TargetId;

        private GalaxyObjectShape _shape;
        private RelicOrbiter _relicOrbiter;

        private IGalaxyObjectModel _data;

        public IGalaxyObjectModel Data
        {
            get
            {
                // Created on first read and reset, so Data is never null.
                if (_data == null)
                {
                    _data = new GalaxyObjectModel(this);
                    _data.Reset();
                }
                return _data;
            }
            set
            {
                _data = value;
            }
        }

        private const string DefaultObjectName = "GalaxyObject";

        /// <summary>
        /// The shape is reset while its reference is still held, then cleared; slots and rings from
        /// both managers are sent back to the pool.
        /// </summary>
        override protected void Reset()
        {
            if (_shape != null)
            {
                _shape.Reset(this);
                _shape = null;
            }

            Data.Reset();

            name = DefaultObjectName;
            AllianceSlotManager.RecycleAllRings();
            AllianceSlotManager.RecycleAllSlots();
            EventSlotManager.RecycleAllRings();
            EventSlotManager.RecycleAllSlots();
            PlanetTargetController.RecycleAnimation();

            // By now Data.Reset has set _shape again (its Type setter calls UpdateType), so this
            // acts on the shape of the loading type.
            RemoveOverriddenIndicator();

            if (_relicOrbiter != null)
            {
                Destroy(_relicOrbiter);
            }
        }

        public void AddOrbiterComponent(GalaxyObject center)
        {
            // A fresh orbiter is added on each call; Reset destroys only the one last kept.
            _relicOrbiter = CachedGameObject.AddComponent<RelicOrbiter>();
            _relicOrbiter.OrbitCenter = center;
            _relicOrbiter.OrbitingSpeed = 0.01f;
        }

        public void StartRelicOrbiting()
        {
            if (_relicOrbiter != null)
            {
                _relicOrbiter.StartOrbiting();
            }
        }

        public void ActivateIndicatorGraphic(Color indicatorColor)
        {
            if (IndicatorGraphics.activeSelf)
                return;

            // The own player's indicator is never shown while the player is in an alliance.
            if (Data.TargetId == ClientCache.OwnPlayer.Id && ClientCache.IsInAlliance)
                return;

            IndicatorGraphics.GetComponent<SpriteRenderer>().color = indicatorColor;
            IndicatorGraphics.SetActive(true);

            // This needs the shape, so UpdateType must have run before it.
            _shape.ActivateOverriddenIndicatorGraphics(this, indicatorColor);
        }

        public void DeActivateIndicatorGraphic()
        {
            if (!IndicatorGraphics.activeSelf)
                return;

            IndicatorGraphics.SetActive(false);
            _shape.DeactivateOverriddenIndicatorGraphics(this);
        }

        public void UpdateStation()
        {
            _shape.UpdateStation(this, Data.StationCommon);
        }

        public void UpdateRelic()
        {
            _shape.UpdateRelic(this, Data.RelicCommon);
        }

        public void UpdateMemberCommon()
        {
            _shape.UpdateMemberCommon(this, Data.AllianceMemberCommon);
        }

        public void UpdateName()
        {
            _shape.UpdateName(this, Data.Name);
        }

        public void UpdateType()
        {
            // The shape comes from the type, so UpdateType must run before every other Update call
            // that goes through _shape.
            _shape = SingletonMonoBehaviourSimple<GalaxyObjectShapeShifter>.Instance.GetShapeShifter((GalaxyObjectType)Data.Type);
            _shape.UpdateType(this, (GalaxyObjectType)Data.Type);
        }

        public void UpdateSubType()
        {
            _shape.UpdateSubType(this, Data.SubType);
        }

        public void UpdateLevel()
        {
            _shape.UpdateLevel(this, Data.Level);
        }

        public void UpdateCoordinate()
        {
            // Only this update allows a missing shape; it does nothing then.
            if (_shape == null)
            {
                return;
            }

            _shape.UpdateCoordinate(this, Data.ClusterId, Data.AreaIndex, Data.SlotIndex, Data.AllianceSlotNumber);
        }

        public void UpdateTargetId()
        {
            _shape.UpdateTargetId(this, Data.TargetId);
        }

        public void UpdateCustom()
        {
            _shape.UpdateCustom(this, Data.Custom);
        }

        public void ToggleHighlightActive(bool isActive)
        {
            HighlightGraphics.SetActive(isActive);
        }

        public void SetHighlightColor(Color color)
        {
            HighlightGraphics.GetComponent<SpriteRenderer>().color = color;
        }

        public MeshRenderer[] GetRingRenderers(int ringIndex)
        {
            var meshRenderers = new System.Collections.Generic.List<MeshRenderer>();

            // Renderers come from the master alliance object's slot manager; with no master object
            // the array is empty.
            var masterAllianceObject = Data.GetMasterAllianceObject as GalaxyObject;
            if (masterAllianceObject != null)
            {
                AllianceSlotManager asm = masterAllianceObject.AllianceSlotManager;

                OrbitRing ring = asm.GetRing(ringIndex);

                // The ring and each slot are expected to have a child named "default" that carries
                // a MeshRenderer.
                MeshRenderer mr = ring.RingGraphic.Find("default").GetComponent<MeshRenderer>();
                meshRenderers.Add(mr);

                var slots = asm.GetSlots(ringIndex);
                foreach (var slot in slots)
                {
                    MeshRenderer smr = slot.GraphicContainer.Find("default").GetComponent<MeshRenderer>();
                    meshRenderers.Add(smr);
                }
            }

            return meshRenderers.ToArray();
        }

        #region Event

        public EventTimerMapState EventTimerMapState { get; set; }

        /// <summary>
        /// Turning this on spawns a new timer without recycling one that is already there.
        /// </summary>
        public void ToggleEventTimer(bool isActive)
        {
            if (isActive)
            {
                EventTimerMapState = SingletonMonoBehaviourSimple<PrefabPoolManager>.Instance.SpawnType<EventTimerMapState>(EventTimerPrefab);
                EventTimerMapState.transform.parent = transform;
            }
            else
            {
                if (EventTimerMapState != null)
                {
                    EventTimerMapState.Recycle();
                    EventTimerMapState = null;
                }
            }
        }

        public EventHealthBar EventHealthBar{ get; set; }

        /// <summary>
        /// Like the timer, turning this on spawns a new bar even if one is already set.
        /// </summary>
        public void ToggleEventHealthBar(bool isActive)
        {
            if (isActive)
            {
                EventHealthBar = SingletonMonoBehaviourSimple<PrefabPoolManager>.Instance.SpawnType<EventHealthBar>(EventHealthBarPrefab);
                EventHealthBar.transform.parent = InfoContainer.transform;
            }
            else
            {
                if (EventHealthBar != null)
                {
                    EventHealthBar.Recycle();
                    EventHealthBar = null;
                }
            }
        }
        #endregion

        public void SetOwnColor()
        {
            NameText.color = OwnPlayerColor;
        }

        public void SetFriendColor()
        {
            NameText.color = FriendPlayerColor;
        }

        public void SetCapturedColor()
        {
            NameText.color = CapturedColor;
        }

        public void ToggleLeaderSign(bool isLeader)
        {
            LeaderSign.SetActive(isLeader);

            // The badge sprite is cleared only when the leader sign is turned off.
            if(!isLeader)
                RoleBadge.sprite = null;
        }

        public void RefreshButtonCanvas()
        {
            // The old canvas is removed before a new one is set up, so the object never holds two.
            _shape.RemoveWorldSpaceUiCanvas(this);
            _shape.SetUpWorldSpaceUiCanvas(this);
        }

        public void RemoveButtonCanvas()
        {
            _shape.RemoveWorldSpaceUiCanvas(this);
        }

        public void RemoveOverriddenIndicator()
        {
            _shape.RemoveOverriddenIndicator(this);
        }

        public void DisableGraphics()
        {
            _shape.DisableGraphics(this);
        }

        public void DisableNameAndLevel()
        {
            _shape.HideNameAndLevel(this);
        }
    }
}
