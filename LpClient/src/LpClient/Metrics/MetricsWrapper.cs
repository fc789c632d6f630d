/*
 * Formats colon-separated event strings and sends them to GameAnalytics as design events, and also
 * to Tenjin when its singleton exists. The public helpers add context such as the planet level
 * range, the alliance role or the current game state, then pass the string to LogMetrics.
 * LogMetrics splits it on ':' into categories and a final event name, lowers the first letter of
 * each part, rejoins them and dispatches. Initialize and the two Set…Dimension methods configure
 * the GameAnalytics custom id and custom dimensions instead of emitting events.
 */
using CommonData.TypeEnums;
using Common.Enum;
using Common.Logic;
using GameAnalyticsSDK;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.Utility.Generic;
using Metrics;
using System;
using System.Globalization;
using LpClient.Network.PhotonEngine;
using UnityEngine;

namespace LpClient.Metrics
{
    public class MetricsWrapper
    {
        /// <summary>
        /// The player's Guid, in its default hyphenated string form, becomes the GameAnalytics
        /// custom id.
        /// </summary>
        public static void Initialize(Guid playerId)
        {
            GameAnalytics.SetCustomId(playerId.ToString());
        }

        /// <summary>
        /// Returns only the lowered range token. GetPlanetLevelDimension below returns the same
        /// token behind a "planetLevel:" prefix.
        /// </summary>
        public static string GetShortPlanetLevelDimension(int planetLevel)
        {
            PlanetLevelRangeDimension solvedDimension = PlayerLevelLogic.SolvePlanetLevelRangeDimension(planetLevel);
            string dimensionToString = ConvertToLowerCaseFirstLetter(solvedDimension.ToString());
            return dimensionToString;
        }

        public static string GetPlanetLevelDimension(int planetLevel)
        {
            PlanetLevelRangeDimension solvedDimension = PlayerLevelLogic.SolvePlanetLevelRangeDimension(planetLevel);
            string dimensionToString = ConvertToLowerCaseFirstLetter(solvedDimension.ToString());
            return "planetLevel:" + dimensionToString;
        }

        /// <summary>
        /// Returns the same token as GetShortPlanetLevelDimension, for use by the logging helpers
        /// and the dimension setter below.
        /// </summary>
        private static string GetPlanetLevelDimensionInternal(int planetLevel)
        {
            PlanetLevelRangeDimension solvedDimension = PlayerLevelLogic.SolvePlanetLevelRangeDimension(planetLevel);
            string dimensionToString = ConvertToLowerCaseFirstLetter(solvedDimension.ToString());
            return dimensionToString;
        }

        private static string GetAllianceRoleDimensionInternal(AllianceRoleType role)
        {
            string dimensionToString = ConvertToLowerCaseFirstLetter(role.ToString());
            return dimensionToString;
        }

        /// <summary>
        /// The alliance role fills GameAnalytics custom dimension 01; SetPlanetLevelDimesion below
        /// fills dimension 02 with the range token.
        /// </summary>
        public static void SetAllianceDimension(AllianceRoleType role)
        {
            string dimensionToString = GetAllianceRoleDimensionInternal(role);
            GameAnalytics.SetCustomDimension01(dimensionToString);
        }

        public static void SetPlanetLevelDimesion(int planetLevel)
        {
            string dimensionToString = GetPlanetLevelDimensionInternal(planetLevel);
            GameAnalytics.SetCustomDimension02(dimensionToString);
        }

        /// <summary>
        /// If no value exists in current category, make sure to put ":" at the end!
        /// </summary>
        /// <param name="eventString"></param>
        /// <param name="value"></param>
        public static void LogMetricsWithPlanetLevel(string eventString, float? value = null)
        {
            // The level is read from ClientCache at call time, so the own planet must already be
            // loaded. LogMetrics treats the last token as the event name, so "shop:buy" is sent
            // with categories shop, buy and planetLevel, and the range token as the name.
            eventString += ":planetLevel:" + GetPlanetLevelDimensionInternal(ClientCache.OwnBuildingManager.Planet.Level);

            LogMetrics(eventString, value);
        }

