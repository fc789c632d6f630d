/*
 * Describes a finite field that extends a subfield by a given degree.
 */
namespace Org.BouncyCastle.Math.Field
{
    public interface IExtensionField : IFiniteField
    {
        IFiniteField Subfield { get; }
        int Degree { get; }
    }
}
