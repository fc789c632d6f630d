/*
 * Talks to Azure Blob Storage over HTTP using Shared Key signing. It can download a blob to disk
 * with an MD5 check, upload small content in one PUT, upload large content as a chain of blocks
 * followed by a block list commit, and list a container's blobs with their MD5s. Each public
 * operation builds a string to sign from the verb, selected headers and the resource path, signs
 * it with the account key from the login object, and sends a BestHTTP request carrying the same
 * date and version that were signed. Responses go through DefaultHandler, which runs a success
 * action or a failure action. Every operation except ListBlobs passes a failure action that calls
 * the same method again, which recomputes the date and signature. Large uploads are strictly
 * sequential: each block starts from the previous block's completion callback, and the list is
 * sent only after the last block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Xml;
using BestHTTP;
using Common.Utils;
using ICSharpCode.SharpZipLib.Zip;
using LpClient.AzureStorage.Login;
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
using System.Security.Authentication;

namespace LpClient.AzureStorage
{
    public class AzureBlobStorageConnection
    {
        #region Attributes
        /// <summary>
        /// Supplies the account name, container, endpoint, key bytes, authorization scheme and
        /// public flag, and is read on every call.
        /// </summary>
        private readonly AzureStorageLogin _azureStorageLogin;
        #endregion
        #region Constructor
        public AzureBlobStorageConnection(AzureStorageLogin azureStorageLogin)
        {
            _azureStorageLogin = azureStorageLogin;
        }
        #endregion
        #region Constants
        /// <summary>
        /// Sent as x-ms-version and also signed inside the canonical headers, so both places must
        /// carry the same value or the signature will not match.
        /// </summary>
        const string MsVersion = "2015-04-05";
        #endregion
        #region Methods
        /// <summary>
        /// Downloads a blob into pathToSave, either flat by file name or keeping the blob's folder
        /// path. Data arrives as streamed fragments that are appended to disk, and the whole file
        /// is checked against the response's content-md5 header at the end. A failed response or a
        /// hash mismatch starts the download again from scratch.
        /// </summary>
        public void GetBlob(string blob, string pathToSave, bool saveBlobHierarchy, Action onDownloadFinished = null, Action<float> onProgress = null, Action onDiskWriteException = null)
        {
            // With no slash, LastIndexOf returns -1, so Substring(0) keeps the whole name; for
            // "a/b/c.bin" the file name is "c.bin".
            int lastSlashIndex = blob.LastIndexOf("/", StringComparison.Ordinal);
            string fileName = blob.Substring(lastSlashIndex + 1);

            string resourceLocation = string.Format("{0}/{1}", _azureStorageLogin.Container, blob);
            // With saveBlobHierarchy true, blob "a/b/c.bin" under "dl" maps to "dl/a/b/c.bin";
            // with false, it maps to "dl/c.bin".
            string fullLocalPath = string.Format("{0}/{1}", pathToSave, saveBlobHierarchy ? blob : fileName);
            // A name such as "../x" would resolve above pathToSave; the check throws before
            // anything is deleted, created or requested.
            if (!IsInsideFolder(pathToSave, fullLocalPath))
            {
                throw new ArgumentException("The blob name resolves outside the destination folder", "blob");
            }

            // RFC 1123 date in invariant culture; the same string is signed and sent as x-ms-date,
            // so the two cannot drift apart.
            var now               = DateTime.UtcNow.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
            // Canonical headers are the x-ms- headers, lowercase, sorted by name, one per line,
            // with the same values that are added to the request below.
            var canonicalizedHeaders = string.Format("x-ms-date:{0}\nx-ms-version:{1}", now, MsVersion);
            var canonicalizedResource = string.Format("/{0}/{1}", _azureStorageLogin.Account, resourceLocation);
            // The string to sign is the verb followed by eleven standard header slots in fixed
            // order, from Content-Encoding to Range. A GET fills none of them, so eleven empty
            // lines separate the verb from the canonical headers and resource.
            var canonicalizedString = string.Format("{0}\n\n\n\n\n\n\n\n\n\n\n\n{1}\n{2}", HTTPMethods.Get.ToString().ToUpper(),
                                                    canonicalizedHeaders, canonicalizedResource);
            string authorizationHeader = CreateAuthorizationHeader(canonicalizedString);

            // Fragments are appended, so any earlier file at this path must go first; each retry
            // re-enters here and also starts from an empty file.
            if (File.Exists(fullLocalPath))
            {
                File.Delete(fullLocalPath);
            }

            // Creates every missing parent folder; for "dl/a/b/c.bin" that is "dl/a/b".
            Directory.CreateDirectory(Path.GetDirectoryName(fullLocalPath));

            // The endpoint is joined by plain concatenation, so BlobEndPoint must end with a slash
            // for the container name to form its own path segment.
            Uri endpoint = new Uri(_azureStorageLogin.BlobEndPoint + resourceLocation);

            // With streaming on, this callback can run several times as fragments arrive, and only
            // the last run sees IsStreamingFinished true.
            var request = new HTTPRequest(endpoint, HTTPMethods.Get, (r, response) =>
                {
                    DefaultHandler(r, response, () =>
                        {
                            // Each batch of fragments is appended in arrival order, so the file
                            // grows in blob order.
                            List<byte[]> streamedData = response.GetStreamedFragments();
                            try
                            {
                                if (streamedData != null)
                                {
                                    // FileMode.Append creates the file on the first batch and
                                    // extends it on later ones; the stream is closed after each
                                    // batch, so the final read below sees every written byte.
                                    using (FileStream fileStream = new FileStream(fullLocalPath, FileMode.Append))
                                    {
                                        foreach (byte[] data in streamedData)
                                        {
                                            fileStream.Write(data, 0, data.Length);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failed write aborts the request and reports through
                                // onDiskWriteException, if one was given.
                                r.Abort();
                                if (onDiskWriteException != null)
                                {
                                    onDiskWriteException();
                                }
                            }

                            //final response -> we downloaded all the file input the stream
                            if (response.IsStreamingFinished)
                            {
                                //Generate MD5 from the blob downloaded
                                string fileMd5 = response.GetHeaderValues("content-md5")[0];
                                // The whole file is read back into memory to hash it. The
                                // comparison below is plain string equality, so GetMd5Hash must
                                // produce the same text form as the service's header.
                                byte[] bytesContent = File.ReadAllBytes(fullLocalPath);
                                string currentFileMd5 = bytesContent.GetMd5Hash();

                                //If everything went OK, then we execute the callback
                                if (fileMd5.Equals(currentFileMd5))
                                {
                                    if (onDownloadFinished != null)
                                    {
                                        onDownloadFinished();
                                    }
                                }
                                else //Otherwise we download the blob again
                                {
                                    // Runs the whole method again with the same arguments: the
                                    // local file is deleted, a new request is signed, and this
                                    // repeats until the hashes agree.
                                    GetBlob(blob, pathToSave, saveBlobHierarchy, onDownloadFinished, onProgress, onDiskWriteException);
                                }
                            }
                        }, () => GetBlob(blob, pathToSave, saveBlobHierarchy, onDownloadFinished, onProgress, onDiskWriteException));
                });

            // Reports a percentage from 0 to 100, for example 25 after 3 MB of 12 MB. When length
            // is 0, the float division yields NaN or infinity.
            request.OnProgress = (originalRequest, downloaded, length) =>
                {
                    //From 0 -> 100
                    float progress = ((float)downloaded / (float)length) * 100f;

                    if (onProgress != null)
                    {
                        onProgress(progress);
                    }
                };

            // Each streamed fragment holds up to 1024 * 1024 bytes, so disk writes happen in
            // pieces of that size rather than once for the whole blob.
            request.StreamFragmentSize = 1024 * 1024;         //Set up the fragmentSize to 1 MB
            request.UseStreaming = true;                        //Download the blob by fragments input memory
            // With caching off, every attempt, including retries, goes to the service.
            request.DisableCache = true;

            request.AddHeader("x-ms-date", now);
            request.AddHeader("x-ms-version", MsVersion);
            // Public containers accept unsigned reads, so the signature is computed every time but
            // only sent for private ones.
            if (!_azureStorageLogin.IsContainerPublic)
            {
                request.AddHeader("Authorization", authorizationHeader);
            }

            request.Send();
        }

        /// <summary>
        /// Uploads the whole content as one block blob in a single signed PUT. Throws
        /// AuthenticationException for a public container, and repeats the same upload on any
        /// failed response.
        /// </summary>
        public void PutBlob(string blobName, byte[] blobContent, Action onPutBlobCompleted = null)
        {
            if (_azureStorageLogin.IsContainerPublic)
            {
                throw new AuthenticationException("The container must be private");
            }

            // The content's MD5 is both sent as Content-MD5 and signed in its slot, so the service
            // can check the body and the signature covers that hash.
            MD5 md5Service = MD5.Create();
            md5Service.ComputeHash(blobContent);
            string md5 = Convert.ToBase64String(md5Service.Hash);

            // Signed as a byte count; for 1,000 bytes, the fourth line of the string to sign is
            // "1000".
            int contentLength    = blobContent.Length;
            string resourceLocation = string.Format("{0}/{1}", _azureStorageLogin.Container, blobName);

            var now               = DateTime.UtcNow.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
            var blobType          = "BlockBlob";

            // x-ms-blob-type sorts before x-ms-date and x-ms-version, which is why it comes first.
            var canonicalizedHeaders = string.Format("x-ms-blob-type:{0}\nx-ms-date:{1}\nx-ms-version:{2}",
                                                     blobType, now, MsVersion);
            var canonicalizedResource = string.Format("/{0}/{1}", _azureStorageLogin.Account, resourceLocation);
            // After the verb come empty encoding and language slots, the length, the MD5, and then
            // seven empty slots from Content-Type to Range.
            var canonicalizedString = string.Format("{0}\n\n\n{1}\n{2}\n\n\n\n\n\n\n\n{3}\n{4}",
                                                    HTTPMethods.Put.ToString().ToUpper(),
                                                    contentLength, md5, canonicalizedHeaders, canonicalizedResource);
            string authorizationHeader = CreateAuthorizationHeader(canonicalizedString);

            Uri endpoint = new Uri(_azureStorageLogin.BlobEndPoint + resourceLocation);

            var request = new HTTPRequest(endpoint, HTTPMethods.Put, (r, response) =>
                {
                    DefaultHandler(r, response, () =>
                        {
                            if (onPutBlobCompleted != null)
                            {
                                onPutBlobCompleted();
                            }
                        }, () => PutBlob(blobName, blobContent, onPutBlobCompleted));
                });
            request.OnUploadProgress += (originalRequest, uploaded, length) =>
                {
                    float progress = ((float) uploaded / (float) length) * 100f;
                };

            // The body and the headers below must match exactly what was signed above.
            request.RawData = blobContent;
            request.AddHeader("x-ms-blob-type", blobType);
            request.AddHeader("x-ms-date", now);
            request.AddHeader("x-ms-version", MsVersion);
            request.AddHeader("Content-MD5", md5);
            request.AddHeader("Authorization", authorizationHeader);

            request.Send();
        }

        /// <summary>
        /// Reads the whole file into memory before uploading it by blocks; File.ReadAllBytes throws
        /// if the file is missing.
        /// </summary>
        public void PutBigBlob(string blob, string pathToFile, Action onUploadCompleted = null)
        {
            byte[] blobContent = File.ReadAllBytes(pathToFile);
            PutBigBlob(blob, blobContent, onUploadCompleted);
        }

        /// <summary>
        /// Splits the content into blocks of up to 4 MB, uploads them one after another, and
        /// commits them with a list carrying the MD5 of the whole content. Throws
        /// AuthenticationException for a public container.
        /// </summary>
        public void PutBigBlob(string blob, byte[] blobContent, Action onUploadCompleted = null)
        {
            if (_azureStorageLogin.IsContainerPublic)
            {
                throw new AuthenticationException("The container must be private");
            }

            // A 10 MB upload becomes blocks of 4, 4 and 2 MB.
            int maxBlockSize = 4 * 1024 * 1024;     //Max block size on azure 4 MB
            int currentByteOffset = 0;

            // One MD5 instance serves every block hash and the final whole-content hash, which
            // works only because blocks are hashed one after another.
            MD5 md5Service = MD5.Create();
            var blockList = new List<string>();

            UploadBlockByBlock(blob, blobContent, blockList, maxBlockSize, currentByteOffset, md5Service,
                              onUploadCompleted);
        }

        /// <summary>
        /// Uploads the block at currentByteOffset, then, from its completion callback, either
        /// recurses for the next block or commits the list after the last one. Offset and size are
        /// passed as values, while blockList is shared across calls and grows in upload order.
        /// </summary>
        private void UploadBlockByBlock(string blob, byte[] blobContent, List<string> blockList, int maxBlockSize, int currentByteOffset, MD5 md5Service, Action onUploadCompleted)
        {
            // The remaining bytes, capped at maxBlockSize: at offset 8 MB of a 10 MB array this
            // gives 2 MB. Empty content gives 0, so one empty block is still uploaded before the
            // commit.
            int currentBlockSize = Mathf.Clamp(blobContent.Length - currentByteOffset, 0, maxBlockSize);

            byte[] block = new byte[currentBlockSize];
            Array.Copy(blobContent, currentByteOffset, block, 0, currentBlockSize);

            // The block's MD5 becomes both its id and its Content-MD5; blocks with identical bytes
            // get identical ids, and the id appears once per occurrence in the list.
            md5Service.ComputeHash(block);
            var blockId = Convert.ToBase64String(md5Service.Hash);

            // Runs only after the service accepted the block, because PutBlock repeats itself on
            // failure, so this continuation never sees a failed block.
            PutBlock(blob, blockId, block, () =>
                {
                    //save the base64 bloicId to the block list
                    blockList.Add(blockId);

                    //move to next block
                    currentByteOffset += currentBlockSize;
                    // For 10 MB, the offset moves through 4, 8 and then 10 MB, and the last value
                    // ends the chain.
                    if (currentByteOffset < blobContent.Length)
                    {
                        //upload next block
                        UploadBlockByBlock(blob, blobContent, blockList, maxBlockSize, currentByteOffset, md5Service, onUploadCompleted);
                    }
                    else
                    {
                        // Hashes the full content rather than the blocks, so the committed blob
                        // stores the whole-file MD5 that ListBlobs and GetBlob later read.
                        md5Service.ComputeHash(blobContent);
                        var bigBlockMd5 = Convert.ToBase64String(md5Service.Hash);

                        //ok, all blocks uploaded, finalize the upload by sending the block list in a PUT (comp=blocklist)
                        PutBlockList(blob, bigBlockMd5, blockList, () =>
                            {
                                if (onUploadCompleted != null)
                                {
                                    onUploadCompleted();
                                }
                            });
                    }
                });
        }

        /// <summary>
        /// Uploads one uncommitted block under blockId; requires a private container and sends
        /// itself again on any failed response.
        /// </summary>
        public void PutBlock(string blob, string blockId, byte[] blockContent, Action onPutBlobCompleted = null)
        {
            // A block represents a piece of a blob. Each block is identified by a block ID.
            // When you upload a block to a blob with Put Block, it is associated with the specified blob,
            // but it does not become part of the blob until you call Put Block List and include its block ID.
            // Blocks that have been successfully uploaded but not committed can be retrieved by calling Get Block List.

            if (_azureStorageLogin.IsContainerPublic)
            {
                throw new AuthenticationException("The container must be private");
            }

            int contentLength = blockContent.Length;
            // Base64 ids can contain '+', '/' and '=', so the id is URL-escaped in the query,
            // while the canonical resource below uses the raw id.
            string resourceLocation = string.Format("{0}/{1}?comp=block&blockid={2}",
                                            _azureStorageLogin.Container, blob, WWW.EscapeURL(blockId));

            var now = DateTime.UtcNow.ToString("R", System.Globalization.CultureInfo.InvariantCulture);

            var canonicalizedHeaders = string.Format("x-ms-date:{0}\nx-ms-version:{1}",
                                                     now, MsVersion);

            // Query parameters are signed as name:value lines sorted by name, so blockid comes
            // before comp.
            var temporalString = string.Format("{0}/{1}\nblockid:{2}\ncomp:block", _azureStorageLogin.Container, blob,
                                               blockId);
            var canonicalizedResource = string.Format("/{0}/{1}", _azureStorageLogin.Account, temporalString);
            var canonicalizedString = string.Format("{0}\n\n\n{1}\n{2}\n\n\n\n\n\n\n\n" + "{3}\n" + "{4}",
                                                    HTTPMethods.Put.ToString().ToUpper(),
                                                    contentLength, blockId, canonicalizedHeaders, canonicalizedResource);
            string authorizationHeader = CreateAuthorizationHeader(canonicalizedString);

            Uri endpoint = new Uri(_azureStorageLogin.BlobEndPoint + resourceLocation);

            var request = new HTTPRequest(endpoint, HTTPMethods.Put,
                                          (r, response) =>
                                          {
                                              DefaultHandler(r, response, () =>
                                                  {
                                                      if (onPutBlobCompleted != null)
                                                      {
                                                          onPutBlobCompleted();
                                                      }
                                                  }, () => PutBlock(blob, blockId, blockContent, onPutBlobCompleted));
                                          });
            request.RawData = blockContent;
            request.UploadLength = contentLength;    // We must set this up to indicate the content-length of the content uploaded

            request.AddHeader("x-ms-date", now);
            request.AddHeader("x-ms-version", MsVersion);
            // Because the block id is the block's MD5, it also serves as the Content-MD5 check on
            // the body.
            request.AddHeader("Content-MD5", blockId);
            request.AddHeader("Authorization", authorizationHeader);

            request.Send();
        }

        /// <summary>
        /// Commits the uploaded blocks, in list order, as the blob's content and sets the blob's
        /// stored MD5 to blobMd5. Requires a private container; any failed response sends the same
        /// list again.
        /// </summary>
        public void PutBlockList(string blob, string blobMd5, List<string> blockList, Action onPutBlobCompleted = null)
        {
            if (_azureStorageLogin.IsContainerPublic)
            {
                throw new AuthenticationException("The container must be private");
            }

            // A block represents a piece of a blob. Each block is identified by a block ID.
            // When you upload a block to a blob with Put Block, it is associated with the specified blob,
            // but it does not become part of the blob until you call Put Block List and include its block ID.
            // Blocks that have been successfully uploaded but not committed can be retrieved by calling Get Block List.

            //The block list is an XML file with the following format:
            /*
                <?xml version="1.0" encoding="utf-8"?>
                <BlockList>
                  <Committed>first-base64-encoded-block-id</Committed>
                  <Uncommitted>second-base64-encoded-block-id</Uncommitted>
                  <Latest>third-base64-encoded-block-id</Latest>
                </BlockList>
            */

            StringBuilder blockListStringBuilder = new StringBuilder();

            blockListStringBuilder.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            blockListStringBuilder.Append("<BlockList>");
            // Entry order sets byte order in the committed blob, so the list must stay in upload
            // order.
            for (int i = 0; i < blockList.Count; i++)
            {
                blockListStringBuilder.Append("<Latest>" + blockList[i] + "</Latest>"); //We use <Latest> because we're uploading from 0 the file
            }
            blockListStringBuilder.Append("</BlockList>");

            // These exact UTF-8 bytes are the body, and the signed Content-Length and Content-MD5
            // are computed on them.
            byte[] blockListBytes = Encoding.UTF8.GetBytes(blockListStringBuilder.ToString());

            MD5 md5Service = MD5.Create();
            md5Service.ComputeHash(blockListBytes);
            string md5 = Convert.ToBase64String(md5Service.Hash);

            string resourceLocation = string.Format("{0}/{1}?comp=blocklist", _azureStorageLogin.Container, blob);

            var now = DateTime.UtcNow.ToString("R", System.Globalization.CultureInfo.InvariantCulture);

            // x-ms-blob-content-md5 is an x-ms- header, so it is signed too, and it sorts first.
            var canonicalizedHeaders = string.Format("x-ms-blob-content-md5:{0}\nx-ms-date:{1}\nx-ms-version:{2}",
                                                     blobMd5, now, MsVersion);

            var temporalString = string.Format("{0}/{1}\ncomp:blocklist", _azureStorageLogin.Container, blob);
            var canonicalizedResource = string.Format("/{0}/{1}", _azureStorageLogin.Account, temporalString);
            var canonicalizedString = string.Format("{0}\n\n\n{1}\n{2}\n\n\n\n\n\n\n\n{3}\n{4}",
                                                    HTTPMethods.Put.ToString().ToUpper(),
                                                    blockListBytes.Length, md5, canonicalizedHeaders, canonicalizedResource);
            string authorizationHeader = CreateAuthorizationHeader(canonicalizedString);

            Uri endpoint = new Uri(_azureStorageLogin.BlobEndPoint + resourceLocation);

            var request = new HTTPRequest(endpoint, HTTPMethods.Put,
                                          (r, response) =>
                                          {
                                              DefaultHandler(r, response, () =>
                                                  {
                                                      if (onPutBlobCompleted != null)
                                                      {
                                                          onPutBlobCompleted();
                                                      }
                                                  }, () => PutBlockList(blob, blobMd5, blockList, onPutBlobCompleted));
                                          });
            request.RawData = blockListBytes;
            request.UploadLength = blockListBytes.Length;

            request.AddHeader("x-ms-blob-content-md5", blobMd5);
            request.AddHeader("x-ms-date", now);
            request.AddHeader("x-ms-version", MsVersion);
            request.AddHeader("Content-MD5", md5);
            request.AddHeader("Authorization", authorizationHeader);

            request.Send();
        }

        /// <summary>
        /// Lists the container's blobs as a map from blob name to stored Content-MD5; entries
        /// lacking a Name, Properties or Content-MD5 are left out. On failure, the callback
        /// receives null and no retry is made.
        /// </summary>
        public void ListBlobs(Action<Dictionary<string, string>> onListRetrieved)
        {
            // A container-level operation: restype=container with comp=list, and no blob path in
            // the resource.
            string resourceLocation = string.Format("{0}?{1}", _azureStorageLogin.Container, "restype=container&comp=list");

            var now = DateTime.UtcNow.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
            var canonicalizedHeaders = string.Format("x-ms-date:{0}\nx-ms-version:{1}",
                                                     now, MsVersion);
            // Query parameters are signed sorted by name, comp before restype, each as name:value
            // on its own line.
            var canonicalizedResource = string.Format("/{0}/{1}\ncomp:list\nrestype:container", _azureStorageLogin.Account, _azureStorageLogin.Container);
            var canonicalizedString = string.Format("{0}\n\n\n\n\n\n\n\n\n\n\n\n{1}\n{2}",
                                                    HTTPMethods.Get.ToString().ToUpper(),
                                                    canonicalizedHeaders, canonicalizedResource);
            string authorizationHeader = CreateAuthorizationHeader(canonicalizedString);

            Uri endpoint = new Uri(_azureStorageLogin.BlobEndPoint + resourceLocation);

            var request = new HTTPRequest(endpoint, HTTPMethods.Get, (r, response) =>
                {
                    // Starts null; on success it becomes a dictionary, which is empty if the
                    // listing has no blobs.
                    Dictionary<string, string> blobsList = null;

                    DefaultHandler(r, response, () =>
                        {
                            blobsList = new Dictionary<string, string>();

                            XmlDocument xmlDocument = new XmlDocument();
                            // The leading mark is stripped before parsing; LoadXml throws on
                            // malformed text, and nothing here catches that.
                            xmlDocument.LoadXml(RemoveBomFromUtf8Xml(response.DataAsText));
                            XmlElement documentElement = xmlDocument.DocumentElement;
                            if (documentElement != null)
                            {
                                XmlNode blobs = documentElement.SelectSingleNode("Blobs");
                                if (blobs != null)
                                {
                                    foreach (XmlNode blobNode in blobs.ChildNodes)
                                    {
                                        XmlNode blobName = blobNode.SelectSingleNode("Name");
                                        XmlNode blobProperties = blobNode.SelectSingleNode("Properties");

                                        if (blobName != null && blobProperties != null)
                                        {
                                            XmlNode blobPropertyMd5 = blobProperties.SelectSingleNode("Content-MD5");
                                            if (blobPropertyMd5 != null)
                                            {
                                                // Add throws if a name repeats within one response.
                                                blobsList.Add(blobName.InnerText, blobPropertyMd5.InnerText);
                                            }
                                        }
                                    }
                                }
                            }

                            // The caller gets the dictionary on this success path and null on the
                            // failure path, and only one of the two happens per response.
                            onListRetrieved(blobsList);
                        }, () => onListRetrieved(null));
                });

            request.AddHeader("x-ms-date", now);
            request.AddHeader("x-ms-version", MsVersion);
            if (!_azureStorageLogin.IsContainerPublic)
            {
                request.AddHeader("Authorization", authorizationHeader);
            }
            request.Send();
        }

        /// <summary>
        /// Encodes to UTF-8, drops the first three bytes (the size of a UTF-8 byte order mark) and
        /// decodes the rest. The input must start with that mark, and a string shorter than three
        /// UTF-8 bytes makes GetString throw.
        /// </summary>
        public string RemoveBomFromUtf8Xml(string document)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(document);
            return System.Text.Encoding.UTF8.GetString(bytes, 3, bytes.Length - 3);
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Turns a string to sign into the Authorization value "scheme account:signature"; an empty
        /// or null string throws ArgumentNullException.
        /// </summary>
        private string CreateAuthorizationHeader(string canonicalizedString)
        {
            if (string.IsNullOrEmpty(canonicalizedString))
            {
                throw new ArgumentNullException("canonicalizedString");
            }

            string signature = CreateHmacSignature(canonicalizedString, _azureStorageLogin.Key);
            string authorizationHeader = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "{0} {1}:{2}",
                _azureStorageLogin.SharedKeyAuthorizationScheme,
                _azureStorageLogin.Account,
                signature);

            return authorizationHeader;
        }

        /// <summary>
        /// HMAC-SHA256 over the string's UTF-8 bytes, keyed with the account key and returned as
        /// Base64. A one-byte difference from what the service rebuilds gives a different
        /// signature, which is why each request's headers must mirror its string to sign.
        /// </summary>
        private string CreateHmacSignature(string unsignedString, byte[] key)
        {
            if (string.IsNullOrEmpty(unsignedString))
            {
                throw new ArgumentNullException("unsignedString");
            }

            if (key == null) throw new ArgumentNullException("key");

            byte[] data = Encoding.UTF8.GetBytes(unsignedString);

            // The keyed hasher is disposed after one use, so each signature creates a fresh
            // instance.
            using (var hasher = new HMACSHA256(key))
            {
                return Convert.ToBase64String(hasher.ComputeHash(data));
            }
        }

        /// <summary>
        /// A non-null response with a success status runs onSuccess; a null response or an error
        /// status runs onFailure. A null action means that outcome is ignored.
        /// </summary>
        private void DefaultHandler(HTTPRequest originalRequest, HTTPResponse response, Action onSuccess = null, Action onFailure = null)
        {
            if (response != null)
            {
                if (response.IsSuccess)
                {
                    if (onSuccess != null)
                    {
                        onSuccess();
                    }
                }
                else
                {
                    //failed: the caller decides whether to ask again with a freshly signed request
                    if (onFailure != null)
                    {
                        onFailure();
                    }
                }
            }
            else
            {
                //failed: the caller decides whether to ask again with a freshly signed request
                if (onFailure != null)
                {
                    onFailure();
                }
            }
        }

        /// <summary>
        /// True only when path lies strictly below folder once both are made absolute; the folder
        /// itself does not count.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            // The trailing slash makes "dl" match "dl/x" but not "dl2/x".
            string fullFolder = Path.GetFullPath(string.Format("{0}/", folder));
            string fullPath = Path.GetFullPath(path);
            // The comparison is ordinal and case-sensitive; for folder "dl", "dl/a/b.bin" passes,
            // while "dl/../b.bin" resolves outside and fails.
            return fullPath.Length > fullFolder.Length &&
                   fullPath.StartsWith(fullFolder, StringComparison.Ordinal);
        }
        #endregion
    }
}
