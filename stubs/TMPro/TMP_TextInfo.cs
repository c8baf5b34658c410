// Stand-in for TextMeshPro's TMP_TextInfo, TMP_CharacterInfo and TMP_LinkInfo (TextMeshPro, not available here).
namespace TMPro
{
    public class TMP_TextInfo
    {
        public int characterCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[8];
        public int linkCount;
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
    }

    public struct TMP_CharacterInfo
    {
        public char character;
    }

    /// <summary>
    /// Has GetLinkID but no GetLinkText, textComponent or link ID indices, unlike TextMeshPro's
    /// TMP_LinkInfo.
    /// </summary>
    public struct TMP_LinkInfo
    {
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;

        string m_LinkId;
        string m_LinkText;

        internal TMP_LinkInfo(string linkId, string linkText, int firstCharacterIndex)
        {
            m_LinkId = linkId;
            m_LinkText = linkText;
            linkTextfirstCharacterIndex = firstCharacterIndex;
            linkTextLength = linkText.Length;
        }

        public string GetLinkID()
        {
            return m_LinkId;
        }
    }
}
