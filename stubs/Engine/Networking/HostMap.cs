// Stand-in plumbing for Unity's networking (not a Unity type): sends every absolute http(s) URL to the local
// stand-in server when the player or a test sets LocalServer, as LocalServer + "host/path?query".
namespace UnityEngine.Networking
{
    public static class HostMap
    {
        public static string LocalServer { get; set; }   // e.g. "http://127.0.0.1:5123/"; null = no mapping

        public static string Map(string url)
        {
            if (string.IsNullOrEmpty(LocalServer) || url == null || url.StartsWith(LocalServer)) return url;
            int scheme = url.IndexOf("://");
            if (scheme < 0) return url;
            string name = url.Substring(0, scheme).ToLowerInvariant();
            if (name != "http" && name != "https") return url;
            return LocalServer.TrimEnd('/') + "/" + url.Substring(scheme + 3);
        }
    }
}
