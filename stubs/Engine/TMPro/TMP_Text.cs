// Stand-in for TextMesh Pro's text components (TMP_Text, TextMeshProUGUI, TextMeshPro) and their link data.
// Nothing is drawn. For link hit-tests the text is laid out in fixed cells: the visible characters (rich-text tags
// removed, <br> and '\n' start a new line) run right from the object's position (top-left corner), CharWidth x LineHeight each.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        internal const float CharWidth = 10f, LineHeight = 20f;
        string m_text = "";
        TMP_TextInfo m_textInfo;

        public virtual string text
        {
            get => m_text;
            set { m_text = value ?? ""; m_textInfo = null; }
        }

        /// <summary>
        /// Built lazily from the current text and dropped when text is set, so no mesh update is
        /// needed, unlike TextMesh Pro, where textInfo follows the last generated mesh.
        /// </summary>
        public TMP_TextInfo textInfo => m_textInfo ?? (m_textInfo = new TMP_TextInfo(this));
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_TextInfo
    {
        static readonly Regex Tag = new Regex(
            "<(/?)(link|br|b|i|u|s|color|size|align|font|mark|style|sub|sup|alpha|indent|line-height|lowercase|uppercase|" +
            "smallcaps|nobr|margin|pos|space|voffset|width|cspace|mspace|rotate|gradient|material|sprite)" +
            "(?:=(?:\"([^\"]*)\"|'([^']*)'|([^>]*)))?[^>]*>", RegexOptions.IgnoreCase);

        public TMP_LinkInfo[] linkInfo;
        public int linkCount;
        internal readonly string parsedText;   // the visible characters

        internal TMP_TextInfo(TMP_Text owner)
        {
            var visible = new StringBuilder();
            var links = new List<TMP_LinkInfo>();
            string openId = null;
            int openAt = 0, last = 0;
            foreach (Match m in Tag.Matches(owner.text))
            {
                visible.Append(owner.text, last, m.Index - last);
                last = m.Index + m.Length;
                string name = m.Groups[2].Value.ToLowerInvariant();
                if (name == "br") visible.Append('\n');
                if (name != "link") continue;
                if (m.Groups[1].Value == "")
                {
                    openId = (m.Groups[3].Success ? m.Groups[3] : m.Groups[4].Success ? m.Groups[4] : m.Groups[5]).Value.Trim();
                    openAt = visible.Length;
                }
                else if (openId != null)
                {
                    links.Add(new TMP_LinkInfo(openId, openAt, visible.Length - openAt, visible));
                    openId = null;
                }
            }
            visible.Append(owner.text, last, owner.text.Length - last);
            parsedText = visible.ToString();
            linkInfo = links.ToArray();
            linkCount = linkInfo.Length;
        }

        // The visible character at a layout cell, or -1.
        internal int CharacterAt(int line, int column)
        {
            int start = 0;
            for (int l = 0; l < line; l++)
            {
                start = parsedText.IndexOf('\n', start) + 1;
                if (start == 0) return -1;
            }
            int end = parsedText.IndexOf('\n', start);
            if (end < 0) end = parsedText.Length;
            return column < end - start ? start + column : -1;
        }

        // The layout cell (line, column) of a visible character.
        internal void CellOf(int index, out int line, out int column)
        {
            line = 0;
            int start = 0;
            for (int i = 0; i < index; i++)
                if (parsedText[i] == '\n') { line++; start = i + 1; }
            column = index - start;
        }
    }

    public struct TMP_LinkInfo
    {
        readonly string id, linkText;
        /// <summary>
        /// Internal here; in TextMesh Pro these fields are public.
        /// </summary>
        internal readonly int linkTextfirstCharacterIndex, linkTextLength;

        internal TMP_LinkInfo(string id, int first, int length, StringBuilder visible)
        {
            this.id = id;
            linkTextfirstCharacterIndex = first;
            linkTextLength = length;
            linkText = visible.ToString(first, length);
        }

        public string GetLinkID() => id;
        public string GetLinkText() => linkText;
    }

    public static class TMP_TextUtilities
    {
        // The index of the link under a screen position, or -1. The camera is ignored: overlay canvases only.
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            Vector3 origin = text.transform.position;
            float dx = position.x - origin.x, dy = origin.y - position.y;
            if (dx <= 0 || dy <= 0) return -1;
            TMP_TextInfo info = text.textInfo;
            int index = info.CharacterAt((int)(dy / TMP_Text.LineHeight), (int)(dx / TMP_Text.CharWidth));
            for (int i = 0; index >= 0 && i < info.linkCount; i++)
            {
                TMP_LinkInfo link = info.linkInfo[i];
                if (index >= link.linkTextfirstCharacterIndex && index < link.linkTextfirstCharacterIndex + link.linkTextLength) return i;
            }
            return -1;
        }
    }
}
