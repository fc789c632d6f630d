/*
 * In test environments only, copies every Unity log message into a per-device text file under the
 * persistent data path, and on startup uploads the previous session's file gzip-compressed. Awake
 * picks the file names, starts the upload, then subscribes HandleLog, which appends to a shared
 * StringBuilder. WriteLogBuffer, invoked every second, drains that builder into the file with an
 * asynchronous append. OnDestroy unsubscribes and cancels the repeating call.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using LpClient.GameSystems;
using LpClient.Network;
using UnityEngine;
using System.Collections;
using Assets.UnityPackages.Common.Utilities;
using LpClient.ClientLogic;

namespace LpClient.Utility
{
public class LogUploader : MonoBehaviour
{
    private const string Delimiter = " | ";
    private const int FileSystemBlockSize = 1 << 12; // 4KB

    private readonly LogSender _logSender = new LogSender();
    private readonly StringBuilder _stringBuilder = new StringBuilder(2 << 13); // 16KB

    private string _currentLogFullPath;
    private string _currentLogName;
    private string _lastLogName;
    private string _relativePath;

    private void Awake()
    {
        // No need for performance purposes
        if (!EnvironmentLogic.IsTestEnviroment)
        {
            return;
        }

        // The trailing slash matters, because file names are concatenated straight onto this path.
        _relativePath = Application.persistentDataPath + "/";

        InitLogName();

        SendLastSessionLog();

        Application.logMessageReceived += HandleLog;

        // Flushes the buffer immediately and then once per second.
        InvokeRepeating("WriteLogBuffer", 0, 1);
    }

    private void OnDestroy()
    {
        Application.logMessageReceived -= HandleLog;

        CancelInvoke();
    }

    private void InitLogName()
    {
        var uid = !string.IsNullOrEmpty(Device.UID) ? Device.UID : Guid.Empty.ToString();
        var deviceName = SystemInfo.deviceName;

        var deviceModel = SystemInfo.deviceModel;

        // Characters other than letters, digits, underscore and hyphen are stripped so the result
        // works as a file name. An empty device UID is replaced by Guid.Empty.
        var cleanedUpBaseName = Regex.Replace(deviceModel + "_" + deviceName + "_" + uid, "[^a-zA-Z0-9_-]+",
            string.Empty);

        var inc = 0;
        // Walks the numbered files and stops at the first index n+1 that has no file, making n the
        // last session's log and n+1 the new one. Example: with _0 and _1 present the loop ends
        // with last = _1 and current = _2. With no files, last = _0, which does not exist, so
        // nothing is uploaded, and current = _1.
        do
        {
            _lastLogName = cleanedUpBaseName + "_" + inc++ + ".txt";
            _currentLogName = cleanedUpBaseName + "_" + inc + ".txt";
        } while (File.Exists(_relativePath + _currentLogName));

        _currentLogFullPath = _relativePath + _currentLogName;

        // Creates the empty file and closes the handle at once, so the exclusive opens in
        // WriteLogBuffer can succeed.
        var s = File.Create(_currentLogFullPath);
        s.Close();
    }

    private void SendLastSessionLog()
    {
        var lastLogPath = _relativePath + _lastLogName;
        if (!File.Exists(lastLogPath))
        {
            return;
        }

        StartCoroutine(ProcessAndUploadLog(lastLogPath));
    }
 
    private IEnumerator ProcessAndUploadLog(string previousLogPath)
    {
        var isDone = false;
        byte[] compressedData = null;
        // Reading and compressing run on a worker thread. The coroutine polls isDone once per
        // frame and sends only after the thread has set it.
        var logProcessingThread = new Thread(() =>
        {
            var originalData = File.ReadAllBytes(previousLogPath);

            compressedData = GzipCompressor.Compress(originalData);

            isDone = true;
        });

        logProcessingThread.Start();

        while (!isDone)
        {
            yield return null;
        }

        // Uploaded under the previous file's name with .gz appended.
        _logSender.SendLogs(_lastLogName + ".gz", compressedData);
    }

    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        _stringBuilder.Append(type).Append(Delimiter).Append(logString).Append(Delimiter).Append(stackTrace)
            .AppendLine();
    }

    private void WriteLogBuffer()
    {
        // The snapshot and the clear happen on the main thread before the write, so messages
        // logged during the asynchronous write go into the next flush.
        var buffer = Encoding.UTF8.GetBytes(_stringBuilder.ToString());
        _stringBuilder.Length = 0;

        // Every flush opens a new stream in append mode with asynchronous I/O enabled, and the
        // write callback closes it.
        var logStream = new FileStream(_currentLogFullPath, FileMode.Append, FileAccess.Write,
            FileShare.None, FileSystemBlockSize, true);

        logStream.BeginWrite(buffer, 0, buffer.Length, asyncResult =>
        {
            logStream.EndWrite(asyncResult);
            logStream.Close();
        }, logStream);
    }
}
}
