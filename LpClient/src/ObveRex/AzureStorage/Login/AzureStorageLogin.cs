/*
 * Base login that names an account and container. It defaults to a private container and builds
 * the blob endpoint from the account name. Subclasses must supply Account and Container, and may
 * supply the scheme and keys used for signing.
 */
using System;

namespace LpClient.AzureStorage.Login
{
    public abstract class AzureStorageLogin
    {
        #region Constructor
        protected AzureStorageLogin()
        {
        }
        #endregion

        #region Virtual Properties
        public abstract string Account { get; }

        public abstract string Container { get; }

        public virtual bool IsContainerPublic
        {
            get { return false; }
        }

        public virtual string SharedKeyAuthorizationScheme
        {
            get { return string.Empty; }
        }

        public virtual string KeyString
        {
            get { return string.Empty; }
        }

        public virtual string KeySecondString
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Decoded again on each read; invalid base64 in KeySecondString throws FormatException.
        /// </summary>
        public byte[] Key { get { return Convert.FromBase64String(KeySecondString); } }

        public virtual string BlobEndPoint
        {
            // Ends with a slash because callers append the container path directly.
            get { return "https://" + Account + ".blob.core.windows.net/"; }
        }
        #endregion
    }
}
