/*
 * Holds the four resource amounts and gives member-wise arithmetic and comparison against any
 * IResourceGroup. The + and - operators return a new instance and leave both operands unchanged.
 * AnyNegativeIfReduced tests whether subtracting a cost would push any amount too low.
 */
using System;
using CommonData.SharedDataInterfaces;
using ProtoBuf;

namespace CommonData.EntityCommons
{
    [Serializable]
    [ProtoContract]
    public class ResourceGroupCommon : IResourceGroup
    {
        [ProtoMember(1)]
        public int Credit { get; set; }

        [ProtoMember(2)]
        public int Plastic { get; set; }

        [ProtoMember(3)]
        public int Alloy { get; set; }

        [ProtoMember(4)]
        public int Exo { get; set; }

        /// <summary>
        /// Adds each resource separately with no overflow check; a null operand throws
        /// NullReferenceException.
        /// </summary>
        public static ResourceGroupCommon operator +(ResourceGroupCommon c1, IResourceGroup c2)
        {
            return new ResourceGroupCommon
            {
                Credit = c1.Credit + c2.Credit,
                Plastic = c1.Plastic + c2.Plastic,
                Alloy = c1.Alloy + c2.Alloy,
                Exo = c1.Exo + c2.Exo
            };
        }

        public static ResourceGroupCommon operator -(ResourceGroupCommon c1, IResourceGroup c2)
        {
            return new ResourceGroupCommon
            {
                Credit = c1.Credit - c2.Credit,
                Plastic = c1.Plastic - c2.Plastic,
                Alloy = c1.Alloy - c2.Alloy,
                Exo = c1.Exo - c2.Exo
            };
        }

        /// <summary>
        /// The cast to object keeps the null test from calling this operator again. Either side
        /// null gives false, so even null == null is false; otherwise all four amounts must match.
        /// </summary>
        public static bool operator ==(ResourceGroupCommon c1, IResourceGroup c2)
        {
            if ((object)c1 == null || c2 == null) return false;

            return c1.Credit == c2.Credit && c1.Plastic == c2.Plastic && c1.Alloy == c2.Alloy && c1.Exo == c2.Exo;
        }

        /// <summary>
        /// Because == is false whenever a side is null, != is true in that case.
        /// </summary>
        public static bool operator !=(ResourceGroupCommon c1, IResourceGroup c2)
        {
            return !(c1 == c2);
        }

        /// <summary>
        /// True if this group minus c would fall below -leeway in any resource. Example: Alloy 100
        /// and cost 120 give -20, which is true at leeway 0 and false at leeway 30 (giving 10).
        /// Checks run in the order Alloy, Credit, Exo, Plastic and stop at the first negative
        /// result.
        /// </summary>
        public bool AnyNegativeIfReduced(ResourceGroupCommon c, int leeway = 0)
        {
            if (Alloy - c.Alloy + leeway < 0)
            {
                return true;
            }

            if (Credit - c.Credit + leeway < 0)
            {
                return true;
            }

            if (Exo - c.Exo + leeway < 0)
            {
                return true;
            }

            if (Plastic - c.Plastic + leeway < 0)
            {
                return true;
            }

            return false;
        }

        public override string ToString()
        {
            return "Credit: " + Credit + " Plastic: " + Plastic + " Alloy: " + Alloy + " Exo: " + Exo;
        }
    }
}
