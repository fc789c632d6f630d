/*
 * Builds and maintains the orbit rings and snap slots drawn around an alliance sun. Orbit 0 holds
 * relics; its ring graphic is hidden and its locked relic slots are not created. Each outer orbit
 * gets a fixed number of slots, and odd orbits are rotated by half a slot spacing so neighbouring
 * rings are staggered. InitializeSlots rebuilds everything for a level, InitializeNextLevelRing
 * appends one preview orbit with locked slots and transparent ring renderers, and
 * DestroyNextLevelRing removes it again. _rings and _orbits are parallel lists indexed by orbit,
 * and placement queries check each orbit's occupants against per-type limits from the alliance
 * constants.
 */
using System;
using System.Collections.Generic;
using CommonData.TypeEnums;
using Common.Constants;
using Common.Logic;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GameEvents;
using LpClient.Utility.Generic;
using LpClient.Utility.Pooling;
using UnityEngine;

namespace LpClient.GalaxyMap.Objects.Alliance
{
    using System.Linq;
    using GalaxyObject = LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObject;

    public class AllianceSlotManager : MonoBehaviour
    {        
        public GameObject AllianceSlotPrefab;
        public GameObject[] AllianceRingPrefabs;
        public Transform RingContainer;
        
        private Material _initialRingMaterial;
        private Material _transparentRingMaterial;

        /// <summary>
        /// Read live from the alliance cache on each access, so placement checks follow the current
        /// alliance level even when the slots were built for _currentLevel.
        /// </summary>
        private int _allianceLevel { get{ return ClientCache.AllianceCache.OwnAllianceData.Alliance.Level; } }

        /// <summary>
        /// One slot list per orbit, with index 0 the relic orbit; kept in the same order as _rings.
        /// </summary>
        private readonly List<List<OrbitSlot>> _orbits = new List<List<OrbitSlot>>();

        private readonly List<OrbitRing> _rings = new List<OrbitRing>();

        /// <summary>
        /// Slot list of the preview orbit while a next-level ring is shown, also held as the last
        /// entry of _orbits; null otherwise.
        /// </summary>
        private List<OrbitSlot> _nextLevelSlots;

        /// <summary>
        /// Scales only the relic orbit radius; normal orbits use OrbitRadiuses unchanged.
        /// </summary>
        [SerializeField] private float _orbitRadiusRatio = 1;
        
        /// <summary>
        /// Level the current slots were built for. It starts at 0, so a first call with level 0 is
        /// caught by the empty _rings check instead.
        /// </summary>
        private int _currentLevel;

        private AllianceConstant AllianceConstant { get { return Conf.Instance.AllianceConstant; } }

        private const float RingSize = 10.4f;

        #region Init

        /// <summary>
        /// Rebuilds only when the level changed or nothing is built yet; otherwise the existing
        /// slots and their state are kept.
        /// </summary>
        public void InitializeSlots(int allianceLevel)
        {
            if (NeedInitialization(allianceLevel))
            {
                _currentLevel = allianceLevel;

                RecycleAllSlots();  //clear slots
                RecycleAllRings();  //clear rings
                
                // Each ring must be added to _rings before its slots are generated, because
                // GenerateSlot parents new slots under _rings[orbitIndex].
                for (var j = 0; j < AllianceOrbitCalculator.GetOrbitCount(allianceLevel); j++)
                {
                    var ring = PrefabPoolManager.Instance.SpawnType<OrbitRing>(AllianceRingPrefabs[j]);
                    ring.CachedTransform.SetParent(RingContainer, false);
                    ring.DisplaySize(RingSize);

                    ring.ToggleRingGraphics(true);
                    _rings.Add(ring);

                    if (j != 0)
                    {
                        // Even orbits start at angle 0 and odd ones at PI/MaxSlotsInNormalOrbit,
                        // which is half the spacing. With 8 slots, that is a 22.5° offset against
                        // a 45° spacing.
                        _orbits.Add(j%2 == 0 ?
                            GenerateSlotsInOrbit(j, AllianceOrbitCalculator.MaxSlotsInNormalOrbit, 0, AllianceConstant.OrbitRadiuses[j], 0) :
                            GenerateSlotsInOrbit(j, AllianceOrbitCalculator.MaxSlotsInNormalOrbit, 0, AllianceConstant.OrbitRadiuses[j], Mathf.PI / AllianceOrbitCalculator.MaxSlotsInNormalOrbit));
                    }
                    else // build relic orbit
                    {
                        // Locked relic slots are not created. For example, MaxRelic 6 with 4 relic
                        // slots at this level gives 2 locked and 4 generated, spread evenly around
                        // the orbit.
                        int lockedRelic = AllianceConstant.MaxRelic - AllianceConstant.RelicSlots[allianceLevel];
                        _orbits.Add(GenerateSlotsInOrbit(0, AllianceConstant.MaxRelic, lockedRelic, AllianceConstant.OrbitRadiuses[0] * _orbitRadiusRatio, 0));

                        // The relic orbit keeps its slots but hides its ring graphic.
                        ring.ToggleRingGraphics(false);

                        ShowAllRelicSlots();
                    }  

                }
            }
        }

