/*
 * Groups unit count definitions for a portal layout as one XML-serialized entry; the array stays
 * null if the XML omits it.
 */
using SubServerCommon.Utilities;
using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums.Events;

namespace Common.Constants.Event
{
    public class PortalLayoutDefinitionConstant : ConfigBase
    {
        public PortalLayoutDefinitionConstant()
        {
        }

        public UnitCountDefinitionConstant[] UnitCountDefinitions { get; set; }
    }
}
