/*
 * Copies the four resource amounts from a ResourceGroupCommon into a new ResourceGroupConstant. It
 * is the inverse of ToResourceGroupCommon, so amounts survive a round trip.
 */
using CommonData.EntityCommons;

namespace Common.ExtensionMethods
{
    public static class ResourceGroupCommonExtension
    {
       public static Constants.ResourceGroupConstant ToResourceGroupConstant(this ResourceGroupCommon r)
        {
            var constant = new Constants.ResourceGroupConstant
            {
                Alloy = r.Alloy,
                Credit = r.Credit,
                Exo = r.Exo,
                Plastic = r.Plastic
            };

            return constant;
        }
    }
}
