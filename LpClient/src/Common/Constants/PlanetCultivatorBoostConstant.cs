/*
 * Planet cultivator boost: a load time in seconds and percentages cut from planet upgrade time; a
 * 20 percent entry turns a 100 minute upgrade into 80 minutes.
 */
using System.Xml.Serialization;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class PlanetCultivatorBoostConstant : ConfigBase
    {
        public PlanetCultivatorBoostConstant()
        { }

        public int LoadTimeSeconds { get; set; }
        
        [XmlComment(Value = "Defines how much is reduced from the planet upgrade time.")]
        public int[] BoostPercentage { get; set; }
    }
}
