// Stand-in for TextMeshPro's TMP_Text and TextMeshProUGUI (TextMeshPro, not available here).
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        public string text = "";
        public int maxVisibleCharacters = 99999;

        [NonSerialized] TMP_TextInfo m_TextInfo;
        [NonSerialized] string m_ParsedText;

        // Characters and links of the current text; parsed again whenever the text has changed.
        public TMP_TextInfo textInfo
        {
            get
            {
                if (m_TextInfo == null || m_ParsedText != text)
                {
                    m_ParsedText = text;
                    m_TextInfo = Parse(text ?? "");
                }
                return m_TextInfo;
            }
        }

        // Rich-text tags are left out of the characters; <link="ID">...</link> makes a link.
        static TMP_TextInfo Parse(string s)
        {
            List<char> chars = new List<char>();
            List<TMP_LinkInfo> links = new List<TMP_LinkInfo>();
            string linkId = null;
            int linkStart = 0;
            int i = 0;
            while (i < s.Length)
            {
                int end = s[i] == '<' ? s.IndexOf('>', i + 1) : -1;
                // Any <...> with no < inside it is dropped as a tag, whether known or not.
                // TextMeshPro instead shows tags that it does not recognize as plain text.
                if (end > i + 1 && s.IndexOf('<', i + 1, end - i - 1) < 0)
                {
                    string tag = s.Substring(i + 1, end - i - 1).Trim();
                    if (tag.StartsWith("link=", StringComparison.OrdinalIgnoreCase))
                    {
                        linkId = tag.Substring(5).Trim().Trim('"', '\'');
                        linkStart = chars.Count;
                    }
                    else if (tag.Equals("/link", StringComparison.OrdinalIgnoreCase) && linkId != null)
                    {
                        string linkText = new string(chars.ToArray(), linkStart, chars.Count - linkStart);
                        links.Add(new TMP_LinkInfo(linkId, linkText, linkStart));
                        linkId = null;
                    }
                    i = end + 1;
                    continue;
                }
                chars.Add(s[i]);
                i++;
            }

            TMP_TextInfo info = new TMP_TextInfo();
            info.characterCount = chars.Count;
            info.characterInfo = new TMP_CharacterInfo[Math.Max(8, chars.Count)];
            for (int c = 0; c < chars.Count; c++)
            {
                info.characterInfo[c].character = chars[c];
            }
            info.linkCount = links.Count;
            info.linkInfo = links.ToArray();
            return info;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
