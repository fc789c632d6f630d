/*
 * Periodically fetches building damage states for the event selected in the galaxy view and raises
 * `OnEventHealthUpdate` with each result. `StartRefresh` records the attack target and starts a
 * coroutine on the wrapped `MonoBehaviour`. The coroutine waits the configured interval between
 * rounds and only fetches while the recorded target is still the selected object and the game
 * object is active in the hierarchy.
 */
using CommonData.EntityCommons;
using LpClient.GameEvents;
using static LpClient.GameEvents.ClientCache;
using LpClient.Utility;
using LpClient.Utility.UnityDataClasses;
using System;
using System.Collections;
using Common.Constants;
using UnityEngine;

namespace LpClient.Event
{
    public class EventHealthRefresher : AbstractMonoBehaviourWrapper
    {
        /// <summary>
        /// Seconds between refreshes, read once from `SocialAttackDamageUpdateRate`.
        /// </summary>
        private readonly float _refreshInterval;

        public delegate void EventHealthRefresh(EventBuildingDamageStateCommon[] commons);

        private Guid _currentRefreshingTargetId;

        /// <summary>
        /// Starts with an empty handler, so raising it never hits a null delegate.
        /// </summary>
        public event EventHealthRefresh OnEventHealthUpdate = (a) => { };

        public EventHealthRefresher(MonoBehaviour monoBehaviour) : base(monoBehaviour)
        {
            _refreshInterval = Conf.Instance.NetworkConstant.SocialAttackDamageUpdateRate;
        }

        public void StartRefresh()
        {
            _currentRefreshingTargetId = ClientCache.AttackCache.TargetId;
            _monoBehaviour.StartCoroutine(RefreshHealthStateCoroutine());
        }

        /// <summary>
        /// `StopAllCoroutines` stops every coroutine running on the wrapped behaviour, not only
        /// this refresh loop.
        /// </summary>
        public void StopRefresh()
        {
            _monoBehaviour.StopAllCoroutines();
        }

        private IEnumerator RefreshHealthStateCoroutine()
        {
            while (true)
            {
                if (_currentRefreshingTargetId != ClientCache.CurrentSelectedNewGalaxyObjectCommon.TargetId)
                {
                    _monoBehaviour.StopCoroutine(RefreshHealthStateCoroutine());
                }
                else if (_monoBehaviour.gameObject.activeInHierarchy)
                {
                    // While the panel is inactive the loop keeps waiting but sends no requests.
                    RefreshHealthState();
                }

                yield return new WaitForSeconds(_refreshInterval);
            }
        }

        private void RefreshHealthState()
        {
            var targetId = ClientCache.CurrentSelectedNewGalaxyObjectCommon.TargetId;
            var dataCache = ClientCache.EventCache.GetEventDataCache(targetId);

            // Goes through the data cache so its `EventDamageStates` is updated as well. This
            // needs the cache's `InstanceId`, which throws when the event type is unknown.
            dataCache.GetBuildingDamageStates(eventDamageStates =>
            {
                OnEventHealthUpdate(eventDamageStates);
            });
        }
    }
}
