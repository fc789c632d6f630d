using CommonData.TypeEnums;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    /// <summary>
    /// NOTE: Do not edit manually, please edit  \Config\BattleConfig.xml instead.
    /// </summary>
    public class MapTargetSystemConstant : ConfigBase
    {
        public MapTargetSystemConstant() { }

        public MapTargetTypeConstant[] PlayerMapTargetTypes { get; set; }

        public MapTargetTypeConstant[] BotsMapTargetTypes { get; set; }
    }
}
