// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm. There is no network: a request is handed,
// in process, to the server that the start program registered for the URL's host.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Answered on the frame after it is yielded (the first keepWaiting check sends it, the next one
    /// answers): text, or error and "" when no server is registered for the host.
    /// </summary>
    public class WWW : CustomYieldInstruction
    {
        static readonly Dictionary<string, Func<string, Dictionary<string, string>, string>> servers =
            new Dictionary<string, Func<string, Dictionary<string, string>, string>>(StringComparer.OrdinalIgnoreCase);

        readonly Dictionary<string, string> fields;
        bool sent;

        /// <summary>handler(url, form fields) gives the body of the answer to a request to host.</summary>
        public static void RegisterServer(string host, Func<string, Dictionary<string, string>, string> handler)
            => servers[host] = handler;

        public WWW(string url) : this(url, (byte[])null) { }
        public WWW(string url, WWWForm form) : this(url, form.data) { }

        public WWW(string url, byte[] postData)
        {
            this.url = url;
            fields = WWWForm.Parse(postData);
        }

        public string url { get; }
        public string text { get; private set; } = "";
        public string error { get; private set; }
        public bool isDone { get; private set; }

        public override bool keepWaiting
        {
            get
            {
                if (!sent) return sent = true;
                if (!isDone) Answer();
                return false;
            }
        }

        void Answer()
        {
            isDone = true;
            if (Uri.TryCreate(url, UriKind.Absolute, out var uri) && servers.TryGetValue(uri.Host, out var handler))
                text = handler(url, fields) ?? "";
            else
                error = "Cannot resolve destination host";
        }
    }

    /// <summary>Fields sent url-encoded (name=value&amp;...), as Unity sends a form without files.</summary>
    public class WWWForm
    {
        readonly List<string> pairs = new List<string>();

        public void AddField(string fieldName, string value)
            => pairs.Add(WebUtility.UrlEncode(fieldName) + "=" + WebUtility.UrlEncode(value));

        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", pairs));

        internal static Dictionary<string, string> Parse(byte[] data)
        {
            var fields = new Dictionary<string, string>();
            if (data == null) return fields;
            foreach (var pair in Encoding.UTF8.GetString(data).Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                fields[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return fields;
        }
    }
}
