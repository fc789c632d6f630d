using System;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Utilities.Collections;

namespace Org.BouncyCastle.X509
{
	/**
	 * Parent interface for X.509 Certificate and CRL Entry Extensions.
	 */
	public interface IX509Extension
	{
		ISet GetCriticalExtensionOids();

		ISet GetNonCriticalExtensionOids();

		[Obsolete("Use version taking a DerObjectIdentifier instead")]
		Asn1OctetString GetExtensionValue(string oid);

		/// <summary>
		/// Prefer this overload. The string overload is obsolete and takes the dotted OID.
		/// </summary>
		Asn1OctetString GetExtensionValue(DerObjectIdentifier oid);
	}
}