        private bool NeedInitialization(int allianceLevel)
        {
            return _currentLevel != allianceLevel || _rings.Count == 0;
        }

        /// <summary>
        /// Appends the next level's orbit at index GetOrbitCount(level). That index lines up with
        /// the end of _rings only when InitializeSlots has built this same level. Does nothing at
        /// the maximum level.
        /// </summary>
        public void InitializeNextLevelRing(int allianceLevel)
        {
            if (!AllianceOrbitCalculator.IsMaxAllianceLevelReached(allianceLevel))
            {
                var orbitIndex = AllianceOrbitCalculator.GetOrbitCount(allianceLevel);
                var ring = PrefabPoolManager.Instance.SpawnType<OrbitRing>(AllianceRingPrefabs[orbitIndex]);
                ring.CachedTransform.SetParent(RingContainer, false);
                ring.DisplaySize(RingSize);

                ring.ToggleRingGraphics(true);
                _rings.Add(ring);

                _orbits.Add(orbitIndex%2 == 0 ?
                    GenerateSlotsInOrbit(orbitIndex, AllianceOrbitCalculator.MaxSlotsInNormalOrbit, 0, AllianceConstant.OrbitRadiuses[orbitIndex], 0) :
                    GenerateSlotsInOrbit(orbitIndex, AllianceOrbitCalculator.MaxSlotsInNormalOrbit, 0, AllianceConstant.OrbitRadiuses[orbitIndex], Mathf.PI / AllianceOrbitCalculator.MaxSlotsInNormalOrbit));

                // Kept separately so DestroyNextLevelRing can recycle exactly these slots and
                // remove this list from _orbits by reference.
                _nextLevelSlots = _orbits.Last();
                ShowNextLevelRingSlots();

                // Puts the own relic overflow object, if there is one, into its build-mode orbit
                // radius; DestroyNextLevelRing passes false to undo this.
                AdjustOverflowRelicOrbit(true);

                ChangeRingsTransparency(orbitIndex);
            }
        }

        /// <summary>
        /// Sets the sun's orbit-0 ring material to red. The change is made on a sharedMaterial, so
        /// every renderer using that material turns red. The material is cached as
        /// _initialRingMaterial for later restores.
        /// </summary>
        public void SetBotsAllianceColor()
        {
            var sunObject = transform.parent.GetComponent<GalaxyObject>();
            var ringRenderers = sunObject.GetRingRenderers(0);
            if (_initialRingMaterial == null)
            {
                _initialRingMaterial = ringRenderers[0].sharedMaterial;
            }
            _initialRingMaterial.color = Color.red;   
        }

        /// <summary>
        /// The first call caches the untouched shared material for RestoreRingMaterial and clones
        /// it once with alpha 0.2. That clone is then reused for every later ring.
        /// </summary>
        private void ChangeRingsTransparency(int orbitIndex)
        {
            var sunObject = transform.parent.GetComponent<GalaxyObject>();
            var ringRenderers = sunObject.GetRingRenderers(orbitIndex);
            if (_initialRingMaterial == null)
            {
                _initialRingMaterial = ringRenderers[0].sharedMaterial;
            }
            if (_transparentRingMaterial == null)
            {
                _transparentRingMaterial = new Material(_initialRingMaterial);
                var color = ringRenderers[0].sharedMaterial.color;
                color.a = 0.2f;
                _transparentRingMaterial.color = color;
            }

            foreach (var ringRenderer in ringRenderers)
            {
                ringRenderer.sharedMaterial = _transparentRingMaterial;
            }
        }

