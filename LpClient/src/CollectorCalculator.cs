/*
 * Computes resource amounts and timings for collector buildings from configuration tables and
 * timestamps, and moves resources between a collector and a player. GetCurrentAccumulated is the
 * core. Output grows at GetCollectingSpeed per hour since LastGatheredTimeStamp, is capped by the
 * level's capacity less CurrentAmount, and is paused while an upgrade is running. GetCurrentHold
 * adds the stored CurrentAmount on top of that. GetCollectableAmount limits the hold by the
 * player's free storage, whose maximum GetMaxPlayerStorage sums over buildings. Collect or Move
 * then rewrite CurrentAmount and LastGatheredTimeStamp, so later accumulation starts from the new
 * state.
 */
using System;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;

using Common.MathUtils;
using Common.Constants;

using CommonData.TypeEnums;


public class CollectorCalculator
{
    public CollectorCalculator() { }

    public static float GetCollectableAmount(IBuildingData collector, IPlayerData player, float MaxResourcePlayerStorage, DateTime utcNow)
    {
        float result = 0f;
        // Only the player's balance of the resource this collector produces counts toward the
        // storage limit.
        int currentHold = GetCurrentPlayerHold(collector, player);

        // Example with MaxResourcePlayerStorage 1000 and a player holding 950: a hold of 40 fits
        // and is returned whole, while a hold of 80 makes 1030, so only 50 is collectable; a
        // player already above the maximum gets 0.
        if (GetCurrentHold(collector, utcNow) + currentHold <= MaxResourcePlayerStorage)
        {
            result = GetCurrentHold(collector, utcNow);
        }
        else
        {
            result = Math.Max(MaxResourcePlayerStorage - currentHold, 0f);
        }

        return result;
    }

    public static int GetCurrentPlayerHold(IBuildingData collector, IPlayerData player)
    {
        // Non-collector building types fall through to 0, so for them the whole hold counts as
        // collectable up to the maximum.
        switch ((BuildingType)collector.Type)
        {
            case BuildingType.CreditCollector:
                return player.Credit;
            case BuildingType.PlasticCollector:
                return player.Plastic;
            case BuildingType.AlloyCollector:
                return player.Alloy;
            case BuildingType.ExoCollector:
                return player.Exo;
            default:
                return 0;
        }
    }

    public static float GetCurrentHold(IBuildingData collector, DateTime utcNow)
    {
        return GetCurrentAccumulated(collector, utcNow) + collector.CurrentAmount;
    }

    public static float GetCurrentAccumulated(IBuildingData collector, DateTime utcNow)
    {
        // Accumulation is measured from LastGatheredTimeStamp, which Collect and Move shift
        // forward or backward.
        var timeSinceLastGathered = utcNow - collector.LastGatheredTimeStamp;

        float limit = Conf.Instance.GetBuildingConstant((BuildingType)collector.Type).Capacity[collector.Level];
        // Room left is the level capacity minus what is already stored, so accumulated plus
        // CurrentAmount never exceeds the current level's capacity; a stored amount above capacity
        // leaves zero room.
        limit = Math.Max(limit - collector.CurrentAmount, 0f);

        float accumulated = 0;
        // When not upgrading, GetDoneUpgradeTime returns LastGatheredTimeStamp itself, so this
        // test holds only when an upgrade finishing after the last gather exists; time before that
        // completion is not counted.
        if (collector.LastGatheredTimeStamp < GetDoneUpgradeTime(collector))
        {
            if (utcNow < GetDoneUpgradeTime(collector))
            {
                timeSinceLastGathered = TimeSpan.FromSeconds(0);
            }
            else
            {
                timeSinceLastGathered = utcNow - GetDoneUpgradeTime(collector);
            }
        }

        // Example: a speed of 100 per hour and 1.5 hours elapsed give 150, cut down to the
        // remaining room if that is smaller.
        accumulated = Math.Min((float)(timeSinceLastGathered.TotalHours * GetCollectingSpeed(collector)), limit);
        return accumulated;
    }

