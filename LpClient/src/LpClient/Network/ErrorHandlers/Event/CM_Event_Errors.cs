/*
 * Configures error handling for event requests. Most handlers only pick a shared policy:
 * NoReloadErrorHandler for status, join and participant requests, IgnoreErrorHandler for event and
 * loot reward fetches, and DefaultErrorHandler for invites. DoEventDamageErrorHandler reads the
 * sub error code of a denial to tell an already won event, which it reports as OkOutOfSync, from
 * an ended one, where a popup sends the player back to the galaxy map. The JoinAllianceEvent and
 * JoinFfaEvent handlers resolve their popup text through the SubErrorCode enum.
 */
using System;
using Common.Localization;
using Common.NetworkCodes;
using Common.NetworkCodes.RequestErrorCodes;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.Localization;
using LpClient.UIRevamped;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

#region

#endregion

namespace LpClient.Network.ErrorHandlers.Event
{
    public class DoEventDamageErrorHandler : DefaultErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.DoEventDamage; }
        }

        #endregion

        #endregion

        #region Public and override methods

        #region DefaultErrorHandler

        /// <summary>
        /// Only denials get sub code handling here; invalid and internal server errors still go to
        /// DefaultErrorHandler's generic popup.
        /// </summary>
        protected override ErrorCode HandleOperationDenied(ErrorCode errorCode, int subErrorCode, string debugMessage)
        {
            // The raw int is cast to EventErrorCode, and a value with no matching case reaches
            // default and throws ArgumentOutOfRangeException.
            switch ((EventErrorCode) subErrorCode)
            {
                case EventErrorCode.NotSpesified:
                    // With no specific reason the code is returned as is, and unlike the base
                    // handler no popup is shown and the loading indicator is left unchanged.
                    return errorCode;
                case EventErrorCode.EventWon:
                    // A won event is reported as OkOutOfSync instead of a denial and shows no
                    // popup; Handle passes this code straight back to its caller.
                    return ErrorCode.OkOutOfSync;
                case EventErrorCode.EventOver:
                    GenericPopupOneButton popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(MessageSubCode, subErrorCode, typeof (EventErrorCode));
                    // Closing through the overlay is disabled, which leaves the accept button,
                    // whose handler switches to the galaxy map.
                    popup.IsClosingOverlayEnabled = false;
                    popup.AcceptButton.onClick.Add(new EventDelegate(() => GameStateManager.Instance.SwitchState(GameState.GameState.GalaxyMap, false)));
                    return ErrorCode.OperationDenied;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion

        #endregion
    }

    public class GetAllianceEventStatusErrorHandler : NoReloadErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.GetAllianceEventStatus; }
        }

        #endregion

        #endregion
    }

    public class GetBigEventStatusErrorHandler : NoReloadErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.GetBigEventStatus; }
        }

        #endregion

        #endregion
    }

    public class GetEventErrorHandler : IgnoreErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.GetEvent; }
        }

        #endregion

        #endregion
    }

    public class GetEventLootShipRewardsErrorHandler : IgnoreErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.GetEventLootShipRewards; }
        }

        #endregion

        #endregion
    }

    public class GetFfaEventStatusErrorHandler : NoReloadErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.GetFfaEventStatus; }
        }

        #endregion

        #endregion
    }

    public class GetSharedEventParticipantsErrorHandler : NoReloadErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.GetSharedEventParticipants; }
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Inherits DefaultErrorHandler unchanged, so any failed invite shows the generic popup with
    /// InviteToEvent as the sub code.
    /// </summary>
    public class InviteToEventErrorHandler : DefaultErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.InviteToEvent; }
        }

        #endregion

        #endregion
    }

    public class JoinAllianceEventErrorHandler : NoReloadErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.JoinAllianceEvent; }
        }

        #endregion

        #endregion

        #region NoReloadErrorHandler

        /// <summary>
        /// Passing typeof(SubErrorCode) has the server localization resolve the sub error against
        /// that enum. Unlike the base GetMessage, there is no fallback to DefaultNoReloadResponse.
        /// </summary>
        protected override PopupContentLocalizationData GetMessage(ErrorCode errorCode, int subErrorCode)
        {
            return LocalizationManager.Instance.Server.GetReplyData(MessageSubCode, subErrorCode, typeof (SubErrorCode));
        }

        #endregion
    }

    public class JoinBigEventErrorHandler : NoReloadErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.JoinBigEvent; }
        }

        #endregion

        #endregion
    }

    public class JoinFfaEventErrorHandler : NoReloadErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.JoinFfaEvent; }
        }

        #endregion

        #endregion

        #region NoReloadErrorHandler

        /// <summary>
        /// Same lookup as JoinAllianceEventErrorHandler, keyed by JoinFfaEvent.
        /// </summary>
        protected override PopupContentLocalizationData GetMessage(ErrorCode errorCode, int subErrorCode)
        {
            return LocalizationManager.Instance.Server.GetReplyData(MessageSubCode, subErrorCode, typeof (SubErrorCode));
        }

        #endregion
    }
}