        /// <summary>
        /// Relies on _initialRingMaterial having been cached by ChangeRingsTransparency or
        /// SetBotsAllianceColor.
        /// </summary>
        private void RestoreRingMaterial(int orbitIndex)
        {
            var sunObject = transform.parent.GetComponent<GalaxyObject>();
            var ringRenderers = sunObject.GetRingRenderers(orbitIndex);

            foreach (var ringRenderer in ringRenderers)
            {
                ringRenderer.sharedMaterial = _initialRingMaterial;
            }
        }

        private void AdjustOverflowRelicOrbit(bool isInBuildMode)
        {
            var ownRelicOverflowObject = MapManager.Instance.ObjectRepositoryExtensionOwn.GetOwnRelicOverflowObject();
            if (ownRelicOverflowObject == null) 
                return;

            ownRelicOverflowObject.GetComponent<RelicOrbiter>().SetUpOrbitRadius(isInBuildMode);
        }

        private void ShowNextLevelRingSlots()
        {
            if (_nextLevelSlots == null)
                return;

            foreach (var slot in _nextLevelSlots)
            {
                slot.ToggleSlotGraphics(true, true, GalaxyObjectType.Station, 0, 0);
                slot.ToggleLockedSlotIcon(true);
                slot.ToggleSlotCollider(true);
            }
        }

        /// <summary>
        /// Undoes InitializeNextLevelRing. The preview ring is the last in _rings, so its index
        /// equals the orbit index used for the transparency swap.
        /// </summary>
        public void DestroyNextLevelRing()
        {
            // Does nothing when no preview ring has been added.
            if (_nextLevelSlots == null)
                return;

            var ring = _rings.Last();
            var ringIndex = _rings.IndexOf(ring);
            // Restored before recycling so the sun's renderers at that orbit do not keep the
            // transparent material.
            RestoreRingMaterial(ringIndex);
            PrefabPoolManager.Instance.Recycle(ring.gameObject);
            _rings.Remove(ring);

            for (int i = 0; i < _nextLevelSlots.Count; i++)
            {
                _nextLevelSlots[i].Recycle();
            }
            _orbits.Remove(_nextLevelSlots);
            _nextLevelSlots = null;

            AdjustOverflowRelicOrbit(false);
        }

        /// <summary>
        /// Maps a galaxy-wide slot number to an orbit and a position in it. Numbers below MaxRelic
        /// are relic slots, and later ones step through normal orbits MaxSlotsInNormalOrbit at a
        /// time. With MaxRelic 5 and 8 slots per orbit, slot 15 gives orbit (15-5)/8+1 = 2 and
        /// index 15-5-8 = 2. Returns null for orbits not built and for locked relic positions.
        /// </summary>
        public OrbitSlot GetSlotAt(int slotNumber)
        {
            int orbitIndex;
            int realIndex;

            if (slotNumber < AllianceConstant.MaxRelic)
            {
                orbitIndex = 0;
                realIndex = slotNumber;
            }
            else
            {
                orbitIndex = (slotNumber - AllianceConstant.MaxRelic)/AllianceOrbitCalculator.MaxSlotsInNormalOrbit + 1;
                realIndex = slotNumber - AllianceConstant.MaxRelic - AllianceOrbitCalculator.MaxSlotsInNormalOrbit*(orbitIndex - 1);
            }

            if (_orbits.Count <= orbitIndex)
                return null;
            if (_orbits[orbitIndex].Count <= realIndex)
                return null;
            return _orbits[orbitIndex][realIndex];
        }

        /// <summary>
        /// Scans from the relic orbit outward and returns the first slot whose snap area contains
        /// pos, which is not necessarily the nearest one.
        /// </summary>
        public OrbitSlot GetSlotCloseTo(Vector2 pos)
        {
            for (var orbitIndex = 0; orbitIndex < _orbits.Count; orbitIndex++)
            {
                var orbit = _orbits[orbitIndex];
                for (var slotIndex = 0; slotIndex < orbit.Count; slotIndex++)
                {
                    var slot = orbit[slotIndex];
                    if (slot.IsWithinSnap(pos))
                        return slot;
                }
            }
            return null;
        }

