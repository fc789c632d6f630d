/*
 * Network smoke test that logs in with a fixed device id once the connection is established and
 * then sends a leave-alliance request. Update attaches RunTests to the engine's connection event
 * as soon as the engine instance exists. Each request's callback starts the next step, so the
 * steps run strictly one after another.
 */
using System;
using System.Collections;
using Common.NetworkCodes;
using CommonData.EntityCommons;
using LpClient.GameSystems;
using LpClient.Localization;
using LpClient.Network.PhotonEngine;
using LpClient.UIRevamped;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LpClient.Network.Tests
{
    public class NetworkTests : MonoBehaviour
    {
        /// <summary>
        /// Game object containing chat.
        /// </summary>
        public GameObject ChatContainer;

        /// <summary>
        /// Guards against attaching RunTests more than once, since Update runs every frame.
        /// </summary>
        private bool isSubscribed;
        #region Monobehaviour functions

        private void Start()
        {
            StartCoroutine(Subscribe());
        }

        private void Update()
        {
            // Polling in Update covers an engine created after this component starts. The handler
            // is never detached in the shown code.
            if (!isSubscribed && PhotonEngine.PhotonEngine.Instance != null)
            {
                PhotonEngine.PhotonEngine.Instance.OnConnectionEstablished += RunTests;
                isSubscribed = true;
            }
        }

        #endregion
        #region Testing

        public void RunTests()
        {
            // Logging in is the first step, and the chain continues in LoginWithDeviceIdAction
            // when the reply arrives.
            MessageHandler.Instance.SendOperation(new LoginWithDeviceIdRequest("00000000-0000-0000-0000-000000000000", LoginWithDeviceIdAction));
        }

        /// <summary>
        /// Waits until the network component subscribed to the network events before running tests.
        /// </summary>
        /// <returns>enumerator</returns>
        private IEnumerator Subscribe()
        {
            // The coroutine ends after the delay. The subscription to the connection event is made
            // in Update, not here.
            yield return new WaitForSeconds(3.0f);
        }

        private void LoginWithDeviceIdAction(short returnCode, string playerId)
        {
            // Runs whatever the login return code, so leave-alliance is sent even after a failed
            // login.
            MessageHandler.Instance.SendOperation(new LeaveAllianceRequest(GenericAction));
        }

        /// <summary>
        /// Receives the leave-alliance reply and ignores its return code, which ends the chain.
        /// </summary>
        private static void GenericAction(short returnCode)
        {
        }

        private static void GetMembersAction(short returnCode, AllianceMemberCommon[] memberCmmons)
        {
            foreach (AllianceMemberCommon member in memberCmmons)
            {
            }
        }

        private static void CreatePlayerAction(short returnCode)
        {
        }

        private static void GenericAction(short returnCode, object o)
        {
        }

        private static void CreateAllianceAction(short returnCode)
        {
        }

        private static void CreateAllianceBuildingAction(short returnCode)
        {
        }

        private static void CreatePlayerAction(CommonData.EntityCommons.PlayerCommon playerCommon)
        {
        }

        private static void GetBattleStatsAction(short success, AttackCommon[] battlestats)
        {
            foreach (AttackCommon battlestat in battlestats)
            {
            }
        }

        private static void CreateAllianceBuildingAction(bool success)
        {
        }

        private static void CreateBuildingAction(short returnCode)
        {
        }

        private static void GetUnitsAction(short returnCode, UnitCommon[] units)
        {
            foreach (UnitCommon unit in units)
            {
            }
        }

        private static void GetAllianceAction(short returnCode, AllianceCommon alliance)
        {
       
        }

        private static void GetPlayerAction(PlayerCommon playerCommon)
        {
        }

        private static void GetPlayersInSolarAction(bool success, PlayerCommon[] players)
        {
            for (int counter = 0; counter < players.Length; counter++)
            {
            }
        }

        private static void GetBuildingsAction(short code, BuildingCommon[] buildings)
        {
            for (int counter = 0; counter < buildings.Length; counter++)
            {
            }
        }

        private static void JoinAllianceAction(short success)
        {
        }

        private static void UpdateBuildingAction(short code)
        {
        }


        private static void UpdatePlayerAction(short c)
        {
        }

        private static void GatherResourcesAction(short c)
        {
        }
        #endregion
    }
}
