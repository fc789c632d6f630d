// Stand-in for the status server and the download host (configuration, localization) of the game
// server: HTTP on this machine only (HttpListener on a loopback address). /status answers as the status
// server does ({"Code","Message","Environment"}), /config the gzipped XML configuration file, /localization
// the gzipped key/value localization file of the asked language or the default one (the files ship with
// the client).
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using IxneBex.Logging.Common;

namespace GameServer
{
    public class StatusServerStandIn : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        readonly string _photonAddress;
        readonly string _prefix;
        readonly string _configFile;
        readonly string _localizationFile;

        public StatusServerStandIn(string host, int port, string photonAddress, string configFile, string localizationFile)
        {
            _configFile = configFile;
            _localizationFile = localizationFile;
            IPAddress address;
            if (!IPAddress.TryParse(host, out address) || !IPAddress.IsLoopback(address))
            {
                throw new ArgumentException("The status server stand-in serves this machine only: " + host);
            }
            if (port == 0)
            {
                port = FreePort(address);
            }
            _photonAddress = photonAddress;
            _prefix = "http://" + host + ":" + port + "/";
            _listener.Prefixes.Add(_prefix);
        }

        public string StatusUrl { get { return _prefix + "status"; } }
        public string ConfigUrl { get { return _prefix + "config"; } }
        public string LocalizationUrl { get { return _prefix + "localization/1"; } }

        // One language's key/value localization (its code, e.g. "de"); a language without a file
        // beside the default one gets the default.
        public string LocalizationUrlFor(string languageCode) { return _prefix + "localization/" + languageCode + "/1"; }

        public void Start()
        {
            _listener.Start();
            _listener.BeginGetContext(OnRequest, null);
        }

        void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(result);
                _listener.BeginGetContext(OnRequest, null);
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            catch (HttpListenerException)
            {
                return;
            }

            byte[] body;
            var path = context.Request.Url.AbsolutePath;
            try
            {
                body = Answer(context, path);
            }
            catch (Exception e)
            {
                LogManager.GetCurrentClassLogger().Error("GameServer: " + path + " failed: " + e.Message);
                context.Response.StatusCode = 500;
                body = new byte[0];
            }
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        byte[] Answer(HttpListenerContext context, string path)
        {
            byte[] body;
            if (path == "/status")
            {
                body = Encoding.UTF8.GetBytes("{\"Code\":\"Success\",\"Message\":\"" + _photonAddress + "\",\"Environment\":\"Production\"}");
                context.Response.ContentType = "application/json";
            }
            else if (path == "/config")
            {
                body = Gzip(File.ReadAllBytes(_configFile));
            }
            else if (path.StartsWith("/localization"))
            {
                body = Gzip(File.ReadAllBytes(LocalizationFile(path)));
            }
            else
            {
                context.Response.StatusCode = 404;
                body = new byte[0];
            }
            LogManager.GetCurrentClassLogger().Info("GameServer: HTTP " + path + " answered " + context.Response.StatusCode);
            return body;
        }

        string LocalizationFile(string path)
        {
            var parts = path.Split('/');
            if (parts.Length == 4)
            {
                // The language's file by its code, or by its code with a region (e.g. "pt-PT" for "pt").
                var folder = Path.GetDirectoryName(_localizationFile);
                var code = Path.GetFileName(parts[2]);
                var file = Directory.GetFiles(folder, code + ".xliff.xml").Concat(Directory.GetFiles(folder, code + "-*.xliff.xml")).FirstOrDefault();
                if (file != null)
                {
                    return file;
                }
            }
            return _localizationFile;
        }

        static byte[] Gzip(byte[] bytes)
        {
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    gzip.Write(bytes, 0, bytes.Length);
                }
                return output.ToArray();
            }
        }

        static int FreePort(IPAddress address)
        {
            var socket = new TcpListener(address, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
