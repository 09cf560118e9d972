// Stand-in for Unity's rendering side (Color, textures, sprites, materials, cameras, renderers, GL, Screen):
// plain holders, nothing is drawn.
// CONTRACT (skeleton): the UI and Networking files build on the members declared here.
using System;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    [Serializable]
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color yellow => new Color(1, 0.92156863f, 0.015686275f);
        public static Color magenta => new Color(1, 0, 1);
        public override bool Equals(object o) => o is Color c && c.r == r && c.g == g && c.b == b && c.a == a;
        public override int GetHashCode() => r.GetHashCode() ^ g.GetHashCode() << 2 ^ b.GetHashCode() >> 2 ^ a.GetHashCode();
        public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
    }

    [Serializable]
    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        public static implicit operator Color32(Color c) => new Color32(B(c.r), B(c.g), B(c.b), B(c.a));
        static byte B(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255);
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    [Serializable]
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        byte[] data;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        // Keeps the bytes; a PNG's header gives the size.
        public bool LoadImage(byte[] bytes)
        {
            // Unity decodes the image and returns false for unreadable data; here any non-empty
            // bytes are kept with true, and only a PNG header sets the size.
            if (bytes == null || bytes.Length == 0) return false;
            data = bytes;
            if (bytes.Length > 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G') { width = BigEndian(bytes, 16); height = BigEndian(bytes, 20); }
            return true;
        }
        static int BigEndian(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
        /// <summary>
        /// Unity encodes the pixels; here the loaded bytes come back as given, else a blank black
        /// PNG.
        /// </summary>
        public byte[] EncodeToPNG() => data ?? Png.Blank(Math.Max(1, width), Math.Max(1, height));
    }

    public sealed class RenderTexture : Texture { }

    public sealed class Sprite : Object
    {
        /// <summary>
        /// Rect and pivot are ignored and no texture is kept, unlike Unity.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture?.name };
    }

    public sealed class Shader : Object
    {
        public bool isSupported => true;
        /// <summary>
        /// Never null here, unlike Unity's Find for an unknown shader.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material(Shader shader) { name = shader?.name; }
        public void SetFloat(string property, float value) { }
        public void SetPass(int pass) { }
    }

    public class Renderer : Component
    {
        Material[] mats = { null };
        public bool enabled { get; set; } = true;
        /// <summary>
        /// No per-renderer copy is made, unlike Unity's material getter.
        /// </summary>
        public Material material { get => mats[0]; set => mats[0] = value; }
        public Material[] sharedMaterials { get => (Material[])mats.Clone(); set => mats = (Material[])value.Clone(); }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public enum CameraClearFlags { Skybox = 1 }

    public sealed class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
    }

    /// <summary>
    /// All no-ops; Unity's GL draws.
    /// </summary>
    public static class GL
    {
        public const int LINES = 1, QUADS = 7;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex3(float x, float y, float z) { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        /// <summary>
        /// Settable here with a fixed start; Unity's are read-only and give the real window size.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static int sleepTimeout { get; set; }
    }

    public enum CursorMode { Auto }
    public enum CursorLockMode { None }
    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public static class QualitySettings
    {
        public static int level { get; private set; } = 3;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
        public static void SetQualityLevel(int index) => level = index;
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects => true;
    }

    public static class ScreenCapture
    {
        // Writes a blank PNG of the screen's size where asked (relative paths from the working folder).
        public static void CaptureScreenshot(string filename)
        {
            // Unity captures the rendered frame; this writes a blank image at once.
            var dir = Path.GetDirectoryName(Path.GetFullPath(filename));
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(filename, Png.Blank(Screen.width, Screen.height));
        }
    }
}

namespace UnityEngine.StandIn
{
    // A blank (black, opaque) PNG of the given size.
    internal static class Png
    {
        internal static byte[] Blank(int w, int h)
        {
            var raw = new byte[(w * 4 + 1) * h];
            for (int y = 0; y < h; y++) for (int x = 0; x < w; x++) raw[y * (w * 4 + 1) + 1 + x * 4 + 3] = 255;
            var z = new MemoryStream(); z.WriteByte(0x78); z.WriteByte(0x01);
            using (var d = new System.IO.Compression.DeflateStream(z, System.IO.Compression.CompressionMode.Compress, true)) d.Write(raw, 0, raw.Length);
            uint s1 = 1, s2 = 0; foreach (var b in raw) { s1 = (s1 + b) % 65521; s2 = (s2 + s1) % 65521; }
            Be(z, s2 << 16 | s1);
            var png = new MemoryStream(); png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new MemoryStream(); Be(ihdr, (uint)w); Be(ihdr, (uint)h); ihdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", ihdr.ToArray()); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void Be(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            Be(s, (uint)data.Length); s.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFF;
            foreach (var b in body) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1)); }
            Be(s, ~crc);
        }
    }
}
