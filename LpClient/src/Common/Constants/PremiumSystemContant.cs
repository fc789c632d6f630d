/*
 * Configuration holding two float arrays, cost marks and time marks, read through the shared
 * config base.
 */
using System.Xml.Serialization;
using SubServerCommon.Utilities;

namespace Common.Constants
{
   public class PremiumSystemContant:ConfigBase
    {
        public PremiumSystemContant() {}

        public float[] CostMarks { get; set; }

        public float[] TimeMarks { get; set; }
        
    }
}
