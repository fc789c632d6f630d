// Stand-in for the Unity engine: WWW, a download a coroutine can wait on. file:// URLs read the local
// file; http(s) URLs are fetched only from this machine (loopback); any other host answers with an error.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient();

        readonly Task<byte[]> m_Task;
        byte[] m_Bytes;
        string m_Error;

        public WWW(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                m_Error = "Malformed URL";
                return;
            }
            if (uri.IsFile)
            {
                if (File.Exists(uri.LocalPath))
                    m_Bytes = File.ReadAllBytes(uri.LocalPath);
                else
                    m_Error = "Cannot find file " + uri.LocalPath;
                return;
            }
            // Other hosts fail here at once, whereas Unity's WWW sends the request over the
            // network.
            if (!uri.IsLoopback)
            {
                m_Error = "Cannot resolve destination host";
                return;
            }
            m_Task = s_Client.GetByteArrayAsync(uri);
        }

        public bool isDone
        {
            get
            {
                if (m_Task == null || !m_Task.IsCompleted)
                    return m_Task == null;
                if (m_Bytes == null && m_Error == null)
                {
                    if (m_Task.IsFaulted)
                        m_Error = m_Task.Exception.GetBaseException().Message;
                    else
                        m_Bytes = m_Task.Result;
                }
                return true;
            }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public string error
        {
            get { return isDone ? m_Error : null; }
        }

        public byte[] bytes
        {
            get { return isDone && m_Bytes != null ? m_Bytes : new byte[0]; }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s).Replace("%20", "+");
        }

        /// <summary>
        /// Empty in this stub; Unity's Dispose aborts a download that is still running.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
