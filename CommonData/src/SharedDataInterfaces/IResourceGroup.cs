/*
 * The four resource amounts that ResourceGroupCommon's operators accept as the right operand.
 */
namespace CommonData.SharedDataInterfaces
{
    public interface IResourceGroup
    {
        int Credit { get; set; }

        int Plastic { get; set; }

        int Alloy { get; set; }

        int Exo { get; set; }
    }
}