    /// <summary>
    /// Get collecting efficiency from the radial range of the collector
    /// The closer the collector is to the asteroid belt, the more efficient it becomes.
    /// </summary>
    /// <returns>Efficiency between 50% and 100% (0.5 and 1)</returns>
    public static float GetCollectingEfficiency(float posX, float posY)
    {
        float maxRange = Conf.Instance.PlanetConstant.AsteroidRingRadius - Conf.Instance.PlanetConstant.CollectorBuffer;

        var magnitude = new CommonVector2(posX, posY).magnitude;
        // Example with maxRange 100: a magnitude of 30 gives 0.5 + 0.3 / 2 = 0.65, and any
        // magnitude at or beyond 100 gives 1.
        return 0.5f + CommonMathUtils.Clamp(magnitude / maxRange, 0f, 1f) / 2f;
    }

    public static float GetCollectingEfficiency(IBuildingData collector)
    {
        return GetCollectingEfficiency(collector.PositionX, collector.PositionY);
    }

    public static float GetCollectingSpeed(IBuildingData collector)
    {
        // The per-hour base rate for the building's level is scaled by its position-based
        // efficiency.
        float baseCollectingSpeedPerHour = Conf.Instance.GetBuildingConstant((BuildingType)collector.Type).CollectionRate[collector.Level];
        return baseCollectingSpeedPerHour * GetCollectingEfficiency(collector);
    }

    public static bool IsUpgrading(IBuildingData building, DateTime utcNow)
    {
        // Needs both the flag and a completion time still in the future; once that time has
        // passed, the flag alone yields false.
        if (building.IsUpgrading && GetDoneUpgradeTime(building) > utcNow)
        {
            return true;
        }
        return false;
    }

    public static DateTime GetDoneUpgradeTime(IBuildingData building)
    {
        if (building.IsUpgrading)
        {
            // The level index is clamped to the last UpgradeTime entry, so levels past the table's
            // end reuse the final duration; completion is counted in seconds from UpdateTimeStamp.
            var completionTime = TimeSpan.FromSeconds(
                Conf.Instance.GetBuildingConstant((BuildingType)building.Type).UpgradeTime[Math.Min(building.Level, Conf.Instance.GetBuildingConstant((BuildingType)building.Type).UpgradeTime.Length - 1)]);

            return building.UpdateTimeStamp + completionTime;
        }
        else
        {
            // Returning the last gather time makes the comparison in GetCurrentAccumulated see no
            // pending upgrade.
            return building.LastGatheredTimeStamp;
        }
    }

