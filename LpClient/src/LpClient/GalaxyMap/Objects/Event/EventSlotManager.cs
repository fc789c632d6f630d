/*
 * Builds the rings and slot layout for an event view: one pooled OrbitRing for each configured
 * orbit radius, each holding slots placed on a circle around this object's local position. Slots
 * are numbered in a single sequence across orbits, inner orbit first, and GetSlotAt maps a 1-based
 * number back through the same order. InitializeSlots rebuilds only when the max player count
 * changes or no rings exist, recycling old slots and then rings. Slot counts grow by two per
 * orbit, odd orbits are turned by half a step, and a sine test drops positions outside the wanted
 * shape.
 */
using System;
using System.Collections.Generic;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;
using LpClient.GalaxyMap.Objects.Alliance;
using Common.Constants;
using LpClient.Utility.Pooling;
using LpClient.GalaxyMap.Objects.GalaxyObject;

namespace LpClient.GalaxyMap.Objects.Event
{
    public class EventSlotManager : MonoBehaviour
    {
        /// <summary>
        /// Starts at 0; the first call still rebuilds because the ring list is empty.
        /// </summary>
        private int _currentMaxPlayerCount;
        private const float RingSize = 6.5f;

        public GameObject EventSlotPrefab;
        public GameObject[] EventRingPrefabs;
        public Transform RingContainer;

        private readonly List<List<OrbitSlot>> _orbits = new List<List<OrbitSlot>>();
        private readonly List<OrbitRing> _rings = new List<OrbitRing>();

        /// <summary>
        /// Its length sets the orbit count, and EventRingPrefabs is indexed by the same orbit
        /// index.
        /// </summary>
        private float[] OrbitRadiuses => Conf.Instance.EventConstant.OrbitRadiuses;

        /// <summary>
        /// Count before filtering: with a base of 5, orbits 0, 1 and 2 get 5, 7 and 9 positions.
        /// </summary>
        private int GetPortalPerOrbit(int orbitIndex)
        {
            return Conf.Instance.EventConstant.BasePortalsPerOrbit + (orbitIndex * 2);
        }

        public void InitializeSlots(int instanceMaxPlayerCount)
        {
            if (NeedInitialization(instanceMaxPlayerCount))
            {
                _currentMaxPlayerCount = instanceMaxPlayerCount;
                // Slots are parented under the ring objects, so they are returned to the pool
                // before the rings.
                RecycleAllSlots();
                RecycleAllRings();

                for (int i = 0; i < OrbitRadiuses.Length; i++)
                {
                    OrbitRing ring = SingletonMonoBehaviourSimple<PrefabPoolManager>.Instance.SpawnType<OrbitRing>(EventRingPrefabs[i]);
                    ring.CachedTransform.SetParent(RingContainer, worldPositionStays: false);
                    ring.DisplaySize(RingSize);
                    ring.ToggleRingGraphics(false);
                    // The ring must be in _rings before its slots are generated, because
                    // GenerateSlot parents each slot to _rings[orbitIndex].
                    _rings.Add(ring);

                    int portalPerOrbit = GetPortalPerOrbit(i);
                    // Mathf.PI / n is half of the 2π / n step, so odd orbits sit midway between
                    // the angles an unrotated orbit would use.
                    _orbits.Add(i % 2 == 0 ? GenerateSlotsInOrbit(i, portalPerOrbit, OrbitRadiuses[i], 0) :
                                             GenerateSlotsInOrbit(i, portalPerOrbit, OrbitRadiuses[i], Mathf.PI / portalPerOrbit));
                }
            }
        }

        private bool NeedInitialization(int instanceMaxPlayerCount)
        {
            return _currentMaxPlayerCount != instanceMaxPlayerCount || _rings.Count == 0;
        }

