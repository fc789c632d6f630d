/*
 * Copies the four resource amounts from a ResourceGroupConstant into a new ResourceGroupCommon. It
 * is the inverse of ToResourceGroupConstant, so amounts survive a round trip.
 */
using CommonData.EntityCommons;

namespace Common.ExtensionMethods
{
    public static class ResourceGroupConstantExtension
    {
        public static ResourceGroupCommon ToResourceGroupCommon(this Constants.ResourceGroupConstant r)
        {
            var common = new ResourceGroupCommon
            {
                Alloy = r.Alloy,
                Credit = r.Credit,
                Exo = r.Exo,
                Plastic = r.Plastic
            };
            
            return common;
        }
    }
}
