/*
 * Plays feedback sounds for army commands. Once Initiailize subscribes to an ArmyControl, setting
 * a waypoint plays SetWaypoint on success or InvalidButton on failure, and setting a target plays
 * SetTarget.
 */
using Combat;
using Common.MathUtils.FixedPointMath;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Audio
{
    public class AttackSoundListener : MonoBehaviour 
    {
        public static AttackSoundListener Instance { get; private set; }

        void Awake()
        {
            // The most recently awakened instance becomes Instance.
            Instance = this;
        }

        /// <summary>
        /// A null control is ignored. Each call adds another subscription, so calling twice with
        /// the same control plays each sound twice.
        /// </summary>
        public void Initiailize(ArmyControl armyControl)
        {
            if (armyControl != null)
            {
                armyControl.OnWaypointSet += ArmyControlOnOnWaypointSet;
                armyControl.OnTargetSet += ArmyControlOnOnTargetSet;
            }
        }

        private void ArmyControlOnOnWaypointSet(bool success, FVector position, System.Guid waypointId)
        {
            // Sounds are skipped when no AudioManager instance exists.
            if (SingletonMonoBehaviourSimple<AudioManager>.Instance != null)
            {
                if (success)
                {
                    SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.SetWaypoint);
                }
                else
                {
                    SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.InvalidButton);
                }
            }
        }

        private void ArmyControlOnOnTargetSet(UnitShootTarget unitShootTarget)
        {
            if (SingletonMonoBehaviourSimple<AudioManager>.Instance != null)
            {
                SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.SetTarget);
            }
        }
    }
}
