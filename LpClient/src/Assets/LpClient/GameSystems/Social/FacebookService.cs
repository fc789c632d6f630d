/*
 * Links the player's account to Facebook. TryLogInFacebook opens the SDK login, and
 * ConnectFacebook sends the current access token to the server. A persisted flag records whether
 * the account is linked. ProcessFacebook re-sends the token when that flag is set and, depending
 * on the reply's sub-error, either re-links through ResetFacebookToken or drops the flag.
 * ResetFacebookToken clears the linked flag, raises an in-progress flag, logs in if needed and
 * then connects, and each of its exits lowers the in-progress flag again.
 */
using System;
using System.Collections.Generic;
using Combat.Network.Requests.Login;
using Common.NetworkCodes;
using Facebook.Unity;
using LpClient.GameSystems;
using LpClient.Network.PhotonEngine;
using LpClient.Utility.Generic;

namespace Assets.LpClient.GameSystems.Social
{
    public class FacebookService
    {
        public static void TryLogInFacebook(FacebookDelegate<ILoginResult> callback = null)
        {
            // The flag is raised before the SDK call and lowered inside the SDK's result callback,
            // before the caller's callback runs, so it covers only the time the login flow is
            // open.
            PhotonEngine.Instance.HandlingExternalService = true;
            FB.LogInWithReadPermissions(new List<string> { "public_profile, email, user_friends" }, x =>
            {
                PhotonEngine.Instance.HandlingExternalService = false;
                if (callback != null)
                {
                    callback(x);
                }
            });
        }

        public static void ConnectFacebook(Action<short, bool> callBack, Action<ErrorCode, byte> reverseCallBack)
        {
            // With no current access token an empty string is sent, so the request still goes out.
            string tokenString = AccessToken.CurrentAccessToken == null
                ? string.Empty
                : AccessToken.CurrentAccessToken.TokenString;
            MessageHandler.Instance.SendOperation(new ConnectFacebookRequest(tokenString, callBack, reverseCallBack));
        }

        public static bool IsLoggedIn()
        {
            return FB.IsLoggedIn;
        }

        public static bool CheckIsFacebookConnected()
        {
            return PersistentData.LoadData<bool>(AccountSettingManager.ACCOUNT_FACEBOOK_CONNECTION_KEY);
        }

        public void ProcessFacebook()
        {
            if (CheckIsFacebookConnected())
            {
                // if return error code is 0 (Success), we don't care view result data from server anymore
                ConnectFacebook((fbLoginResult, connectSuccess) =>
                {
                }, (fbLoginResult, fbSubError) =>
                {
                    // Only failures are acted on. Sub-error 9 re-links without a login dialog, so
                    // if the SDK is logged in the token is sent again, and if not the account just
                    // stays marked unlinked.
                    if (fbLoginResult != ErrorCode.Success)
                    {
                        if (fbSubError == 9) //external token expired
                        {
                            ResetFacebookToken(false);
                        }
                        else if (fbSubError == 11 || fbSubError == 10)    // Facebook Already Connected To Another Account
                        {
                            // case that we have multiple accounts which connected same facebook account -> disconnect this
                            PersistentData.SaveData(AccountSettingManager.ACCOUNT_FACEBOOK_CONNECTION_KEY, false);
                        }
                    }
                });
            }
        }

        public void ResetFacebookToken(bool allowLoginDialog)
        {
            // The linked flag is cleared first, so it reads false until a connect reply sets it
            // again.
            PersistentData.SaveData(AccountSettingManager.ACCOUNT_FACEBOOK_CONNECTION_KEY, false);
            PersistentData.SaveData(AccountSettingManager.FACEBOOK_CONNECTING_IN_PROGRESS, true);
            if (!IsLoggedIn())
            {
                if (!allowLoginDialog)
                {
                    PersistentData.SaveData(AccountSettingManager.FACEBOOK_CONNECTING_IN_PROGRESS, false);
                    return;
                }
                TryLogInFacebook(result =>
                {
                    // The login counts only when there is no error text, the SDK is logged in and
                    // the login was not cancelled. Otherwise the in-progress flag is lowered and
                    // the account stays unlinked.
                    if (string.IsNullOrEmpty(result.Error) && IsLoggedIn() && !result.Cancelled)
                    {
                        ConnectToFacebook();
                    }
                    else
                    {
                        PersistentData.SaveData(AccountSettingManager.FACEBOOK_CONNECTING_IN_PROGRESS, false);
                    }
                });
            }
            else
            {
                ConnectToFacebook();
            }
        }

        private void ConnectToFacebook()
        {
            ConnectFacebook(delegate (short resultCode, bool connectSuccess)
            {
                // The success callback ignores both of its arguments and marks the account linked
                // whatever they hold.
                PersistentData.SaveData(AccountSettingManager.ACCOUNT_FACEBOOK_CONNECTION_KEY, true);
            }, (e, s) => OnConnectionFailed());
            // This runs right after the request is queued, not when its reply arrives.
            PersistentData.SaveData(AccountSettingManager.FACEBOOK_CONNECTING_IN_PROGRESS, false);
        }

        private void OnConnectionFailed()
        {
        }
    }
}