        /// <summary>
        /// Relic slots are shown with their free-slot indicator hidden. Requires _orbits[0] to
        /// exist.
        /// </summary>
        public void ShowAllRelicSlots()
        {
            for (var i = 0; i < _orbits[0].Count; i++)
            {
                var slot = _orbits[0][i];
                slot.ToggleSlotGraphics(true, true, GalaxyObjectType.Relic, 0, 0);
                slot.FreeSlotIndicator.gameObject.SetActive(false);
            }
        }
        #endregion Init

        /// <summary>
        /// Resets the display: relic slots are shown again, normal-orbit slots get
        /// DisplaySlotState(null), and any preview slots are locked again.
        /// </summary>
        public void ToggleAllSlots(bool state)
        {
            ShowAllRelicSlots();

            for (var i = 1; i < _orbits.Count; i++)
            {
                var orbit = _orbits[i];
                for (var j = 0; j < orbit.Count; j++)
                {
                    var slot = orbit[j];
                    slot.DisplaySlotState(null);
                }
            }

            ShowNextLevelRingSlots();
        }

        /// <summary>
        /// "Closest" means innermost. Orbits are tried from 1 outward up to the level's orbit
        /// count, so the preview orbit is never offered. Orbits already at their limit for the type
        /// are skipped, and the first free slot wins.
        /// </summary>
        public OrbitSlot GetClosestPotentialAllianceSlot(GalaxyObjectType type)
        {
            //Other type, not possible
            if (type == GalaxyObjectType.Player || type == GalaxyObjectType.Station)
            {
                for (var orbit = 1; orbit < AllianceOrbitCalculator.GetOrbitCount(_allianceLevel); orbit++)
                {
                    var list = _orbits[orbit];
                    if (!IsPotential(list, type))
                        continue;

                    for (var i = 0; i < list.Count; i++)
                    {
                        var slot = list[i];
                        if (!slot.IsOccupied)
                            return slot;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Players and stations fit only normal orbits within the current level that are below
        /// their type limit; relics fit only orbit 0; any other type is unsuitable.
        /// </summary>
        public bool IsSlotSuitable(GalaxyObjectType type, int galaxySlotNumber)
        {
            var orbitIndex = AllianceOrbitCalculator.GetOrbitIndex(galaxySlotNumber);

            switch (type)
            {
                case GalaxyObjectType.Player:
                case GalaxyObjectType.Station:
                    if (orbitIndex == 0 || orbitIndex >= AllianceOrbitCalculator.GetOrbitCount(_allianceLevel))
                        return false;
                    var list = _orbits[orbitIndex];
                    if (IsPotential(list, type))
                        return true;
                    break;
                case GalaxyObjectType.Relic:
                    return orbitIndex == 0;
            }

            return false;
        }

        /// <summary>
        /// Alliance suns are ignored. For players and stations, only orbits with room left for that
        /// type are highlighted; all relic orbit slots are highlighted without a limit check.
        /// </summary>
        public void ToggleDisplayPotentialSlot(bool state, GalaxyObject obj)
        {
            if (obj.Data.IsAllianceSun)
                return;

            switch ((GalaxyObjectType) obj.Data.Type)
            {
                case GalaxyObjectType.Player:
                case GalaxyObjectType.Station:
                    for (var orbit = 1; orbit < AllianceOrbitCalculator.GetOrbitCount(_allianceLevel); orbit++)
                    {
                        var list = _orbits[orbit];
                        var type = (GalaxyObjectType) obj.Data.Type;
                        if (IsPotential(list, type))
                        {
                            for (var i = 0; i < list.Count; i++)
                            {
                                var slot = list[i];
                                slot.DisplaySlotState(obj);
                            }
                        }
                    }
                    break;
                case GalaxyObjectType.Relic:
                {
                    var relicOrbitList = _orbits[0];

                    for (var i = 0; i < relicOrbitList.Count; i++)
                    {
                        var slot = relicOrbitList[i];
                        slot.DisplaySlotState(obj);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// An orbit accepts another object of the type while its count is below the limit. For
        /// example, a player limit of 2 with 2 players already there returns false. Types without a
        /// limit get 0, so they never qualify.
        /// </summary>
        private bool IsPotential(List<OrbitSlot> list, GalaxyObjectType type)
        {
            var limit = GetLimitOfType(list, type);

            var count = GetCountOfType(list, type);

            return count < limit;
        }

        private int GetCountOfType(List<OrbitSlot> list, GalaxyObjectType type)
        {
            return list.Count(slot => slot.IsOccupied && slot.OccupyingObject.Data.Type == (int)type);
        }

        private int GetLimitOfType(List<OrbitSlot> list, GalaxyObjectType type)
        {
            var limit = 0;
            switch (type)
            {
                case GalaxyObjectType.Player:
                    limit = AllianceConstant.MaxPlayerPerOrbit;
                    break;
                case GalaxyObjectType.Station:
                    limit = AllianceConstant.MaxStationPerOrbit;
                    break;
                case GalaxyObjectType.Relic:
                    limit = AllianceConstant.RelicSlots[_allianceLevel];
                    break;
            }
            return limit;
        }

        #region Orbit Management

        /// <summary>
        /// Spacing uses the usable count, so locked slots leave no gap. Global numbers for normal
        /// orbits start at MaxRelic + (orbitIndex-1)*(MaxStationPerOrbit+MaxPlayerPerOrbit). With
        /// zero usable slots the float division yields infinity, but the loop does not run and an
        /// empty list is returned.
        /// </summary>
        private List<OrbitSlot> GenerateSlotsInOrbit(int orbitIndex, int orbitSlotCount, int orbitSlotLocked, float orbitRadius, float offSetAngle)
        {
            var orbitSlotUsable = orbitSlotCount - orbitSlotLocked;

            var slotRadianInterval = 2 * Mathf.PI / orbitSlotUsable;

            var listSlot = new List<OrbitSlot>(orbitSlotUsable);

            for (var i = 0; i < orbitSlotUsable; i++)
            {
                var pos = new Vector2(orbitRadius * Mathf.Cos(i * slotRadianInterval + offSetAngle), orbitRadius * Mathf.Sin(i * slotRadianInterval + offSetAngle));
                // Slot positions are offset by this manager's local position.
                pos += (Vector2)transform.localPosition;

                var index = i;
                if (orbitIndex > 0)
                    index += AllianceConstant.MaxRelic + (orbitIndex - 1) * (AllianceConstant.MaxStationPerOrbit + AllianceConstant.MaxPlayerPerOrbit);

                var slot = GenerateSlot(pos, index, orbitIndex);
                listSlot.Add(slot);
            }

            return listSlot;
        }

        private OrbitSlot GenerateSlot(Vector2 pos, int index, int orbitIndex)
        {
            var instance = PrefabPoolManager.Instance.SpawnType<OrbitSlot>();
            instance.CachedTransform.localScale = Vector3.one*4;
            instance.CachedTransform.localPosition = (Vector3)pos;
            // With worldPositionStays false, the local position and scale set above are kept, now
            // relative to the ring.
            instance.CachedTransform.SetParent(_rings[orbitIndex].transform, false);
            instance.GalaxySlotNumber = index;

            return instance;
        }
        #endregion Orbit Management

        #region Object Recycle

        /// <summary>
        /// Returns every slot to the pool and empties _orbits; rings are recycled separately by
        /// RecycleAllRings.
        /// </summary>
        public void RecycleAllSlots()
        {
            if (_orbits == null) 
                return;

            for (var i = 0; i < _orbits.Count; i++)
            {
                for (var j = 0; j < _orbits[i].Count; j++)
                {
                    var slot = _orbits[i][j];
                    slot.Recycle();
                }
            }

            _orbits.Clear();
        }

        public void RecycleAllRings()
        {
            if (_rings == null) 
                return;

            for (var i = 0; i < _rings.Count; i++)
            {
                var ring = _rings[i];
                PrefabPoolManager.Instance.Recycle(ring.gameObject);
            }

            _rings.Clear();
        }

        #endregion Object Recycle

        /// <summary>
        /// An index out of range throws from the List indexer.
        /// </summary>
        public OrbitRing GetRing(int ringIndex)
        {
            return _rings[ringIndex];
        }

        public List<OrbitSlot> GetSlots(int ringIndex)
        {
            return _orbits[ringIndex];
        }

    }
}
