/*
 * Gives requests a denial reaction that returns the player to the galaxy map. It hides any loading
 * indicator and shows a popup localized with the subclass's sub error type. When the popup is
 * accepted, it refreshes the player's own area before switching state. Invalid and internal server
 * errors keep DefaultErrorHandler's generic popup.
 */
using System;
using Common.NetworkCodes;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;

namespace LpClient.Network.ErrorHandlers
{
    #region

    #endregion

    public abstract class ForceToGalaxyMapErrorHandler : DefaultErrorHandler
    {
        #region Constructors and destructor

        #endregion

        #region Public and override methods

        /// <summary>
        /// Subclasses name the enum used to localize the sub error code; a null result is passed
        /// straight to SpawnOneButtonPopup.
        /// </summary>
        protected abstract Type GetSubErrorType();

        #region DefaultErrorHandler

        protected override ErrorCode HandleOperationDenied(ErrorCode errorCode, int subErrorCode, string debugMessage)
        {
            if (GameStateManager.Instance.LoadingManager.IsShowingLoading())
            {
                GameStateManager.Instance.ToggleLoading(false);
            }
            GenericPopupOneButton popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(MessageSubCode, subErrorCode, GetSubErrorType());
            popup.AcceptButton.onClick.Add(new EventDelegate(() =>
            {
                MapManager.Instance.AreaHandler.ForceAreaUpdate(ClientCache.OwnPlayer.ClusterId, ClientCache.OwnPlayer.AreaId);
                GameStateManager.Instance.SwitchState(GameState.GameState.GalaxyMap, false);
            }));
            return errorCode;
        }

        #endregion

        #endregion
    }
}