    public static ResourceGroupCommon GetMaxPlayerStorage(IBuildingData[] buildings)
    {
        // Starts at zero, so an empty array yields zero storage for every resource.
        ResourceGroupCommon result = new ResourceGroupCommon() { Credit = 0, Plastic = 0, Alloy = 0, Exo = 0 };
        foreach (var building in buildings)
        {
            switch ((BuildingType)building.Type)
            {
                case BuildingType.CreditStorage:
                    result.Credit += Conf.Instance.GetBuildingConstant((BuildingType)building.Type).Capacity[building.Level];
                    break;
                case BuildingType.PlasticStorage:
                    result.Plastic += Conf.Instance.GetBuildingConstant((BuildingType)building.Type).Capacity[building.Level];
                    break;
                case BuildingType.AlloyStorage:
                    result.Alloy += Conf.Instance.GetBuildingConstant((BuildingType)building.Type).Capacity[building.Level];
                    break;
                case BuildingType.ExoStorage:
                    result.Exo += Conf.Instance.GetBuildingConstant((BuildingType)building.Type).Capacity[building.Level];
                    break;
                case BuildingType.Warehouse:
                    // Warehouse and HQ raise all four resources at once by adding a whole resource
                    // group from their level tables.
                    result += (IResourceGroup)Conf.Instance.GetBuildingConstant((BuildingType)building.Type).VaultCapacity[building.Level];
                    break;
                case BuildingType.HQ:
                    result += (IResourceGroup)Conf.Instance.PlanetConstant.ResourceCapacity[building.Level];
                    break;
                default:
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// Estimates the time until the hold reaches capacity; while upgrading, the remaining upgrade
    /// time is added in front because accumulation is paused until completion, and the result is
    /// negative once the hold already exceeds that capacity.
    /// </summary>
    public static System.TimeSpan GetTimeLeftTillResourceCapacityIsReached(IBuildingData building, System.DateTime utcNow)
    {
        // On the assumption that if the building is upgrading, it will use the "next" level to determine how much the building can hold
        // in other words + 1
        var levelModifier = 0;
        // Level 0 is also read one table row ahead, just like a running upgrade.
        if (IsUpgrading(building, utcNow) || building.Level == 0) levelModifier = 1;

        float maxCapacity = Conf.Instance.GetBuildingConstant((BuildingType) building.Type).Capacity[building.Level + levelModifier];
        // Example: capacity 500, current hold 200 and this table rate of 100 per hour give 3
        // hours; this rate has no efficiency factor, unlike GetCollectingSpeed.
        float gatherSpeed = Conf.Instance.GetBuildingConstant((BuildingType) building.Type).CollectionRate[building.Level + levelModifier];

        // time left to resource capacity gets reached
        var currentTimeLeftTillCapacity = TimeSpan.FromHours((maxCapacity - GetCurrentHold(building, utcNow)) / gatherSpeed);
        
        // if its upgrading, update the timer with the upgradeTimer total
        if (IsUpgrading(building, utcNow)) return GetDoneUpgradeTime(building) - utcNow + currentTimeLeftTillCapacity;

        // else return the normal timer
        return currentTimeLeftTillCapacity;
    }

    /// <summary>
    /// Use this when a player collects the resource on a collector
    /// </summary>
    public static IBuildingData Collect(IBuildingData building, float collectable, DateTime utcNow)
    {
        var accumulated = GetCurrentAccumulated(building, utcNow);
        // Partial collection leaves CurrentAmount alone and moves the timestamp back so exactly
        // the uncollected part stays accumulated: with 30 accumulated, 10 collected and a speed of
        // 20 per hour, the timestamp becomes one hour before utcNow and 20 remains.
        if (collectable < accumulated)
        { // Only drain collectable, leaving some in the machine
            var hoursRemaining = TimeSpan.FromHours((accumulated - collectable) / GetCollectingSpeed(building));
            building.LastGatheredTimeStamp = (utcNow) - hoursRemaining;
        }
        else
        { // Drain all the resource from the building
            // Otherwise accumulation is folded into CurrentAmount minus what was taken, truncated
            // to a whole number and floored at zero, and the clock restarts at utcNow.
            building.CurrentAmount = Math.Max(0, (int)(accumulated + building.CurrentAmount - collectable));
            building.LastGatheredTimeStamp = utcNow;
        }
        
        return building;
    }

    /// <summary>
    /// Adds an externally computed amountAccumulated to CurrentAmount, capped at the current
    /// level's capacity, and resets LastGatheredTimeStamp so time before utcNow is not accumulated
    /// again; for example, capacity 500, 450 stored and 80 passed in leave 500.
    /// </summary>
    public static IBuildingData Move(IBuildingData building, DateTime utcNow, int amountAccumulated)
    {
        var accumulated = amountAccumulated;

        // Buildings internal resource storage
        var capacity = Conf.Instance.GetBuildingConstant((BuildingType)building.Type).Capacity[building.Level];
        
        // finalise the internal storage of the building
        building.CurrentAmount = Math.Min(capacity, accumulated + building.CurrentAmount);

        // where the cutoff point is for recalculating accumulation
        building.LastGatheredTimeStamp = utcNow;

        return building;
    }
}
