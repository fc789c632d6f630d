/*
 * A pooled orbit position that a galaxy object can occupy or snap into, drawing a ring and mask
 * sized to whatever object fills it or is dragged over it. Setting OccupyingObject hides all child
 * visuals and then redraws the graphic from the occupant's type, sub type and level, using the
 * shape shifter's size scale. A Rune occupant also gets the slot collider turned off.
 * DisplaySlotState previews a moving object the same way and also shows the free-slot indicator,
 * falling back to the occupant when passed null. Reset returns the slot to an empty, hidden,
 * unit-scale state and recycles any locked icon.
 */
using LpClient.Utility;
using LpClient.Utility.Generic;
using LpClient.Utility.Pooling;
using System;
using UnityEngine;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager;

namespace LpClient.GalaxyMap.Objects.Alliance
{
    public class OrbitSlot : PoolObject
    {
        /// <summary>
        /// Inclusive distance, in world units, that IsWithinSnap allows between a position and this
        /// slot's centre.
        /// </summary>
        public float SnapRadius = 0.7f;
        [SerializeField]
        private GalaxyObject.GalaxyObject _occupyingObject;

        public bool IsOccupied { get { return _occupyingObject != null; } }
        public GalaxyObject.GalaxyObject OccupyingObject
        {
            get { return _occupyingObject; }
            // The field is assigned before redrawing because SetUpSlotGraphics reads
            // OccupyingObject when it decides the Rune collider state.
            set
            {
                _occupyingObject = value;

                displaySlotState(_occupyingObject);

                // For a Rune occupant the collider stays off; clearing the occupant does not turn
                // it back on here.
                if (_occupyingObject != null && _occupyingObject.Data.Type == (int)GalaxyObjectType.Rune)
                {
                    ToggleSlotCollider(false);
                }
            }
        }

        public int GalaxySlotNumber;
        public Transform GraphicContainer;
        public Transform MaskObject;
        public Transform FreeSlotIndicator;
        public GameObject LockedSlotIconPrefab;
        /// <summary>
        /// Static, so every slot shares it; it is captured from the first slot to run Awake and
        /// becomes the name that RemoveLockedSlotIcon searches for.
        /// </summary>
        private static string _lockedSlotIconPrefabName;
        private BoxCollider2D _relicSlotCollider;

        override protected void Awake()
        {
            base.Awake();

            _relicSlotCollider = GetComponent<BoxCollider2D>();

            if (_lockedSlotIconPrefabName == null)
                _lockedSlotIconPrefabName = LockedSlotIconPrefab.name;
        }

        /// <summary>
        /// An occupied slot never accepts a snap, however close the position is.
        /// </summary>
        public bool IsWithinSnap(Vector2 pos)
        {
            if (OccupyingObject != null)
                return false;

            return (pos - (Vector2)CachedTransform.position).magnitude <= SnapRadius;
        }

        /// <summary>
        /// Previews the slot for an object being dragged; passing null shows the real occupant
        /// again.
        /// </summary>
        public void DisplaySlotState(GalaxyObject.GalaxyObject movingObject)
        {
            if (movingObject != null)
            {
                // Hides every child first, so visuals left over from an earlier preview don't
                // remain next to the new graphic.
                GameObjectUtils.SetStateAllChild(CachedTransform, false);
                displaySlotGraphic(movingObject);
                FreeSlotIndicator.gameObject.SetActive(true);
            }
            else
            {
                displaySlotState(OccupyingObject);
            }
        }

        /// <summary>
        /// Sizes the graphics before toggling them; with the defaults, the sizing uses Area, sub
        /// type 0 and level 0.
        /// </summary>
        public void ToggleSlotGraphics(bool isRingActive, bool isMaskActive,
            GalaxyObjectType type = GalaxyObjectType.Area,
            int subType = 0,
            int level = 0)
        {
            SetUpSlotGraphics(type, subType, level);

            MaskObject.gameObject.SetActive(isMaskActive);
            GraphicContainer.gameObject.SetActive(isRingActive);
        }

        /// <summary>
        /// Clears all child visuals, and redraws only when an occupier exists, so a null occupier
        /// leaves the slot fully hidden.
        /// </summary>
        private void displaySlotState(GalaxyObject.GalaxyObject occupier)
        {
            GameObjectUtils.SetStateAllChild(CachedTransform, false);
            if (occupier != null)
            {
                displaySlotGraphic(occupier);
            }
        }

        private void displaySlotGraphic(GalaxyObject.GalaxyObject obj)
        {
            // Also refreshes the object's target id each time its graphic is drawn here.
            ToggleSlotGraphics(true, true, (GalaxyObjectType)obj.Data.Type, obj.Data.SubType, obj.Data.Level);
            obj.UpdateTargetId();
        }

        private void SetUpSlotGraphics(GalaxyObjectType type, int subType, int level)
        {
            var shapeShifter = SingletonMonoBehaviourSimple<GalaxyObjectShapeShifter>.Instance.GetShapeShifter(type);
            var graphicsParams = shapeShifter.GetGraphicsParams(subType, level);

            // Update Object Sizes
            Vector3 scaleSlotOffset = Vector3.one * 1.08f;
            // scaleSlotOffset.x is 1.08, so a SizeScale of 2 gives both the ring and the mask a
            // uniform scale of 2.16.
            GraphicContainer.localScale = MaskObject.localScale = Vector3.one * graphicsParams.SizeScale * scaleSlotOffset.x;
            if (type == GalaxyObjectType.Rune)
            {
                // The collider is enabled only while the slot is empty.
                ToggleSlotCollider(OccupyingObject == null);
                // Stretches only the ring for runes: from 2.16 uniform it becomes 1.512, 4.536,
                // 1.512, while the mask keeps 2.16.
                GraphicContainer.localScale = new Vector3(GraphicContainer.localScale.x * 0.7f, GraphicContainer.localScale.y * 2.1f, GraphicContainer.localScale.z * 0.7f);
            }
        }

        public void ToggleSlotCollider(bool isActive)
        {
            _relicSlotCollider.enabled = isActive;
        }

        public void ToggleLockedSlotIcon(bool isLocked)
        {
            // Any existing icon is removed first, so repeated calls with true still leave a single
            // icon.
            RemoveLockedSlotIcon();
            if (isLocked)
            {
                Transform slotIcon = SingletonMonoBehaviourSimple<PrefabPoolManager>.Instance.Spawn(LockedSlotIconPrefab).transform;
                // Keep the original name after instantiation since it's used to find the clone.
                slotIcon.name = _lockedSlotIconPrefabName;
                slotIcon.SetParent(GraphicContainer, worldPositionStays: false);
            }
        }

        private void RemoveLockedSlotIcon()
        {
            // Transform.Find looks by name among direct children, which is why spawned icons are
            // renamed to the prefab name.
            Transform slotIcon = GraphicContainer.Find(_lockedSlotIconPrefabName);
            if (slotIcon != null)
            {
                SingletonMonoBehaviourSimple<PrefabPoolManager>.Instance.Recycle(slotIcon);
            }
        }

        override protected void Reset()
        {
            // Writes the field directly, skipping the setter's redraw and collider logic.
            _occupyingObject = null;

            FreeSlotIndicator.gameObject.SetActive(false);
            GraphicContainer.gameObject.SetActive(false);
            MaskObject.gameObject.SetActive(false);
            GraphicContainer.localScale = MaskObject.localScale = Vector3.one;
            CachedTransform.localScale = Vector3.one;

            ToggleSlotCollider(false);
            // Also recycles a locked icon left under the graphic container.
            ToggleLockedSlotIcon(false);
        }
    }
}
