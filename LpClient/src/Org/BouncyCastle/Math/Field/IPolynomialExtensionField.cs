/*
 * Describes an extension field defined by its minimal polynomial.
 */
namespace Org.BouncyCastle.Math.Field
{
    public interface IPolynomialExtensionField : IExtensionField
    {
        IPolynomial MinimalPolynomial { get; }
    }
}
