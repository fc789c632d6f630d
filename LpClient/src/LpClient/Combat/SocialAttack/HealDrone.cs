/*
 * Shows one heal drone slot. Initialize works out an active window from the drone's sent time plus
 * configured delays and colors the sprite active. Update compares server time with that window,
 * and once past the end it raises OnHealDroneStopped with the slot index and colors the sprite
 * deactivated.
 */
using UnityEngine;

namespace LpClient.Combat.SocialAttack
{
    using System;
    using CommonData.EntityCommons;
    using LpClient.Network;

    public class HealDrone : MonoBehaviour
    {
        public event HealDroneEventHandler OnHealDroneStopped = (i) => { };

        public SpriteRenderer SpriteRenderer;

        public Color ActiveColor;
        public Color DeactivatedColor;

        private HealDroneCommon _healDrone;
        private DateTime _startTime;
        private DateTime _endTime;

        private bool _isSpawned;

        public int Index { get; private set; }

        void Awake()
        {
            SpriteRenderer.color = DeactivatedColor;
        }

        public void Initialize(HealDroneCommon healDrone, int index)
        {
            var conf = Common.Constants.Conf.Instance.AllianceRaidConstant;
            // With a start delay of 5 s and a heal length of 30 s, a drone sent at time t is
            // active from t+5 to t+35.
            _startTime = healDrone.SentTime.AddSeconds(conf.DroneStartDelaySeconds);
            _endTime = _startTime.AddSeconds(conf.DroneHealLengthSeconds);
            Index = index;
            SpriteRenderer.color = ActiveColor;
        }

        private void Update()
        {
            TrySpawn();
            TryDestroy();
        }

        private void TrySpawn()
        {
            if (_isSpawned)
                return;

            // Set once the start time is reached; only TrySpawn reads it.
            if (ServerTime.UtcNow >= _startTime)
            {
                _isSpawned = true;
            }
        }

        private void TryDestroy()
        {
            // Nothing stops this after the end time passes, so each Update raises the event again;
            // before Initialize, _endTime holds DateTime's minimum, so the check passes at once.
            if (ServerTime.UtcNow >= _endTime)
            {
                OnHealDroneStopped(Index);
                SpriteRenderer.color = DeactivatedColor;
            }
        }

        public delegate void HealDroneEventHandler(int i);
    }
}
