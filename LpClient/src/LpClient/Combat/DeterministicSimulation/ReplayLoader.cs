/*
 * Fetches a combat replay from the server and hands it to a caller-supplied callback. The
 * component registers itself as the static Instance in Awake. With IsDebug set, it also seeds the
 * client cache with a fixed attack before any load, so debug runs have an attack to work with.
 */
using CommonData;
using CommonData.EntityCommons;
using LpClient.GameEvents;
using LpClient.Network;
using LpClient.Network.PhotonEngine;
using System;
using UnityEngine;

namespace LpClient.Combat.DeterministicSimulation
{
    public class ReplayLoader : MonoBehaviour
    {
        public bool IsDebug;

        public delegate void LoadEvent(ReplayCommon replay);

        // ReSharper disable once MemberCanBePrivate.Global
        // ReSharper disable once UnusedMember.Global
        // ReSharper disable once ConvertToAutoProperty
        public event LoadEvent OnReplayLoaded = (replay => { });

        // ReSharper restore ConvertToAutoProperty
        // ReSharper restore UnusedMember.Global
        // ReSharper restore MemberCanBePrivate.Global

        public static ReplayLoader Instance { get; private set; }

        private void Awake()
        {
            // Each Awake overwrites Instance, so with several loaders in a scene the last one to
            // wake is the one used.
            Instance = this;

            if (IsDebug)
            {
                InitializeForDebug();
            }
        }

        public void InitializeForDebug()
        {
            ClientCache.LastAttackCommon = new AttackCommon()
            {
                AttackerId = new Guid("42e0b1be-8776-472a-9b39-ea3f5246307d"),
                BattleId = new Guid("e452fb4f-f0ea-4993-b332-57c69512ea3a")
            };
        }

        public void StartLoad(Guid targetPlayerId, Guid attackId, Action<ReplayCommon> callBack)
        {
            MessageHandler.Instance.SendOperation(new GetReplayRequest(targetPlayerId, attackId, (s, replay) =>
            {
                // The first argument of the response callback is ignored; only the replay is
                // forwarded.
                callBack(replay);
            }));
        }
    }
}
