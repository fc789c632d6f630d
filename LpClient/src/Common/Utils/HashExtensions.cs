using System;
using System.Security.Cryptography;

namespace Common.Utils
{
    /// <summary>
    /// Checksums in the form blob storage reports them (Content-MD5: base64 of the MD5 digest).
    /// </summary>
    public static class HashExtensions
    {
        public static string GetMd5Hash(this byte[] bytes)
        {
            using (var md5 = MD5.Create())
            {
                return Convert.ToBase64String(md5.ComputeHash(bytes));
            }
        }
    }
}
