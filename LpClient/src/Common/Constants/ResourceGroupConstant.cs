/*
 * Holds an amount for each of four resources (Credit, Plastic, Alloy, Exo) so configuration can
 * express costs and capacities. It implements IResourceGroup, so it can be combined with other
 * resource groups. Each arithmetic operator builds a new instance and leaves its operands
 * unchanged.
 */
using CommonData.SharedDataInterfaces;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    /// <summary>
    /// Used in constants when specifying a cost for example
    /// </summary>
    public class ResourceGroupConstant : ConfigBase, IResourceGroup
    {
        public ResourceGroupConstant() { }

        public int Credit { get; set; }

        public int Plastic { get; set; }

        public int Alloy { get; set; }

        public int Exo { get; set; }

        /// <summary>
        /// Adds field by field. The right operand may be any IResourceGroup, but the result is
        /// always a ResourceGroupConstant.
        /// </summary>
        public static ResourceGroupConstant operator +(ResourceGroupConstant c1, IResourceGroup c2)
        {
            return new ResourceGroupConstant
            {
                Credit = c1.Credit + c2.Credit,
                Plastic = c1.Plastic + c2.Plastic,
                Alloy = c1.Alloy + c2.Alloy,
                Exo = c1.Exo + c2.Exo
            };
        }

        /// <summary>
        /// Subtracts field by field, so a field is negative wherever the right operand holds more
        /// of that resource.
        /// </summary>
        public static ResourceGroupConstant operator -(ResourceGroupConstant c1, IResourceGroup c2)
        {
            return new ResourceGroupConstant
            {
                Credit = c1.Credit - c2.Credit,
                Plastic = c1.Plastic - c2.Plastic,
                Alloy = c1.Alloy - c2.Alloy,
                Exo = c1.Exo - c2.Exo
            };
        }

        /// <summary>
        /// Each product is truncated toward zero by the int cast. For example, 7 Plastic * 0.5f
        /// gives 3.5, which is stored as 3.
        /// </summary>
        public static ResourceGroupConstant operator *(ResourceGroupConstant c1, float m)
        {
            return new ResourceGroupConstant
            {
                Credit = (int)(c1.Credit * m),
                Plastic = (int)(c1.Plastic * m),
                Alloy = (int)(c1.Alloy * m),
                Exo = (int)(c1.Exo * m)
            };
        }

        /// <summary>
        /// Empty is decided on the sum of all four amounts, so 0 Credit, 0 Plastic, 0 Alloy and 0
        /// Exo counts as empty.
        /// </summary>
        public bool IsEmpty()
        {
            return GetCombinedTotal() == 0;
        }

        public int GetCombinedTotal()
        {
            return Credit + Plastic + Alloy + Exo;
        }

        public override string ToString() {
            return "Credit: " + Credit + " Plastic: " + Plastic + " Alloy: " + Alloy + " Exo: " + Exo;
        }
    }
}
