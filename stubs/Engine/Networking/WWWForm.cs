// Stand-in for Unity's WWWForm: text fields as application/x-www-form-urlencoded, or multipart/form-data once a
// binary field is added.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        class Field { public string name, fileName, mimeType; public byte[] value; }
        readonly List<Field> fields = new List<Field>();
        readonly string boundary = "--------StandIn" + System.Guid.NewGuid().ToString("N");
        bool multipart;

        public void AddField(string fieldName, string value) =>
            fields.Add(new Field { name = fieldName, value = Encoding.UTF8.GetBytes(value) });

        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            fields.Add(new Field { name = fieldName, value = contents, fileName = fileName ?? fieldName + ".dat",
                                   mimeType = mimeType ?? "application/octet-stream" });
            multipart = true;
        }

        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            ["Content-Type"] = multipart ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded"
        };

        public byte[] data
        {
            get
            {
                var body = new MemoryStream();
                void Write(string s) { byte[] b = Encoding.UTF8.GetBytes(s); body.Write(b, 0, b.Length); }
                for (int i = 0; i < fields.Count; i++)
                {
                    Field f = fields[i];
                    if (!multipart)
                    {
                        Write((i > 0 ? "&" : "") + WebUtility.UrlEncode(f.name) + "=" + WebUtility.UrlEncode(Encoding.UTF8.GetString(f.value)));
                        continue;
                    }
                    Write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"" +
                          (f.fileName != null ? "; filename=\"" + f.fileName + "\"\r\nContent-Type: " + f.mimeType
                                              : "\r\nContent-Type: text/plain; charset=utf-8") + "\r\n\r\n");
                    body.Write(f.value, 0, f.value.Length);
                    Write("\r\n");
                }
                if (multipart) Write("--" + boundary + "--\r\n");
                return body.ToArray();
            }
        }
    }
}
