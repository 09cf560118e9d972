// Stands in for the game's web server: what a request carries (path, query and form fields, uploaded
// files, bearer token) and what a reply sends back. Forms come url-encoded or multipart (a WWWForm
// with binary fields, an HttpClient MultipartFormDataContent).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace GameServer
{
    /// <summary>
    /// Request.Read turns an HttpListenerRequest into a path with repeated slashes collapsed and
    /// outer slashes trimmed, a bearer token, and fields taken first from the query and then from a
    /// url-encoded or multipart body, so a body field overwrites a query field of the same name.
    /// Multipart parts are split on the boundary bytes: a part whose head has a filename goes to
    /// Files as an Upload, and any other named part goes to Fields. Reply holds a status, a content
    /// type and body bytes, with text and JSON encoded as UTF-8 without a byte-order mark.
    /// </summary>
    sealed class Upload
    {
        public string FileName;
        public byte[] Data;
    }

    sealed class Request
    {
        /// <summary>host/path without query, doubled and trailing slashes removed.</summary>
        public string Path;
        public string Bearer;
        public readonly Dictionary<string, string> Fields = new Dictionary<string, string>();
        public readonly Dictionary<string, Upload> Files = new Dictionary<string, Upload>();

        public string this[string name] => Fields.TryGetValue(name, out var v) ? v : null;

        public static Request Read(HttpListenerRequest http)
        {
            var r = new Request();
            string raw = http.RawUrl;
            int q = raw.IndexOf('?');
            r.Path = Regex.Replace(q < 0 ? raw : raw.Substring(0, q), "/+", "/").Trim('/');
            if (q >= 0) r.ReadUrlEncoded(raw.Substring(q + 1));
            string auth = http.Headers["Authorization"];
            if (auth != null && auth.StartsWith("Bearer ")) r.Bearer = auth.Substring(7).Trim();
            byte[] body;
            using (var ms = new MemoryStream()) { http.InputStream.CopyTo(ms); body = ms.ToArray(); }
            string type = http.ContentType ?? "";
            if (type.StartsWith("application/x-www-form-urlencoded")) r.ReadUrlEncoded(Encoding.UTF8.GetString(body));
            var boundary = Regex.Match(type, "boundary=\"?([^\";]+)\"?");
            if (type.StartsWith("multipart/form-data") && boundary.Success) r.ReadMultipart(body, boundary.Groups[1].Value);
            return r;
        }

        void ReadUrlEncoded(string text)
        {
            foreach (string pair in text.Split('&'))
            {
                if (pair.Length == 0) continue;
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq), value = eq < 0 ? "" : pair.Substring(eq + 1);
                Fields[Unescape(key)] = Unescape(value);
            }
        }

        static string Unescape(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

        void ReadMultipart(byte[] body, string boundary)
        {
            byte[] sep = Encoding.ASCII.GetBytes("--" + boundary), blank = { 13, 10, 13, 10 };
            int pos = IndexOf(body, sep, 0);
            while (pos >= 0)
            {
                int start = pos + sep.Length + 2;   // past the boundary's CRLF (or "--" at the end)
                int next = IndexOf(body, sep, start);
                if (next < 0) break;
                int headEnd = IndexOf(body, blank, start);
                if (headEnd < 0 || headEnd > next) break;
                string head = Encoding.UTF8.GetString(body, start, headEnd - start);
                var data = new byte[Math.Max(0, next - 2 - (headEnd + 4))];   // the part ends with CRLF
                Array.Copy(body, headEnd + 4, data, 0, data.Length);
                string name = Param(head, "name"), file = Param(head, "filename");
                if (name != null && file != null) Files[name] = new Upload { FileName = file, Data = data };
                else if (name != null) Fields[name] = Encoding.UTF8.GetString(data);
                pos = next;
            }
        }

        static string Param(string head, string key)
        {
            var m = Regex.Match(head, "[; ]" + key + "=(\"([^\"]*)\"|[^;\\r\\n]*)");
            return m.Success ? (m.Groups[2].Success ? m.Groups[2].Value : m.Groups[1].Value.Trim()) : null;
        }

        static int IndexOf(byte[] hay, byte[] needle, int from)
        {
            for (int i = from; i <= hay.Length - needle.Length; i++)
            {
                int k = 0;
                while (k < needle.Length && hay[i + k] == needle[k]) k++;
                if (k == needle.Length) return i;
            }
            return -1;
        }
    }

    sealed class Reply
    {
        public int Status;
        public string Type;
        public byte[] Body;

        public static Reply Text(string text, int status = 200) =>
            new Reply { Status = status, Type = "text/plain; charset=utf-8", Body = new UTF8Encoding(false).GetBytes(text) };

        public static Reply Json(object value, int status = 200) => JsonText(JsonConvert.SerializeObject(value), status);

        public static Reply JsonText(string json, int status = 200) =>
            new Reply { Status = status, Type = "application/json", Body = new UTF8Encoding(false).GetBytes(json) };

        public static Reply Bytes(byte[] data, string type) => new Reply { Status = 200, Type = type, Body = data };
    }
}
