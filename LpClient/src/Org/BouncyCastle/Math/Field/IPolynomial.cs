namespace Org.BouncyCastle.Math.Field
{
    public interface IPolynomial
    {
        /// <summary>
        /// Example: x^163+x^7+x^6+x^3+1 has degree 163 and exponents {0,3,6,7,163}.
        /// </summary>
        int Degree { get; }

        /// <returns>
        /// An array of all indices <i>i</i> for which <c>GetCoefficient(i)</c>
        /// is non-zero.
        /// </returns>
        int[] GetExponentsPresent();
    }
}
