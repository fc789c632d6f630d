/*
 * Groups the four boost configurations, planet cultivator, resource, defence and troop, as nested
 * objects, so one entry reaches the settings of each boost.
 */
using System.Xml.Serialization;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class BoostConstant : ConfigBase
    {
        public BoostConstant()
        { }
        
        public PlanetCultivatorBoostConstant PlanetCultivatorBoostConstant{ get; set; }
        public ResourceBoostConstant ResourceBoostConstant { get; set; }
        public DefenceBoostConstant DefenceBoostConstant { get; set; }
        public TroopBoostConstant TroopBoostConstant { get; set; }
    }
}
