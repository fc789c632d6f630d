/*
 * Settings for one combat modifier type, each given as an array of values: radius, duration, heal
 * amount and interval, damage increase, damage, and explosion range.
 */
using System.Xml.Serialization;
using CommonData.TypeEnums;
using SubServerCommon.Utilities;

namespace Common.Constants.CombatModifiers
{
    public class CombatModifierConstant : ConfigBase
    {
        public CombatModifierConstant()
        {
        }

        public CombatModifierType Type { get; set; }
        public float[] Radius { get; set; }

        [XmlComment(Value = "Currently used with EMP and explosive rounds modifiers and overcharge.")]
        public float[] DurationSeconds { get; set; }

        [XmlComment(Value = "Used with repair blast modifier.")]
        public int[] HealAmount { get; set; }

        [XmlComment(Value = "The interval which repair modifier applies the healing.")]
        public float[] HealInterval { get; set; }

        /// <summary>
        /// Damage increase and direct damage are kept as separate arrays, so a modifier can set
        /// either one or both.
        /// </summary>
        public int[] DamageIncrease { get; set; }
        public int[] Damage { get; set; }

        [XmlComment(Value = "Used with overcharge modifier.")]
        public float[] ExplosionRange { get; set; }
    }
}
