// Shared line formatting for the SDK stand-ins' printed lines (helper of the stand-ins, no SDK counterpart).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine.Analytics
{
    internal static class ParamFormat
    {
        // {k=v, k=v} with keys in ordinal order, so the line is the same whatever the dictionary's order.
        public static string Format<T>(IEnumerable<KeyValuePair<string, T>> parameters)
        {
            if (parameters == null)
            {
                return "{}";
            }
            var pairs = new List<KeyValuePair<string, T>>(parameters);
            pairs.Sort((a, b) => string.CompareOrdinal(a.Key, b.Key));
            var text = new StringBuilder("{");
            for (int i = 0; i < pairs.Count; i++)
            {
                if (i > 0)
                {
                    text.Append(", ");
                }
                text.Append(OneLine(pairs[i].Key)).Append('=').Append(Value(pairs[i].Value));
            }
            return text.Append('}').ToString();
        }

        // Numbers in invariant culture, null as "null", line breaks escaped.
        public static string Value(object value)
        {
            if (value == null)
            {
                return "null";
            }
            return OneLine(Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        public static string OneLine(string text)
        {
            if (text == null)
            {
                return "null";
            }
            return text.Replace("\r", "\\r").Replace("\n", "\\n");
        }
    }
}
