/*
 * Pairs a unit type with a level in the event configuration; both stay at the enum's zero value
 * and 0 when absent from the XML.
 */
using System;
using SubServerCommon.Utilities;
using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums.Events;
using CommonData.TypeEnums;

namespace Common.Constants.Event
{
    public class UnitLevelDefinitionConstant : ConfigBase
    {
        public UnitLevelDefinitionConstant()
        {
        }

        public UnitType Type { get; set; }
        public int Level { get; set; }
    }
}
