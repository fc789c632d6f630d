/*
 * Combat timing and limits for an attack. It holds the per-level attack cost, command renewal
 * times, deployment zone geometry and waypoint and target lifetimes. It also holds power boost
 * limits, attack and deployment durations, and the delay before fast forward appears.
 */
using System.Xml.Serialization;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class CombatConstant : ConfigBase
    {
        public CombatConstant()
        { }

        [XmlComment(Value = "Cost for initiating attack in credit. Depends on attacker player's level. ")]
        public int[] AttackCostForPlayerLevel { get; set; }

        /// <summary>
        /// Successful and failed commands renew after separate times, so the two waits can be tuned
        /// apart.
        /// </summary>
        public float CommandRenewTimeSeconds { get; set; }

        [XmlComment(Value = "Define the the zone where troop can be deployed outside the target planet.")]
        public float DeploymentCircleThickness { get; set; }

        /// <summary>
        /// The deployment ring starts this far beyond the asteroid ring and is
        /// DeploymentCircleThickness wide.
        /// </summary>
        [XmlComment(Value = "The distance between the asteroid ring to the deployment circle")]
        public float DistanceFromAsteroidToDeploymentCircle { get; set; }

        public float FailedCommandRenewTimeSeconds { get; set; }

        [XmlComment(Value = "How long failed waypoint is visible. Just visual")]
        public float FailedWaypointVisibleTimeSeconds { get; set; }

        public int MaxCommands { get; set; }
        public float MaxPowerBoostPercentage { get; set; }
        /// <summary>
        /// MaxPowerBoostPercentage caps the boost, and this value sets the share of destroyed
        /// buildings at which the full boost applies.
        /// </summary>
        public int PercentageOfBuildingsDestroyedForFullPowerBoost { get; set; }

        [XmlComment(Value = "Defines how long target set to a building is active")]
        public float TargetActiveTimeSeconds { get; set; }

        /// <summary>
        /// The active times decide how long an order holds, while the visible times only affect
        /// display.
        /// </summary>
        [XmlComment(Value = "Defines how long waypoint set is active")]
        public float WaypointActiveTimeSeconds { get; set; }

        public float ModifierPickUpTime { get; set; }

        public float WaypointRadius { get; set; }

        [XmlComment(Value = "Duration of the attack after deployment")]
        public int AttackTimeSeconds { get; set; }
        /// <summary>
        /// AttackTimeSeconds counts from deployment, so with 30 here and 180 there a full attack
        /// lasts 210 seconds.
        /// </summary>
        public int DeploymentTimeSeconds { get; set; }

        [XmlComment(Value = "How long waypoint is visible. Just visual")]
        public float WaypointVisibleTimeSeconds { get; set; }
        
        [XmlComment(Value = "The idle duration seconds, after passed the fast forward button will become visible")]
        public int FastForwardSeconds { get; set; }
    }
}
