/*
 * Resolves the device's country code, first through an HTTP lookup that returns XML and, if that
 * yields nothing, through the Android native plugin's locale info. The HTTP path resends the same
 * request on failure and reports null once retries run out, which QueryCountryCode turns into the
 * native fallback. Native lookups subscribe a one-shot handler stored in a field, so the handler
 * can unsubscribe that same delegate instance when the locale arrives. The retry counter and
 * handler fields are shared by every call on the singleton.
 */
using System;
using LpClient.Localization;
using LpClient.Utility.Generic;
using System.Xml;
using Common.Enum;

namespace LpClient.GameSystems
{
    public class CountryCodeLocator : SingletonMonobehaviourReadOnly<CountryCodeLocator>
    {
        /// <summary>
        /// The resends left for the current IP lookup, reset to 3 each time a lookup starts.
        /// </summary>
        private int _retriesLeft;
        private Action<AN_Locale> _onAnLocaleAvailable;
        private Action<ISN_Locale> _onIsnLocaleAvailable;
            
        public void QueryCountryCode(Action<bool, string> callBack)
        {
            GetCountryCodeUsingIp(
              (string countryCode) =>
              {
                  // A null or empty code from the IP lookup triggers the native fallback; both
                  // routes report success as true.
                  if (!String.IsNullOrEmpty(countryCode))
                  {
                      callBack.Invoke(true, countryCode);
                  }
                  else
                  {
                      GetCountryCodeUsingNativePlugins(callBack);
                  }
              });
        }

        void GetCountryCodeUsingIp(Action<string> callBack)
        {
            _retriesLeft = 3;
            var url = "http://freegeoip.net/xml/";
            var request = new BestHTTP.HTTPRequest(new Uri(url)
            , 
                (originalRequest, response) =>
                {
                   
                    // A missing response and a non-success status are both handled by retrying.
                    if (response != null)
                    {
                        if (response.IsSuccess)
                        {
                            var dom = new XmlDocument();
                            // With no resolver, LoadXml does not fetch external DTDs or entities
                            // referenced by the response.
                            dom.XmlResolver = null;
                            dom.LoadXml(response.DataAsText);
                            var nodes = dom.DocumentElement;

                            if (nodes != null)
                            {
                                // Expects a CountryCode child element under the root element and
                                // passes on its text; any other shape yields null.
                                var node = nodes.SelectSingleNode("CountryCode");
                                if (node != null)
                                {
                                    callBack.Invoke(node.InnerText);
                                }
                                else
                                {
                                    callBack.Invoke(null);
                                }
                            }
                            else
                            {
                                callBack.Invoke(null);
                            }
                            
                        }
                        else
                        {
                            RetryGetCountryCodeUsingIp(originalRequest, callBack);
                        }
                    }
                    else
                    {
                        RetryGetCountryCodeUsingIp(originalRequest, callBack);
                    }
                }
            ); 
            request.Send();
        }

        void RetryGetCountryCodeUsingIp(BestHTTP.HTTPRequest originalRequest, Action<string> callBack)
        {
            // Post-decrement: starting from 3, the checks see 3, 2 and 1 and resend each time,
            // then see 0 and give up. That makes one request plus at most three resends.
            if (_retriesLeft-- > 0)
            {
                originalRequest.Send();
            }
            else
            {
                callBack.Invoke(null);
            }
        }

        #region Native Plugins

        public void GetCountryCodeUsingNativePlugins(Action<bool, string> callBack)
        {
           // The lambda unsubscribes itself through the field before invoking the callback, so it
           // runs once per subscription and always reports success.
           _onAnLocaleAvailable = (AN_Locale locale) =>
           {
               AndroidNativeUtility.LocaleInfoLoaded -= _onAnLocaleAvailable;
               callBack.Invoke(true, locale.CountryCode);
           };

           AndroidNativeUtility.LocaleInfoLoaded += _onAnLocaleAvailable;
           AndroidNativeUtility.Instance.LoadLocaleInfo();
        }

        public void DetectLocaleUsingNativePlugins(Action<bool, Language> callBack)
        {
            _onAnLocaleAvailable = (AN_Locale locale) =>
            {
                AndroidNativeUtility.LocaleInfoLoaded -= _onAnLocaleAvailable;
                var languageConverter = new Common.Localization.LanguageCode.AndroidNativeLanguageConverter();
                // Maps the native language code to a Language through the Android converter.
                var language = languageConverter.GetLanguage(locale.LanguageCode);
                callBack.Invoke(true, language);
            };

            AndroidNativeUtility.LocaleInfoLoaded += _onAnLocaleAvailable;
            AndroidNativeUtility.Instance.LoadLocaleInfo();
        }

        void FetchLocale()
        {
            // Removing before adding ensures that repeated FetchLocale calls never leave the
            // handler subscribed twice.
            AndroidNativeUtility.LocaleInfoLoaded -= HandleLocaleInfoLoadedAndroid;
            AndroidNativeUtility.LocaleInfoLoaded += HandleLocaleInfoLoadedAndroid;
            AndroidNativeUtility.Instance.LoadLocaleInfo();
        }

        void HandleLocaleInfoLoadedIos(ISN_Locale locale)
        {
            // Unsubscribes first, then forwards the locale to _onIsnLocaleAvailable only when one
            // is set.
            IOSNativeUtility.OnLocaleLoaded -= HandleLocaleInfoLoadedIos;
            if (_onIsnLocaleAvailable != null)
            {
                _onIsnLocaleAvailable.Invoke(locale);
            }
        }

        void HandleLocaleInfoLoadedAndroid(AN_Locale locale)
        {

            // Unsubscribes first, then forwards the locale to _onAnLocaleAvailable only when one
            // is set.
            AndroidNativeUtility.LocaleInfoLoaded -= HandleLocaleInfoLoadedAndroid;
            if (_onAnLocaleAvailable != null)
            {
                _onAnLocaleAvailable.Invoke(locale);
            }
        }

        #endregion

    }
}
