/*
 * Base flow for linking a device account to a platform game service. ConnectGameService raises
 * IsProcessing and OnServiceInitializeEnd lowers it. Subclasses send the requests and route the
 * server's reply to HandleGameServiceResult. When another account is already linked, test
 * environments ask the player through a popup unless a saved choice says to keep the local
 * account. Other environments load the linked account at once, and loading it reloads the game.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Enum;
using Common.Logic;
using LpClient.ClientLogic;
using LpClient.GameEvents;
using LpClient.GameEvents.Subscribers;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;
using System;

namespace LpClient.GameSystems.Social
{
    public abstract class GameServiceHandler
    {
        /// <summary>
        /// A persisted flag set by KeepLocalPlayer. Once it is true, the choice popup is no longer
        /// shown.
        /// </summary>
        private const string KeepExistingLocalAccountKey = "KeepUsingLocalAccountDespiteGCAccountExistence";

        public bool IsProcessing { get; protected set; }

        public abstract PopupType LoadAccountPopupType { get; }

        public virtual void ConnectGameService()
        {
            IsProcessing = true;
        }

        protected virtual void HandleGameServiceResult(ConnectGameCenterResultCommon gameServiceResult)
        {
            // Result values with no case here leave IsProcessing set.
            switch (gameServiceResult.GameCenterResult)
            {
                case GameCenterResult.ConnectedNow:
                    OnServiceInitializeEnd(false, "Game center is connected");
                    break;
                case GameCenterResult.AlreadyConnected:
                    OnServiceInitializeEnd(false, "This game service account is already connected");
                    break;
                case GameCenterResult.TooHighPlayerLevel:
                    OnServiceInitializeEnd(false, "Account level is already too high, not touching anything. Keep playing current account");
                    break;
                case GameCenterResult.OtherAccountConnected:
                    var isTest = EnvironmentLogic.IsTestEnviroment;
                    if (isTest) //only on test env these popup will be shown    
                    {
                        var keepExistingLocalAccount = PersistentData.LoadData<bool>(KeepExistingLocalAccountKey);
                        if (!keepExistingLocalAccount)
                        {
                            var popup = PopupSpawner.Instance.SpawnTwoButtonPopup(LoadAccountPopupType);
                            // Closing through the overlay is turned off, which leaves accept and
                            // cancel as the answers.
                            popup.IsClosingOverlayEnabled = false;
                            popup.AcceptButton.onClick.Add(new EventDelegate(LoadExistingPlayerFromGameService));
                            popup.CancelButton.onClick.Add(new EventDelegate(KeepLocalPlayer));
                        }
                        else
                        {
                            OnServiceInitializeEnd(false, "Player chose to keep local account, not prompting to load or keep anymore");
                        }
                    }
                    else
                    {
                        LoadExistingPlayerFromGameService();
                    }
                    break;
            }
        }

        protected void KeepLocalPlayer()
        {
            PersistentData.SaveData(KeepExistingLocalAccountKey, true);
            OnServiceInitializeEnd(false, "Not gonna ask to connect to existing GC account anymore. Keeping the current player");
        }

        protected void HandleGameServiceLoadedExistingAccount(LoadExistingAccountGameCenterResultCommon resultCommon)
        {
            ClientCache.IsPlayerCreated = true;
            ClientCache.IsPlayerFirstSession = false;
            // Uses the server-reported creation time, or the current server time when the result
            // is null, and stores it as a string under the creation-date key.
            var createTime = resultCommon != null ? resultCommon.AccountCreateTime : Network.ServerTime.UtcNow;
            PersistentData.SaveData(UserCreateConfirmSubscriber.PLAYER_CREATION_DATE_KEY, DateTimeToStringConverter.GetString(createTime));

            // IsProcessing is not cleared on this path before the reload.
            GameInitializer.Instance.ReloadGame();
        }

        protected abstract void LoadExistingPlayerFromGameService();

        protected void OnServiceInitializeEnd(bool isFailure, string message)
        {
            IsProcessing = false;
        }
    }
}
