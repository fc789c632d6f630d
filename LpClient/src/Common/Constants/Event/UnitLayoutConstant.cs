/*
 * One entry of EventConstant.UnitLayouts, pairing per-type unit levels with per-portal unit
 * counts.
 */
using SubServerCommon.Utilities;
using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums.Events;

namespace Common.Constants.Event
{
    /// <summary>
    /// Unit setup referred to by UnitLayoutId strings elsewhere.
    /// </summary>
    public class UnitLayoutConstant : ConfigBase
    {
        public UnitLayoutConstant()
        {
        }

        public int AverageDamagePerAttack { get; set; }
        /// <summary>
        /// Matched by the UnitLayoutId strings; nothing here makes ids unique.
        /// </summary>
        public string Id { get; set; }
        public UnitLevelDefinitionConstant[] UnitLevelDefinitions { get; set; }
        public Common.Constants.Event.PortalLayoutDefinitionConstant[] PortalDefinitions { get; set; }
    }
}
