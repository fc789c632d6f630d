using System;

namespace Org.BouncyCastle.Crypto.Tls
{
    /// <summary>Verifyer to verify authenticity of server certificates.</summary>
    public interface ICertificateVerifyer
    {
        /// <summary>Validate authenticity of server certificate.</summary>
        /// <param name="targetUri">The requested Uri.</param>
        /// <param name="certs">The server provided certificates..</param>
        /// <returns>true, if certificates are valid</returns>
        bool IsValid(Uri targetUri, Asn1.X509.X509CertificateStructure[] certs);
    }
}
