/*
 * Resource boost percentages, held as resource groups so each entry can set a value per resource.
 */
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class ResourceBoostConstant : ConfigBase
    {
        public ResourceBoostConstant()
        { }
        
        public ResourceGroupConstant[] BoostPercentages { get; set; }
    }
}
