/*
 * Timing and cost settings for alliance raids and attacks. These include the attack cooldown,
 * drone healing timing, the outpost spawn area, raid length, warp gate charge time and alliance
 * credit costs. Most values are scalars in seconds or credits. DroneHealPerSecond and
 * StartAttackCost are arrays whose entry depends on a level, as their attribute texts describe.
 */
using System.Xml.Serialization;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class AllianceRaidConstant : ConfigBase
    {
        public AllianceRaidConstant()
        { }

        [XmlComment(Value = "How many seconds from alliance attack end have to pass before new alliance attack can be started")]
        public int AttackCoolDownSeconds { get; set; }

        [XmlComment(Value = "DEPRECATED: See DroneConstant. Time that it takes to build a drone from player drone building.")]
        public int DroneBuildTimeSeconds { get; set; }

        /// <summary>
        /// Drone heal length is a separate value from HealLengthSeconds, which bounds the window
        /// for sending healing drones.
        /// </summary>
        public int DroneHealLengthSeconds { get; set; }

        [XmlComment(Value = "How much drone heals per second. Depends on the drone building level.")]
        public int[] DroneHealPerSecond { get; set; }

        public int DroneStartDelaySeconds { get; set; }

        public int MaxDronesHealingBuilding { get; set; }

        [XmlComment(Value = "The duration of the timespan where healing drones can be sent")]
        public int HealLengthSeconds { get; set; }

        /// <summary>
        /// Distance and thickness are two independent floats for the outpost spawn area; this type
        /// does not relate them to each other.
        /// </summary>
        public float OutpostSpawnAreaDistance { get; set; }

        public float OutpostSpawnAreaThickness { get; set; }

        [XmlComment(Value = "Cost for initiating alliance raid in alliance credits")]
        public int RaidCost { get; set; }

        [XmlComment(Value = "Defines how long does warp gate needs to charge for next raid after the last raid has been completed. Warp gate does not charge while it is in broken or deactivated state.")]
        public int WarpGateChargeTimeSeconds { get; set; }

        /// <summary>
        /// Together with WarpGateChargeTimeSeconds this spaces raids, since charging begins after a
        /// raid completes; with 600 and 3600, the next raid can start 4200 seconds after the
        /// previous one began if the gate is never broken or deactivated.
        /// </summary>
        public int RaidLengthSeconds { get; set; }

        [XmlComment(Value = "Cost for starting an alliance attack in alliance credits. Cost depends on the attacking player's level.")]
        public int[] StartAttackCost { get; set; }

        [XmlComment(Value = "Start heal cost in alliance credit")]
        public int StartHealCost { get; set; }

    }
}
