/*
 * Static access to per-device identity values: a login id kept in SecurePlayerPrefs, the Game
 * Center player id, and a country code kept through PersistentData. The login id and country code
 * are cached in static fields after they are read. Country code lookup is delegated to
 * CountryCodeLocator.
 */
using LpClient.Utility.Generic;
using System;

namespace LpClient.GameSystems
{
    public class Device
    {
        private static string _uid = string.Empty;
        private static string _countryCode = string.Empty;

        public static string UID
        {
            get
            {
                // Reloads from storage while the cache is null or empty; the setter saves
                // immediately.
                if (string.IsNullOrEmpty(_uid))
                {
                    _uid = SecurePlayerPrefs.GetString("StoredLoginId");
                }
                return _uid;
            }

            set
            {
                _uid = value;
                SecurePlayerPrefs.SetString("StoredLoginId", _uid);
                SecurePlayerPrefs.Save();
            }
        }

        public static string GameCenterUserId
        {
            get
            {
                string userId = GameCenterManager.Player.Id;
                return userId;
            }
        }

        public static string CountryCode
        {
            get 
            {
                // Reads from storage only while the cached value is an empty string.
                if (_countryCode == string.Empty)
                {
                    _countryCode = PersistentData.LoadData<string>("StoredCountryCode");
                }
                return _countryCode;
            }
            set { _countryCode = value; PersistentData.SaveData("StoredCountryCode", _countryCode); }
        }

        public static void GetCountryCode(Action<bool, string> callBack)
        {
            CountryCodeLocator.Instance.QueryCountryCode(callBack);
        }
    }
}
