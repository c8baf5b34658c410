// Stand-in for UnityEngine's TextAsset (Unity engine, not available here): a text file from Resources/.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] data;

        public TextAsset(string text)
        {
            data = Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(byte[] data)
        {
            this.data = data;
        }

        // The file's text (UTF-8, a byte order mark dropped).
        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(data);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }
    }
}
