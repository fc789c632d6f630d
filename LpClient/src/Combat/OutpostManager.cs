/*
 * Tracks the outposts among the combat buildings and answers spawn questions for them.
 * AddBuildings must come before Initialize, which sets each outpost's starting capture state from
 * saved health states matched by building id and raises OnOutpostInitiallyCaptued for those
 * already destroyed. Spawn checks ask each outpost in list order, and a position is adjusted by
 * the first captured outpost whose circle contains it.
 */
using System.Collections.Generic;
using System.Linq;
using CommonData.EntityCommons;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class OutpostManager
    {
        public delegate void OutpostManagerEvent(CombatBuilding building);

        /// <summary>
        /// Starts with an empty handler, so raising it with no subscribers does not throw.
        /// </summary>
        public event OutpostManagerEvent OnOutpostInitiallyCaptued = building => { };

        private readonly List<Outpost> _outposts = new List<Outpost>();

        public void AddBuildings(CombatBuilding[] buildings)
        {
            foreach (var building in buildings)
            {
                HandleBuildingInitiallyAdded(building);
            }
        }

        private void HandleBuildingInitiallyAdded(CombatBuilding building)
        {
            if (building is Outpost)
            {
                _outposts.Add(building as Outpost);
            }
        }

        public void Initialize(BuildingHealthStateCommon[] healthStates)
        {
            foreach (Outpost outpost in _outposts)
            {
                var healthState =
                    healthStates.FirstOrDefault(h => h.Id == outpost.BuildingModel.BuildingCommon.Id);
                if (healthState != null)
                {
                    // A destroyed outpost counts as captured from the start.
                    bool captured = healthState.IsDestroyed;
                    outpost.SetAsCaptured(captured);

                    if (captured)
                    {
                        OnOutpostInitiallyCaptued(outpost);
                    }
                }
                else
                {
                    // An outpost with no saved state starts uncaptured.
                    outpost.SetAsCaptured(false);
                }
            }
        }

        public FVector AdjustPosition(FVector worldPosition)
        {
            foreach (var outpost in _outposts)
            {
                if (outpost.CheckIfCanSpawn(worldPosition))
                {
                    return outpost.AdjustPosition(worldPosition);
                }
            }

            // No captured outpost covers the position, so it is returned unchanged.
            return worldPosition;
        }

        public bool CheckIfCanSpawnOnOutpost(FVector position)
        {
            bool result = false;
            foreach (var outpost in _outposts)
            {
                // The loop continues after a match; the answer is whether any outpost allows
                // spawning here.
                if (outpost.CheckIfCanSpawn(position))
                {
                    result = true;
                }
            }

            return result;
        }

        public void StopBlinking()
        {
            foreach (var outpost in _outposts)
            {
                outpost.StopBlinking();
            }
        }
    }
}
