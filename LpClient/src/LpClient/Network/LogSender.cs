/*
 * Uploads log bytes that are already compressed as a named blob. Each LogSender creates its own
 * AzureBlobStorageConnection and uses it for every upload.
 */
using System;
using LpClient.Network.Azure;

namespace LpClient.Network
{
    public class LogSender
    {
        private readonly AzureBlobStorageConnection _azureBlobStorageConnection;
        
        public LogSender()
        {
            _azureBlobStorageConnection = new AzureBlobStorageConnection();
        }

        /// <summary>
        /// logName is passed on as the blob name, and no compression happens here.
        /// </summary>
        public void SendLogs(String logName, byte[] compressedData)
        {
            _azureBlobStorageConnection.PutBlob(logName, compressedData);
        }
    }
}
