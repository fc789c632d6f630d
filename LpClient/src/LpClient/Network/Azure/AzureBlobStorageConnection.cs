/*
 * Reads and uploads blobs in Azure Blob Storage using Shared Key authorization. Each request
 * builds a canonical string from the HTTP verb, a fixed run of standard header lines, the x-ms
 * headers in alphabetical order and the resource path "/account/container/blob". It signs that
 * string with HMAC-SHA256 under the decoded account key and sends "SharedKey account:signature" as
 * the Authorization header. GetBlob blocks on HttpWebRequest and reads the body. PutBlob uploads a
 * block blob asynchronously through BestHTTP and only logs the response. Header values sent must
 * match the signed ones exactly, or the service rejects the signature.
 */
using BestHTTP;

using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace LpClient.Network.Azure
{
    /// <summary>
    /// version 2009-09-19
    /// </summary>
    public static class AzureStorageConstants
    {
        ///Storage account being accessed        
        public static readonly string KeyString = "cGxhY2Vob2xkZXI=";
        public static readonly string KeySecondString = "cGxhY2Vob2xkZXI=";
        public static readonly string Account = "exampleaccount";
        public static readonly string BlobEndPoint = "https://exampleaccount.blob.storage.example/";
        public static readonly string SharedKeyAuthorizationScheme = "SharedKey";
        /// <summary>
        /// Decoded once, on first use of the class, and used as the HMAC key for every signature.
        /// </summary>
        public static readonly byte[] Key = Convert.FromBase64String(KeySecondString);

        /// <summary>
        /// All reads and writes go to this single container; blob names passed in are relative to
        /// it.
        /// </summary>
        public static readonly string Container = "client-logs";

    }

    public class AzureBlobStorageConnection
    {
        /// <summary>
        /// More information about this accepted request:
        ///http://blogs.msdn.com/b/windowsazurestorage/archive/2010/06/25/windows-azure-storage-client-library-2-0-tables-deep-dive.aspx#BuildingTheTableSharedKeyOwner
        /// </summary>
        /// <param name="blobToGet"></param>
        public void GetBlob(string blobToGet)
        {
            //INSPIRED OF SDK    https://github.com/Azure/azure-storage-net/blob/master/Lib/Common/Shared/Protocol/SharedKeyCanonicalizer.cs
            string httpMethod = "GET";
            string blob = string.Format("{0}/{1}", AzureStorageConstants.Container, blobToGet); //Blob endpoint COMES WITHOUT THE CONTAINER
            // The same variable is sent as x-ms-version and written into the signed headers, which
            // keeps the two in step.
            string apiversion = "2009-09-19";
            // The "R" format produces the RFC 1123 GMT form that x-ms-date needs. The invariant
            // culture keeps day and month names in English on any device.
            string requestDateTime = DateTime.UtcNow.ToString("R", CultureInfo.InvariantCulture);

            //Document which do i need to add constant headers calls
            //http://blogs.msdn.com/b/windowsazurestorage/archive/2010/06/25/windows-azure-storage-client-library-2-0-tables-deep-dive.aspx#BuildingTheTableSharedKeyOwner
            string canonicalizedHeaders = string.Format("x-ms-date:{0}\nx-ms-version:{1}", requestDateTime, apiversion);

            // canonicalized resource string
            string canonicalResource = string.Format("/{0}/{1}", AzureStorageConstants.Account, blob);
            Console.WriteLine(canonicalResource);

            //Authorization String
            string stringToSign = string.Format("{0}\n" +  // VERB
                                                 "\n" + //Content-Encoding=
                                                 "\n" + //Content-Language=
                                                 "\n" + //Content-Length                                               
                                                 "\n" + //Content-MD5
                                                 "\n" + //Content-Type
                                                 "\n" + //Date
                                                 "\n" + //If-Modified-Since
                                                 "\n" + //If-Match
                                                 "\n" + //If-None-Match
                                                 "\n" + //If-Unmodified-Since
                                                 "\n" + //Range
                                                 "{1}\n" +  //CanonicalHeaders
                                                 "{2}", httpMethod, canonicalizedHeaders, canonicalResource);

            // The signed string is the verb, then eleven empty standard header lines, then the
            // x-ms headers and the resource. For blob "a.txt" the last line reads
            // "/<account>/<container>/a.txt".
            string authorizationHeader = CreateAuthorizationHeader(stringToSign);
            // BlobEndPoint ends with '/', so appending "container/blob" forms the full blob URL.
            Uri uri = new Uri(AzureStorageConstants.BlobEndPoint + blob);
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(uri);
            webRequest.Method = httpMethod;
            //Headers
            webRequest.Headers.Add("x-ms-date", requestDateTime);
            webRequest.Headers.Add("x-ms-version", apiversion);
            // x-ms-date and x-ms-version reuse the signed variables. Accept-Charset and Accept are
            // not part of the signed string, so they do not affect the signature.
            webRequest.Headers.Add("Authorization", authorizationHeader);
            webRequest.Headers.Add("Accept-Charset", "UTF-8");
            webRequest.Accept = "application/atom+xml,application/xml";
            // GetResponse blocks the calling thread until the server answers. It throws
            // WebException for error status codes, so a missing blob or a rejected signature
            // surfaces here as an exception.
            using (var webResponse = (HttpWebResponse)webRequest.GetResponse())
            {
                var stream = webResponse.GetResponseStream();
                using (var streamReader = new StreamReader(stream))
                {
                    string result = streamReader.ReadToEnd();
                    Debug.Log("Done");
                }
            }
        }

        /// <summary>
        /// Sends the blob using a BestHTTP request
        /// </summary>
        /// <param name="blobName"></param>
        /// <param name="blobContent"></param>
        public void PutBlob(string blobName, byte[] blobContent)
        {
            //INSPIRED OF SDK    https://github.com/Azure/azure-storage-net/blob/master/Lib/Common/Shared/Protocol/SharedKeyCanonicalizer.cs
            string httpMethod = "PUT";

            // The byte count goes into both the signed Content-Length line and UploadLength, so
            // both describe the same payload. A null blobContent throws here.
            int contentLength = blobContent.Length;
            string blob = string.Format("{0}/{1}", AzureStorageConstants.Container, blobName); //Blob endpoint COMES WITHOUT THE CONTAINER
            string apiversion = "2009-09-19";
            string requestDateTime = DateTime.UtcNow.ToString("R", CultureInfo.InvariantCulture);

            //Document which do i need to add constant headers calls
            //http://blogs.msdn.com/b/windowsazurestorage/archive/2010/06/25/windows-azure-storage-client-library-2-0-tables-deep-dive.aspx#BuildingTheTableSharedKeyOwner
            string canonicalizedHeaders = string.Format("x-ms-blob-type:{0}\nx-ms-date:{1}\nx-ms-version:{2}", "BlockBlob", requestDateTime, apiversion);

            // canonicalized resource string
            string canonicalResource = string.Format("/{0}/{1}", AzureStorageConstants.Account, blob);

            //Authorization String
            string stringToSign = string.Format("{0}\n" +  // VERB
                                                 "\n" + //Content-Encoding=Encoding
                                                 "\n" + //Content-Language=
                                                 "{1}\n" + //Content-Length=
                                                 "\n" + //Content-MD5
                                                 "\n" + //Sample Content-Type
                                                 "\n" + //Date
                                                 "\n" + //If-Modified-Since
                                                 "\n" + //If-Match
                                                 "\n" + //If-None-Match
                                                 "\n" + //If-Unmodified-Since
                                                 "\n" + //Range
                                                 "{2}\n" +  //CanonicalHeaders
                                                 "{3}", httpMethod, contentLength, canonicalizedHeaders, canonicalResource);

            // Unlike GET, the fourth signed line carries the byte count, for example "1024" for a
            // 1 KB upload. The canonical headers also add x-ms-blob-type:BlockBlob before
            // x-ms-date, which keeps alphabetical order.
            string authorizationHeader = CreateAuthorizationHeader(stringToSign);
            Uri uri = new Uri(AzureStorageConstants.BlobEndPoint + blob);
            // PutBlob returns as soon as the request is sent; the completion callback only logs
            // the status code and the response text.
            var request = new HTTPRequest(uri, HTTPMethods.Put, (r, response) =>
             {
                 Debug.Log("Status: " + response.StatusCode + ", text: " + response.DataAsText);
             });
            request.RawData = blobContent;
            request.UploadLength = contentLength;
            // x-ms-blob-type, x-ms-date and x-ms-version are sent with exactly the values placed
            // in the signed canonical headers.
            request.AddHeader("x-ms-blob-type", "BlockBlob");//Used in put
            request.AddHeader("x-ms-date", requestDateTime);
            request.AddHeader("x-ms-version", apiversion);
            request.AddHeader("Authorization", authorizationHeader);
            // An empty Content-Type matches the empty Content-Type line in the signed string.
            request.AddHeader("Content-Type", string.Empty);

            request.Send();

        }

        /// <summary>
        /// Wraps the signature in the Shared Key scheme as "SharedKey &lt;account&gt;:&lt;base64
        /// signature&gt;". Null or empty input throws ArgumentNullException.
        /// </summary>
        private string CreateAuthorizationHeader(string canonicalizedString)
        {
            if (string.IsNullOrEmpty(canonicalizedString))
            {
                throw new ArgumentNullException("canonicalizedString");
            }

            string signature = CreateHmacSignature(canonicalizedString, AzureStorageConstants.Key);
            string authorizationHeader = string.Format(
                CultureInfo.InvariantCulture,
                "{0} {1}:{2}",
                AzureStorageConstants.SharedKeyAuthorizationScheme,
                AzureStorageConstants.Account,
                signature);

            return authorizationHeader;
        }


        /// <summary>
        /// Signs the UTF-8 bytes of the string with HMAC-SHA256 and returns the 32-byte hash as
        /// Base64, which is 44 characters.
        /// </summary>
        private string CreateHmacSignature(string unsignedString, byte[] key)
        {
            if (string.IsNullOrEmpty(unsignedString))
            {
                throw new ArgumentNullException("unsignedString");
            }

            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            byte[] unicodeText = Encoding.UTF8.GetBytes(unsignedString);

            // A new HMAC instance is created for each signature and disposed by the using block
            // after one hash.
            using (var hasher = new HMACSHA256(key))
            {
                return Convert.ToBase64String(hasher.ComputeHash(unicodeText));
            }
        }

    }
}
