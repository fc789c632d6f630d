/*
 * Defence boost given as two int percentage arrays, one for health and one for damage.
 */
using System.Xml.Serialization;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    public class DefenceBoostConstant : ConfigBase
    {
        public DefenceBoostConstant()
        { }

        [XmlComment(Value = "Health boost affecteds by reducing attacker's damage output. The reason is behind this is to make raid implementation possible.")]
        public int[] HealthBoostPercentage { get; set; }

        /// <summary>
        /// Damage boost is a plain percentage array with no extra note.
        /// </summary>
        public int[] DamageBoostPercentage { get; set; }
    }
}
