namespace Org.BouncyCastle.Asn1
{
	/**
	 * Basic interface for Der string objects.
	 */
	public interface IAsn1String
	{
		/// <summary>
		/// Returns the value as text. The exact form depends on the string type.
		/// </summary>
		string GetString();
	}
}
