/*
 * Manages the heal drones around one building during an alliance raid. Initialize sizes the
 * border, works out when the heal period ends and creates one drone per configured slot, so it has
 * to run before Add. Add gives an incoming drone record the lowest free slot, starts that drone
 * and shows the heal effect. A stopping drone frees its slot, and the last one to leave hides the
 * effect. CheckIfEnded has to be polled; once server time passes the heal end, it raises both end
 * events and destroys the group.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LpClient.Combat.SocialAttack
{
    using System;
    using CommonData.EntityCommons;
    using Common.Constants;
    using Network;

    public class HealDroneGroup : MonoBehaviour
    {
        public GameObject Border;
        public GameObject Effect;
        public Transform[] HealDronePositions;
        public GameObject HealDronePrefab;

        /// <summary>
        /// Maps a slot index to the drone record occupying it.
        /// </summary>
        private readonly Dictionary<int, HealDroneCommon> _activeDrones = new Dictionary<int, HealDroneCommon>();
        private HealDrone[] _healDrones;
        private Vector2 _size;
        private int _maxDronePerBuilding;
        private DateTime _healEndTime;

        public event HealDroneGroupEvent OnHealPeriodEnded = () => { };
        public event HealDroneGroupEvent OnDroneHealStarted = () => { };
        public event HealDroneGroupEvent OnDroneHealEnded = () => { };

        /// <summary>
        /// True while at least one slot is occupied.
        /// </summary>
        public bool IsActivelyHealing { get { return _activeDrones.Count > 0; } }

        public void Initialize(Vector2 size, DateTime healStarted)
        {
            _size = size;

            int healLenthSeconds = Conf.Instance.AllianceRaidConstant.HealLengthSeconds;
            _healEndTime = healStarted.AddSeconds(healLenthSeconds);

            Effect.SetActive(false);
            Border.SetActive(true);
            // Half the building width sets every axis, so a width of 4 gives a scale of 2.
            var borderScale = _size.x / 2;
            Border.transform.localScale = new Vector3(borderScale, borderScale, borderScale);

            _maxDronePerBuilding = Conf.Instance.AllianceRaidConstant.MaxDronesHealingBuilding;
            _healDrones = new HealDrone[_maxDronePerBuilding];

            for (int i = 0; i < _maxDronePerBuilding; i++)
            {
                HealDrone drone = InstantiateHealDrone(i);

                _healDrones[i] = drone;
            }
        }

        private HealDrone InstantiateHealDrone(int i)
        {
            var droneInstance = (GameObject)Instantiate(HealDronePrefab, transform.position, Quaternion.identity);

            // Set before parenting, so the drone lands at its slot's world position plus half the
            // building width along x.
            droneInstance.transform.localPosition = HealDronePositions[i].position + new Vector3(_size.x / 2, 0, 0);
            droneInstance.transform.parent = transform;

            HealDrone drone = droneInstance.GetComponent<HealDrone>();
            return drone;
        }

        public void Add(HealDroneCommon healDroneCommon)
        {
            // OnDroneHealStarted is raised only when the first drone arrives into an empty group.
            if (_activeDrones.Count == 0)
            {
                OnDroneHealStarted();
            }

            // When every slot is taken, the record is not stored, but the effect below is still
            // shown.
            for (int i = 0; i < Conf.Instance.AllianceRaidConstant.MaxDronesHealingBuilding; i++)
            {
                if ( ! _activeDrones.ContainsKey(i))
                {
                    _activeDrones.Add(i, healDroneCommon);
                    _healDrones[i].Initialize(healDroneCommon, i);
                    // The handler receives the index the drone was given, which is the key to
                    // free.
                    _healDrones[i].OnHealDroneStopped += (j) =>
                    {
                        _activeDrones.Remove(j);

                        if (_activeDrones.Count == 0)
                        {
                            Effect.SetActive(false);
                            OnDroneHealEnded();
                        }
                    };

                    // Only the lowest free slot is used.
                    break;
                }
            }
            
            Effect.SetActive(true);
            var effectScale = _size.x / 2;
            Effect.transform.localScale = new Vector3(effectScale, effectScale, effectScale);
        }

        public bool Contains(HealDroneCommon healDroneCommon)
        {
            if (_activeDrones != null)
                foreach (var drone in _activeDrones.Values)
                {
                    // Records match by player id alone, so a second drone from the same player
                    // counts as already present.
                    if (drone.PlayerId == healDroneCommon.PlayerId)
                    {
                        return true;
                    }
                }

            return false;
        }

        public void CheckIfEnded()
        {
            // Ends only once server time is strictly past the end time; the group destroys itself,
            // so callers must stop polling it.
            if (ServerTime.UtcNow > _healEndTime)
            {
                OnDroneHealEnded();
                OnHealPeriodEnded();
                Destroy(gameObject);
            }
        }

        public delegate void HealDroneGroupEvent();
    }
}
