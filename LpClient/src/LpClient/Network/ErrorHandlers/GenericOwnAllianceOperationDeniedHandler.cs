/*
 * Gives own-alliance requests a denial reaction that resets map state and reloads the game. It
 * hides loading, leaves alliance build mode and forces a refresh of the player's area. It then
 * shows a popup whose accept button calls GameInitializer.ReloadGame. Other error kinds fall back
 * to DefaultErrorHandler.
 */
using System;
using Common.NetworkCodes;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.GameSystems;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;
using UnityEngine;

#region

#endregion

namespace LpClient.Network.ErrorHandlers
{
    public abstract class GenericOwnAllianceOperationDeniedHandler : DefaultErrorHandler
    {
        #region Constructors and destructor

        protected GenericOwnAllianceOperationDeniedHandler()
        {
        }

        #endregion

        #region Public and override methods

        #region DefaultErrorHandler

        protected override ErrorCode HandleOperationDenied(ErrorCode errorCode, int subErrorCode, string debugMessage)
        {
            if (GameStateManager.Instance.LoadingManager.IsShowingLoading())
            {
                GameStateManager.Instance.ToggleLoading(false);
            }
            // This cleanup runs before the popup appears, so it happens even if the accept button
            // is never pressed.
            MapAllianceBuildModeManager.Instance.UnregisterBuildMode();
            MapManager.Instance.AreaHandler.ForceAreaUpdate(ClientCache.OwnPlayer.ClusterId, ClientCache.OwnPlayer.AreaId);
            GenericPopupOneButton opup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(MessageSubCode, subErrorCode, GetSubErrorCodeType());
            opup.AcceptButton.onClick.Add(new EventDelegate(SingletonMonoBehaviourSimple<GameInitializer>.Instance.ReloadGame));
            return errorCode;
        }

        /// <summary>
        /// Returns null by default; subclasses override it to give the enum used to localize the
        /// sub error code.
        /// </summary>
        protected virtual Type GetSubErrorCodeType()
        {
            return null;
        }

        #endregion

        #endregion
    }
}
