/*
 * Lists the popup types that count as errors and offers an extension method to test a popup type
 * against that set.
 */
using System.Collections.Generic;
using Common.Enum;

namespace LpClient.UIRevamped
{
    public static class ErrorPopups
    {
        public static HashSet<PopupType> Errors = new HashSet<PopupType>
        {
            PopupType.Disconnected,
            PopupType.NoInternet,
            PopupType.UnableToConnectServer,
            PopupType.TimeOut,
            PopupType.NoLongerInAlliance,
            PopupType.ConcurrentEditLayout,
            PopupType.EventEnded,
            PopupType.CouldNotCreatePlayer,
            PopupType.CannotSellRaidedRelic,
            PopupType.UnAuthorizedAction,
            PopupType.NoInternetCheckConnection,
            PopupType.FullHardDisk,
            PopupType.UnableToFetchProducts,
            PopupType.PurchaseFailed,
        };

        /// <summary>
        /// Returns true only for types in Errors; any other type returns false.
        /// </summary>
        public static bool IsError(this PopupType type)
        {
            return Errors.Contains(type);
        }
    }
}
