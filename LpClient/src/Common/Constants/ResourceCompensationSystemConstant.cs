/*
 * Configuration holding a single duration, in minutes, for resource compensation.
 */
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class ResourceCompensationSystemConstant : ConfigBase
    {
        public ResourceCompensationSystemConstant () { }

        public int ResourceCompensationTimeMinutes { get; set; }
    }
}
