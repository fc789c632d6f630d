using CommonData.TypeEnums;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    /// <summary>
    /// NOTE: Do not edit manually, please edit  \Config\BattleConfig.xml instead.
    /// </summary>
    public class MapTargetTypeConstant : ConfigBase
    {
        public MapTargetTypeConstant() { }

        /// <summary>
        /// Raid, Revenge, Retaliate etc.
        /// </summary>
        public MapTargetType TargetType { get; set; }

        public int MinLevelDifference { get; set; }

        public int MaxLevelDifference { get; set; }
    }
}
