// Stand-in for BestHTTP's HTTPResponse (BestHTTP.HTTPResponse): status, body, headers and, for
// streamed requests, the fragments received since the last call.
using System.Collections.Generic;
using System.Text;

namespace BestHTTP
{
    public class HTTPResponse
    {
        readonly Dictionary<string, List<string>> _headers;
        List<byte[]> _fragments;
        string _dataAsText;

        internal HTTPResponse(int statusCode, byte[] data, Dictionary<string, List<string>> headers)
        {
            StatusCode = statusCode;
            Data = data;
            _headers = headers;
        }

        public int StatusCode { get; private set; }
        public byte[] Data { get; private set; }
        public bool IsStreamingFinished { get; private set; }

        public bool IsSuccess
        {
            get { return (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304; }
        }

        public string DataAsText
        {
            get
            {
                if (_dataAsText == null && Data != null)
                {
                    _dataAsText = Encoding.UTF8.GetString(Data);
                }
                return _dataAsText;
            }
        }

        public List<string> GetHeaderValues(string name)
        {
            List<string> values;
            return _headers.TryGetValue(name, out values) ? values : null;
        }

        public List<byte[]> GetStreamedFragments()
        {
            var fragments = _fragments;
            _fragments = null;
            return fragments;
        }

        internal void AddFragment(byte[] fragment, bool isLast)
        {
            if (_fragments == null)
            {
                _fragments = new List<byte[]>();
            }
            _fragments.Add(fragment);
            IsStreamingFinished = isLast;
        }
    }
}