        /// <summary>
        /// If no value exists in current category, make sure to put ":" at the end!
        /// </summary>
        /// <param name="eventString"></param>
        /// <param name="value"></param>
        public static void LogMetricsWithShortPlanetLevel(string eventString, float? value = null)
        {
            // Works as above but without the planetLevel category: "shop:buy" becomes "shop:buy:"
            // followed by the range token.
            eventString += ":" + GetPlanetLevelDimensionInternal(ClientCache.OwnBuildingManager.Planet.Level);

            LogMetrics(eventString, value);
        }

        /// <summary>
        /// If no value exists in current category, make sure to put ":" at the end!
        /// </summary>
        /// <param name="eventString"></param>
        /// <param name="value"></param>
        public static void LogMetricsWithAllianceRole(string eventString, float? value = null)
        {
            // Reads the own alliance role at call time, so alliance data must already be in
            // ClientCache.
            eventString += ":allianceRole:" + GetAllianceRoleDimensionInternal(ClientCache.AllianceCache.OwnAllianceData.OwnAllianceRole);

            LogMetrics(eventString, value);
        }

        /// <summary>
        /// If no value exists in current category, make sure to put ":" at the end!
        /// </summary>
        /// <param name="eventString"></param>
        /// <param name="value"></param>
        public static void LogUiMetrics(string eventString, float? value = null)
        {
            // Prefixes "ui" and the current game state's string form. "timeSpent:shop" is logged
            // as "ui:<state>:timeSpent:shop", with the state's first letter lowered like every
            // other part.
            eventString = "ui" + ":" +
                GameStateManager.Instance.CurrentState() + ":" +
                eventString;

            LogMetrics(eventString, value);
        }

        /// <summary>
        /// Logs event with separator.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public static void LogMetrics(string name, float? value = null)
        {
            // Every token except the last becomes a category, and the last becomes the event name.
            // "a:B:c" gives categories a and B and the name c. A string without ':' gives no
            // categories. A trailing ':' gives an empty name, so "a:b:" goes out unchanged as
            // "a:b:".
            string[] tokens = name.Split(':');

            string actualEventName = tokens[tokens.Length - 1];

            string[] categories;

            if (tokens.Length > 1)
            {
                categories = new string[tokens.Length - 1];

                for (int i = 0; i < tokens.Length - 1; i++)
                {
                    categories[i] = tokens[i];
                }
            }
            else
            {
                categories = new string[0];
            }

            LogMetrics(categories, actualEventName, value);
        }

        /// <summary>
        /// Lowers the first letter of every category and of a non-empty name; an empty category
        /// makes ToLowerCaseFirstLetter throw.
        /// </summary>
        private static void LogMetrics(string[] categories, string name, float? value)
        {
            string categoryString = string.Empty;

            for (int i = 0; i < categories.Length; i++)
            {
                string eventToString = ConvertToLowerCaseFirstLetter(categories[i]);

                // The colon goes only between categories; the one before the name is added once,
                // below.
                if (i != categories.Length - 1)
                {
                    categoryString += eventToString + ":";
                }
                else
                {
                    categoryString += eventToString;
                }
            }

            if (!string.IsNullOrEmpty(name))
                name = ConvertToLowerCaseFirstLetter(name);

            string eventString = string.Empty;

            // With no categories the event string is the name alone, without a leading ':'.
            if (!string.IsNullOrEmpty(categoryString))
            {
                eventString = categoryString + ":";
            }

            eventString += name;

            LogMetricsInternal(eventString, value);
        }

        private static void LogMetricsInternal(string eventString, float? value)
        {
            // A value produces a valued design event. Tenjin receives the same number as
            // invariant-culture text, so 1.5 is sent as "1.5" whatever the device locale.
            if (value != null)
            {
                GameAnalytics.NewDesignEvent(eventString, value.Value);

                // Tenjin is optional: while its Instance is null, only GameAnalytics receives the
                // event.
                if (TenjinWrapper.Instance != null)
                {
                    TenjinWrapper.Instance.SendEvent(eventString, ((float)value).ToString(CultureInfo.InvariantCulture));
                }
            }
            else
            {
                GameAnalytics.NewDesignEvent(eventString);

                if (TenjinWrapper.Instance != null)
                {
                    TenjinWrapper.Instance.SendEvent(eventString);
                }
            }
        }

        private static string ConvertToLowerCaseFirstLetter(string input)
        {
            return MetricsHelpers.ToLowerCaseFirstLetter(input);
        }
    }
}
