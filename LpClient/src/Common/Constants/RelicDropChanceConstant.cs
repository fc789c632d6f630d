/*
 * Drop chance for one relic type, listed per event sub-type in
 * EventSubTypeConstant.RelicDropChances.
 */
using System.Xml.Serialization;
using SubServerCommon.Utilities;
using Common.Constants;
using CommonData.TypeEnums;

namespace Common.Constants
{
    /// <summary>
    /// Drop chance for one relic type.
    /// </summary>
    public class RelicDropChanceConstant : ConfigBase
    {
        public RelicDropChanceConstant()
        {
        }

        public RelicType RelicType { get; set; }

        public float Chance { get; set; }
    }
}
