// Stand-in for Unity's UI graphics (UnityEngine.UI: Graphic, Text, Image): they hold what they would show; nothing is drawn.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }
}
