using Common.ClientRequests.Login;
using Common.Enum;
using LpClient.Network.PhotonEngine;

namespace LpClient.GameSystems.Social
{
    /// <summary>
    /// Google Play path: with a signed-in Google Play account (its server auth code and player
    /// id), ask the server to link it to this device's account. This build carries no Google Play
    /// Games sign-in, so no account is ever signed in and processing ends at once with the local
    /// account in use.
    /// </summary>
    public class GooglePlayServiceHandler : GameServiceHandler
    {
        private string _authCode;
        private string _userId;

        public override PopupType LoadAccountPopupType
        {
            get { return PopupType.GooglePlayLoad; }
        }

        public override void ConnectGameService()
        {
            base.ConnectGameService();

            if (string.IsNullOrEmpty(_authCode) || string.IsNullOrEmpty(_userId))
            {
                OnServiceInitializeEnd(true, "Google Play is not signed in. Loading local account");
                return;
            }

            MessageHandler.Instance.SendOperation(new ConnectGooglePlayRequest(
                Device.UID,
                _authCode,
                _userId,
                (resultCode, gameServiceStatus) => HandleGameServiceResult(gameServiceStatus),
                (e, s) => OnServiceInitializeEnd(true, "Failed to connect to Google Play")));
        }

        protected override void LoadExistingPlayerFromGameService()
        {
            MessageHandler.Instance.SendOperation(new LoadExistingAccountGooglePlayRequest(
                _authCode,
                Device.UID,
                _userId,
                (accountResult, resultCommon) => HandleGameServiceLoadedExistingAccount(resultCommon),
                (e, s) => OnServiceInitializeEnd(true, "Failed to load existing account from Google Play")));
        }
    }
}
