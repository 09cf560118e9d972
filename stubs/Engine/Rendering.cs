// Stand-in for Unity's assets used by the UI (Color, Texture2D, Sprite): plain holders, nothing is drawn.
// CONTRACT (skeleton): the UI and Networking files build on the members declared here.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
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
        public bool LoadImage(byte[] bytes) { data = bytes; return bytes != null && bytes.Length > 0; }
        public byte[] EncodeToPNG() => data;
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    [Serializable]
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }
}
