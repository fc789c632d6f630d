/*
 * Holds only the number of player targets a campaign step asks for.
 */
using SubServerCommon.Utilities;

namespace Common.Constants.Campaign
{
    public class PlayerTargetConstant : ConfigBase
    {
        public PlayerTargetConstant()
        { }
        
        public int NumberOfTarget { get; set; }
    }
}
