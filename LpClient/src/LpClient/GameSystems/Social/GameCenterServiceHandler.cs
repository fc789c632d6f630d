/*
 * Game Center version of the game-service flow. It authenticates the local player, fetches an
 * identity signature, and sends it with the device id to the server to link or load an account.
 * ConnectGameService either reuses the stored verification data or, if Game Center is not yet
 * initialized, starts authentication. A successful authentication leads to signature retrieval,
 * whose result is stored and sent. The server's reply goes to the base HandleGameServiceResult,
 * and each failure path ends processing through OnServiceInitializeEnd with isFailure true.
 */
using CommonData;
using CommonData.EntityCommons;
using Common.ClientRequests.Login;
using Common.Enum;
using LpClient.ClientLogic;
using LpClient.GameEvents;
using LpClient.GameEvents.Subscribers;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;
using System;
using LpClient.Network.PhotonEngine;
using CommonData.TypeEnums;

namespace LpClient.GameSystems.Social
{
    public class GameCenterServiceHandler : GameServiceHandler
    {
        public override PopupType LoadAccountPopupType
        {
            get { return PopupType.GameCenterLoad; }
        }

        /// <summary>
        /// Set once a signature is retrieved. Both the connect request and the load request reuse
        /// it.
        /// </summary>
        private GameCenterVerificationCommon _gameCenterVerificationCommon;

        public override void ConnectGameService()
        {
            base.ConnectGameService();

            if (GameCenterManager.IsInitialized)
            {
                if (_gameCenterVerificationCommon != null)
                {
                    TryConnectingGameCenterToAccount();
                }
                else
                {
                    // When Game Center is initialized but no verification data is stored, there is
                    // nothing to send, so processing ends as a failure.
                    OnServiceInitializeEnd(true, "Game center is initilized, but have a null verification common");
                }
            }
            else
            {
                // Removing the handler before adding it keeps repeated calls from stacking
                // duplicate handlers.
                GameCenterManager.OnAuthFinished -= OnAuthFinished;
                GameCenterManager.OnAuthFinished += OnAuthFinished;
                GameCenterManager.Init();
            }
        }

        private void OnAuthFinished(SA.Common.Models.Result res)
        {
            if (res.IsSucceeded)
            {
                if (GameCenterManager.IsPlayerAuthenticated)
                {
                    GameCenterManager.OnPlayerSignatureRetrieveResult -= OnPlayerSignatureRetrieveResult;
                    GameCenterManager.OnPlayerSignatureRetrieveResult += OnPlayerSignatureRetrieveResult;
                    GameCenterManager.RetrievePlayerSignature();
                }
                else
                {
                    OnServiceInitializeEnd(true, "Authenticated but not authenticated. Loading local account. Weird thing!!!");
                }
            }
            else
            {
                OnServiceInitializeEnd(true, "Game center authentication failed. Loading local account");
            }

            // Each handler unsubscribes itself after one result, so a later Init needs a fresh
            // subscription.
            GameCenterManager.OnAuthFinished -= OnAuthFinished;
        }

        private void OnPlayerSignatureRetrieveResult(GK_PlayerSignatureResult result)
        {
            if (result.IsSucceeded)
            {
                // The salt and signature arrive as bytes and are sent Base64-encoded.
                _gameCenterVerificationCommon = new GameCenterVerificationCommon(Device.GameCenterUserId, result.PublicKeyUrl, result.Timestamp,
                                    Convert.ToBase64String(result.Salt), Convert.ToBase64String(result.Signature));
                TryConnectingGameCenterToAccount();
            }
            else
            {
                OnServiceInitializeEnd(true, "Failed to retrieve player signature");
            }

            GameCenterManager.OnPlayerSignatureRetrieveResult -= OnPlayerSignatureRetrieveResult;
        }

        private void TryConnectingGameCenterToAccount()
        {
            MessageHandler.Instance.SendOperation(new ConnectGameCenterRequest(
                _gameCenterVerificationCommon,
                Device.UID,
                (resultCode, gameCenterStatus) =>
                {
                    // Only the status object is used; the result code is ignored.
                    HandleGameServiceResult(gameCenterStatus);
                },
                (e, s) => OnServiceInitializeEnd(true, "Failed to connect to game center")));
        }

        protected override void LoadExistingPlayerFromGameService()
        {
            // Called by the base class once the server reports another account already linked. It
            // relies on the verification data already being stored.
            MessageHandler.Instance.SendOperation(new LoadExistingAccountGameCenterRequest(
                _gameCenterVerificationCommon,
                Device.UID,
                (accountResult, resultCommon) =>
                {
                    HandleGameServiceLoadedExistingAccount(resultCommon);
                },
                (e, s) => OnServiceInitializeEnd(true, "Failed to load existing account from game center")));
        }
    }
}
