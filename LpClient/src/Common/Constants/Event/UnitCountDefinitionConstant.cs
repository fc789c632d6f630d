/*
 * A pairing of one unit type with a count, held in a portal's UnitCountDefinitions array.
 */
using System;
using SubServerCommon.Utilities;
using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums.Events;
using CommonData.TypeEnums;

namespace Common.Constants.Event
{
    /// <summary>
    /// Number of units of one type.
    /// </summary>
    public class UnitCountDefinitionConstant : ConfigBase
    {
        public UnitCountDefinitionConstant()
        {
        }

        public UnitType Type { get; set; }
        public int Count { get; set; }
    }
}
