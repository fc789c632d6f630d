using SubServerCommon.Utilities;
using Common.Constants;
using System.Xml.Serialization;

namespace Common.Constants
{
    /// <summary>
    /// Controls activation of some features.
    /// </summary>
    public class FeatureActivationConstant : ConfigBase
    {
        /// <summary>
        /// Switches for optional client features.
        /// </summary>
        public FeatureActivationConstant()
        {
        }

        public bool ReplayEnabled { get; set; }
    }
}
