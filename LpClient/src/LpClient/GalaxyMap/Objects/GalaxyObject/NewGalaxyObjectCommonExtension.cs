/*
 * Extension helpers for NewGalaxyObjectCommon: a display-name lookup with a static two-level cache
 * keyed by Type and then SubType, a null-aware target comparison, and a field-by-field copy. Names
 * for stations, relics, events, bots and the generic types come from LocalizationManager, while
 * player objects use their own Name. The cache is shared by all callers until ResetNameCache
 * clears it.
 */
using System;
using System.Collections.Generic;
using Common.Enum;
using Common.Logic;
using CommonData.EntityCommons;
using CommonData.TypeEnums.Events;
using LpClient.Localization;

namespace LpClient.GalaxyMap.Objects.GalaxyObject
{
    public static class NewGalaxyObjectCommonExtension
    {
        public static string GetName(this NewGalaxyObjectCommon t)
        {
            Dictionary<byte, string> cachedType;
            CachedNames.TryGetValue(t.Type, out cachedType);

            if (cachedType == null)
            {
                cachedType = new Dictionary<byte, string>();
                CachedNames.Add(t.Type, cachedType);
            }

            string cachedName;
            cachedType.TryGetValue(t.SubType, out cachedName);

            // Example: a Relic with SubType 3 misses once, reads RelicName and stores it, so later
            // calls return the cached string. Player and PlayerAlliance return t.Name before
            // caching, so their inner dictionary exists but stays empty. A Type outside the switch
            // caches null and returns an empty string every time.
            if (cachedName == null)
            {
                switch ((CommonData.TypeEnums.GalaxyObjectType)t.Type)
                {
                    case CommonData.TypeEnums.GalaxyObjectType.AllianceStation:
                        cachedName = LocalizationManager.Instance.GetAllianceStationLocalizationData((CommonData.TypeEnums.AllianceStationType)t.SubType).StationName;
                        break;
                    case CommonData.TypeEnums.GalaxyObjectType.Relic:
                        cachedName = LocalizationManager.Instance.GetRelicLocalizationData((CommonData.TypeEnums.RelicType)t.SubType).RelicName;
                        break;
                    case CommonData.TypeEnums.GalaxyObjectType.Event:
                        cachedName = LocalizationManager.Instance.GetEventLocalizationData((EventSubType)t.SubType).Name;
                        break;
                    case CommonData.TypeEnums.GalaxyObjectType.Bots:
                        cachedName = LocalizationManager.Instance.GetBots((BotsObjectType)t.SubType).Name;
                        break;
                    case CommonData.TypeEnums.GalaxyObjectType.Null:
                    case CommonData.TypeEnums.GalaxyObjectType.AllianceFreeSlot:
                    case CommonData.TypeEnums.GalaxyObjectType.None:
                        cachedName = LocalizationManager.Instance.GalaxyMap.GetGalaxyObject((CommonData.TypeEnums.GalaxyObjectType)t.Type).Name;
                        break;
                    case CommonData.TypeEnums.GalaxyObjectType.Player:
                    case CommonData.TypeEnums.GalaxyObjectType.PlayerAlliance:
                        return t.Name;
                }

                // A cached null is found by TryGetValue but still enters this block, so the guard
                // stops Add from throwing on the existing key.
                if (!CachedNames[t.Type].ContainsKey(t.SubType))
                    CachedNames[t.Type].Add(t.SubType, cachedName);
            }

            return cachedName ?? String.Empty;
        }

        private static readonly Dictionary<byte, Dictionary<byte, string>> CachedNames = new Dictionary<byte, Dictionary<byte, string>>();

        public static void ResetNameCache()
        {
            // After clearing, the next GetName calls read each name from LocalizationManager
            // again.
            CachedNames.Clear();
        }

        public static bool IsSameTarget(this NewGalaxyObjectCommon target1, NewGalaxyObjectCommon target2)
        {
            // Two nulls do not count as the same target; otherwise only TargetId is compared.
            if (target1 == null || target2 == null) return false;

            return target1.TargetId == target2.TargetId;
        }

        public static NewGalaxyObjectCommon MakeDeepCopy(this NewGalaxyObjectCommon t)
        {
            // Copies all six fields into a new instance; null input returns null.
            return t == null
                ? null
                : new NewGalaxyObjectCommon
                {
                    Level = t.Level,
                    Type = t.Type,
                    SubType = t.SubType,
                    TargetId = t.TargetId,
                    Name = t.Name,
                    Custom = t.Custom
                };
        }
    }
}
