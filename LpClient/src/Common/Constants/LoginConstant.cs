/*
 * Holds a single login setting read from XML: the highest local account level that, per its
 * attribute, may still be replaced by a connected account.
 */
using SubServerCommon.Utilities;

using Common.Constants;
using System.Xml.Serialization;
using CommonData.TypeEnums;

namespace Common.Constants
{
    /// <summary>
    /// LoginConstant constants
    /// </summary>
    public class LoginConstant : ConfigBase
    {
        public LoginConstant()
        {
        }

        [XmlComment(Value = "Max local account level that can be replaced with game center connected account.")]
        public int MaxLocalAccountLevelToReplace { get; set; }
    }
}