        public OrbitSlot GetSlotAt(int slotNumber)
        {
            // Converts the 1-based slot number to a 0-based index across all orbits.
            slotNumber--;
            int currOrbitIndex = 0;

            int slotIndexInOrbit = slotNumber;
            // Example: with orbits of 5 and 7 slots, number 8 becomes index 7, which is index 2 in
            // orbit 1.
            // Slots not built yet (no orbits) return null as well.
            while (currOrbitIndex < _orbits.Count && slotIndexInOrbit >= _orbits[currOrbitIndex].Count)
            {
                slotIndexInOrbit -= _orbits[currOrbitIndex].Count;
                ++currOrbitIndex;
            }

            // A number past the total slot count runs off the last orbit and returns null.
            if (_orbits.Count <= currOrbitIndex) return null;
            if (_orbits[currOrbitIndex].Count <= slotIndexInOrbit) return null;

            return _orbits[currOrbitIndex][slotIndexInOrbit];
        }

        private List<OrbitSlot> GenerateSlotsInOrbit(int orbitIndex, int orbitMaxSlotCount, float orbitRadius, float offSetAngle)
        {
            // Example: 8 positions give a step of π/4, i.e. 45 degrees.
            float delta_angle = (2 * Mathf.PI) / orbitMaxSlotCount;
            List<OrbitSlot> slots = new List<OrbitSlot>(orbitMaxSlotCount);
            int slotIterator = 0;

            for (int i = 0; i < orbitMaxSlotCount; ++i)
            {
                float cos = Mathf.Cos(i * delta_angle + offSetAngle);
                float sin = Mathf.Sin(i * delta_angle + offSetAngle);

                // Skipped positions do not advance slotIterator, so numbering stays contiguous
                // within the orbit.
                if (SlotDoesNotFitIntendedLayout(orbitIndex, sin))
                    continue;

                // Computed relative to this object's local position, then used as the slot's local
                // position under its ring.
                Vector2 pos = new Vector2(orbitRadius * cos, orbitRadius * sin) + (Vector2)transform.localPosition;
                // Numbering continues from the slot counts of all earlier orbits combined.
                int totalSlotIterator = slotIterator++;
                // Adds the slot counts of earlier orbits, which are already in _orbits; with
                // earlier orbits of 4 and 6 slots, the first slot here gets 10. This number is
                // 0-based, while GetSlotAt takes 1-based numbers.
                for (int k = 0; k < orbitIndex; k++)
                    totalSlotIterator += _orbits[k].Count;

                OrbitSlot slot = GenerateSlot(pos, totalSlotIterator, orbitIndex);
                slots.Add(slot);
            }

            return slots;
        }

        //This is hack code to make the slot layout match the intended shape
        private bool SlotDoesNotFitIntendedLayout(int orbitIndex, float sin)
        {
            // The cutoff drops by 0.05 per orbit (0.75 for orbit 0, 0.65 for orbit 2), trimming
            // positions near the top of each circle.
            if (sin > (0.75f - orbitIndex * 0.05f))
                return true;

            // The two innermost orbits also drop positions near the bottom, with a sine below
            // -0.8.
            if (sin < -0.8f && orbitIndex <= 1)
                return true;

            return false;
        }

        private OrbitSlot GenerateSlot(Vector2 pos, int index, int orbitIndex)
        {
            OrbitSlot slot = SingletonMonoBehaviourSimple<PrefabPoolManager>.Instance.SpawnType<OrbitSlot>();
            // Scale and position are set before parenting with worldPositionStays false, so they
            // stay local values relative to the ring.
            slot.CachedTransform.localScale = Vector3.one * 4.0f;
            slot.CachedTransform.localPosition = pos;
            slot.CachedTransform.SetParent(_rings[orbitIndex].transform, worldPositionStays: false);
            slot.GalaxySlotNumber = index;
            return slot;
        }

        public void RecycleAllSlots()
        {
            if (_orbits == null)
                return;

            for (int i = 0; i < _orbits.Count; i++)
            {
                for (int j = 0; j < _orbits[i].Count; j++)
                {
                    OrbitSlot slot = _orbits[i][j];
                    slot.Recycle();
                }
            }

            // Clearing the list also makes NeedInitialization's empty check depend only on _rings.
            _orbits.Clear();
        }

        public void RecycleAllRings()
        {
            if (_rings == null)
                return;

            for (int i = 0; i < _rings.Count; i++)
            {
                OrbitRing ring = _rings[i];
                SingletonMonoBehaviourSimple<PrefabPoolManager>.Instance.Recycle(ring.gameObject);
            }

            _rings.Clear();
        }
    }
}
