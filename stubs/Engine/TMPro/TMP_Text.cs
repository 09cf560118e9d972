// Stand-in for TextMesh Pro's text components: plain holders of their text.
namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text { get; set; } = "";
    }
}
