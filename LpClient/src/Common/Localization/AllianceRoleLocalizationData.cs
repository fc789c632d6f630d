/*
 * Pairs an alliance role type with the role name shown to players.
 */
using System;
using CommonData.TypeEnums;

namespace Common.Localization
{
    public class AllianceRoleLocalizationData
    {
        public AllianceRoleType Type { get; set; }
        public string RoleName { get; set; }
    }
}
